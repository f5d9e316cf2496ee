/*
 * Lists this computer's non-loopback network adapters that have IPv4 properties, with their IPv4
 * settings, in a tree that cannot be selected. PopulateTree rebuilds the tree from scratch inside
 * an AutoWaitCursor scope, once when the dialog loads and again on each Refresh click.
 */
using System;
using System.Net.NetworkInformation;
using System.Windows.Forms;

namespace LORRIRIA.HeatNetOnline.Browser
{
    public partial class NetworkInformationDialog : DevExpress.XtraEditors.XtraForm
    {
        public NetworkInformationDialog()
        {
            InitializeComponent();
        }

        private void PopulateTree()
        {
            using (AutoWaitCursor waitCursor = new AutoWaitCursor(this))
            {
                // Cleared first so a refresh replaces the adapters already listed instead of
                // appending them again.
                m_treeView.Nodes.Clear();

                NetworkInterface[] nics = NetworkInterface.GetAllNetworkInterfaces();
                foreach (NetworkInterface nic in nics)
                {
                    if (nic.NetworkInterfaceType == NetworkInterfaceType.Loopback)
                        continue;
                    IPInterfaceProperties ipProps = nic.GetIPProperties();
                    IPv4InterfaceProperties ipv4Props = null;
                    // The exception is swallowed so a single adapter without IPv4 support does not
                    // stop the rest from being listed.
                    try { ipv4Props = ipProps.GetIPv4Properties(); }
                    catch (NetworkInformationException) { }

                    // Adapters with no IPv4 properties, such as IPv6-only ones, are left out of the
                    // tree.
                    if (ipv4Props == null)
                        continue;

                    // Each adapter becomes a top-level node named after the adapter, and its
                    // details become child nodes.
                    TreeNode nicNode = m_treeView.Nodes.Add(nic.Name);
                    if (!string.IsNullOrEmpty(nic.Description))
                        nicNode.Nodes.Add(string.Format("Description: {0}", nic.Description));
                    nicNode.Nodes.Add(string.Format("Status: {0}", nic.OperationalStatus));

                    // Adapters that are not Up show only their description and status, with no
                    // addresses, DNS servers or gateways.
                    if (nic.OperationalStatus == OperationalStatus.Up)
                    {
                        // Mapping to YesNo makes the line read "Yes" or "No" instead of "True" or
                        // "False".
                        YesNo dhcp = ipv4Props.IsDhcpEnabled ? YesNo.Yes : YesNo.No;
                        nicNode.Nodes.Add(string.Format("DHCP Enabled: {0}", dhcp));

                        // Only IPv4 unicast addresses are listed, each followed by its own mask.
                        foreach (UnicastIPAddressInformation address in ipProps.UnicastAddresses)
                        {
                            if (address.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                            {
                                nicNode.Nodes.Add(string.Format("IPv4 Address: {0}", address.Address));
                                nicNode.Nodes.Add(string.Format("Subnet Mask: {0}", address.IPv4Mask));
                            }
                        }

                        // The number shown counts every DNS entry, IPv6 ones included, so skipped
                        // entries leave gaps: entries [IPv6, IPv4] produce only "DNS Server 2".
                        for (int idx = 0; idx < ipProps.DnsAddresses.Count; idx++ )
                        {
                            System.Net.IPAddress address = ipProps.DnsAddresses[idx];
                            if (address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                                nicNode.Nodes.Add(string.Format("DNS Server {0}: {1}", idx + 1, address));
                        }

                        // Gateways are numbered the same way, so an IPv6 gateway listed first
                        // makes the first IPv4 one "Gateway Address 2".
                        for (int idx = 0; idx < ipProps.GatewayAddresses.Count; idx++)
                        {
                            GatewayIPAddressInformation address = ipProps.GatewayAddresses[idx];
                            if (address.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                                nicNode.Nodes.Add(string.Format("Gateway Address {0}: {1}", idx + 1, address.Address));
                        }

                        // This expands every node present so far, so a down adapter added after
                        // the last Up adapter stays collapsed.
                        m_treeView.ExpandAll();
                    }
                }
            }
        }
        private void OnNetworkInformationDialog_Load(object sender, EventArgs e)
        {
            PopulateTree();
        }
        private void OnTreeView_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            // Cancelling every selection keeps the tree a display only, with no node ever
            // highlighted.
            e.Cancel = true;
        }
        private void OnOkButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void OnRefreshButton_Click(object sender, EventArgs e)
        {
            PopulateTree();
        }

        /// <summary>
        /// Its member names are the text the DHCP line prints.
        /// </summary>
        private enum YesNo
        {
            No,
            Yes,
        }
    }
}
