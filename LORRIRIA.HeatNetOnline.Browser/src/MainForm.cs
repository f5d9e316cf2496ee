/*
 * Shows the devices found on the network in a tree and opens tools and dialogs for the selected
 * one. A DeviceWatcher raises found, lost, changed and responded events, and each is passed
 * through Invoke to AddDevice, RemoveDevice or UpdateDevice on the UI thread. Each top-level node
 * is keyed by the device's MAC string and carries a TreeNodeTag; its child nodes list the device's
 * settings. A one-second timer calls UpdateTreeNodes, which redraws icons, drops lost devices once
 * they are no longer selected and keeps the DeviceEditor in step with the selection. Dialogs that
 * can change a device pause the watcher while open; if the device was modified, they reset the
 * watcher and force-remove its node.
 */
using System;
using System.Drawing;
using System.Collections;
using System.IO;
using System.Windows.Forms;

using System.ComponentModel;
using System.Diagnostics;
using System.Net;
using System.Text;

using DevExpress.LookAndFeel;
using DevExpress.XtraEditors;

using LORRIRIA.Digi.Addp;
using LORRIRIA.HeatNetOnline.Browser.Properties;

namespace LORRIRIA.HeatNetOnline.Browser
{
	public class MainForm : XtraForm
	{
		#region Types

		#region DeviceSorter

		/// <summary>
		/// Orders top-level tree nodes by the values IPv4Helper.ToUInt32 returns for their devices'
		/// IP addresses. Nodes whose Tag is not a TreeNodeTag count as having no device.
		/// </summary>
		private class DeviceSorter : IComparer
		{
			#region Constructors

			public DeviceSorter()
			{
				return;
			}

			#endregion

			#region IComparer Members

			int IComparer.Compare(object x, object y)
			{
				#region Get Devices

				var xDevice = default(Device);
				var xTreeNode = x as TreeNode;
				if (xTreeNode != null)
				{
					var tag = xTreeNode.Tag as TreeNodeTag;
					if (tag != null)
					{
						xDevice = tag.Device;
					}
				}

				var yDevice = default(Device);
				var yTreeNode = y as TreeNode;
				if (yTreeNode != null)
				{
					var tag = yTreeNode.Tag as TreeNodeTag;
					if (tag != null)
					{
						yDevice = tag.Device;
					}
				}

				// Nodes without a device sort before nodes with one, and two such nodes compare
				// equal. Past this block both devices are non-null, so the address lookups below
				// cannot dereference null.
				if ((xDevice == null) && (yDevice == null))
				{
					return 0;
				}
				else if ((xDevice == null) && (yDevice != null))
				{
					return -1;
				}
				else if ((xDevice != null) && (yDevice == null))
				{
					return +1;
				}

				#endregion

				var xIPAddress = IPv4Helper.ToUInt32(xDevice.IPAddress);
				var yIPAddress = IPv4Helper.ToUInt32(yDevice.IPAddress);

				return xIPAddress.CompareTo(yIPAddress);
			}

			#endregion
		}

		#endregion

		#region TreeNodeTag

		/// <summary>
		/// Per-node state on each top-level device node, replaced with a fresh instance on every
		/// UpdateDevice call for that device.
		/// </summary>
		private class TreeNodeTag
		{
			#region Constructors

			public TreeNodeTag(Device device)
			{
				// Rejecting null here means any TreeNodeTag found on a node always carries a
				// device.
				if (device == null)
					throw new ArgumentNullException();

				Device = device;
				DeviceRemoved = false;
			}

			#endregion

			#region Properties

			public Device Device
			{
				get;
				private set;
			}

			/// <summary>
			/// Set by RemoveDevice when a lost device's node is selected and so kept.
			/// UpdateTreeNodes then shows it with the error icon and removes it on the first tick
			/// after it is deselected. A new tag from UpdateDevice starts false again, so a device
			/// that reappears returns to a normal icon.
			/// </summary>
			public Boolean DeviceRemoved
			{
				get;
				set;
			}

			#endregion
		}

		#endregion

		#region TreeImage

		/// <summary>
		/// Indexes into m_treeImageList. They must match the order of the SetKeyName calls in
		/// InitializeComponent: 0 network, 1 device, 2 device_warning, 3 device_error, 4 bullet.
		/// </summary>
		private static class TreeImage
		{
			#region static Fields

			public const Int32 Network = 0;
			public const Int32 Device = 1;
			public const Int32 DeviceWarning = 2;
			public const Int32 DeviceError = 3;
			public const Int32 Bullet = 4;

			#endregion
		}

		#endregion

		#endregion

		#region Contructors

		public MainForm()
		{
			InitializeComponent();

			#region Create Device Watcher

			// Two vendor GUIDs are watched under the same vendor ID. The handlers are attached
			// here, but the watcher is only started in OnMainForm_Shown, after the window handle
			// that Invoke needs exists.
			m_deviceWatcher = new DeviceWatcher(AddpClient.DefaultVendorID, Device.AddpVendorGuid_R1);
			m_deviceWatcher.AddVendor(AddpClient.DefaultVendorID, Device.AddpVendorGuid_R2);
			m_deviceWatcher.DeviceFound += OnDeviceWatcher_DeviceFound;
			m_deviceWatcher.DeviceLost += OnDeviceWatcher_DeviceLost;
			m_deviceWatcher.DeviceNetworkChanged += OnDeviceWatcher_DeviceNetworkChanged;
			m_deviceWatcher.DeviceResponded += OnDeviceWatcher_DeviceResponded;

			#endregion

			m_treeView.TreeViewNodeSorter = new DeviceSorter();

			var version = new Version(Application.ProductVersion);
			// The minor version is padded to two digits, so version 2.5 shows as "v2.05" and 2.12
			// as "v2.12".
			Text = String.Format("{0} v{1}.{2}", Application.ProductName, version.Major, version.Minor.ToString("0#"));

			m_helpManualFilePath = Program.FilePath(HeatNetOnlineManualFileName);
			// The whole Help menu stays hidden if the manual is missing at startup.
			// OnHelpMenuItem_DropDownOpening checks again each time the menu opens.
			m_helpMenuItem.Visible = File.Exists(m_helpManualFilePath);

			return;
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Invoke runs the tree change on the form's UI thread and blocks the raising thread until
		/// it finishes, so tree nodes are only touched from that thread.
		/// </summary>
		private void OnDeviceWatcher_DeviceFound(Object sender, DeviceEventArgs e)
		{
			Invoke(new Action<Device>(AddDevice), e.Device);
			return;
		}

		private void OnDeviceWatcher_DeviceLost(Object sender, DeviceEventArgs e)
		{
			// Passes removeIfSelected false, so a lost device that is currently selected is kept
			// and flagged rather than removed.
			Invoke(new Action<Device, Boolean>(RemoveDevice), e.Device, false);
			return;
		}

		private void OnDeviceWatcher_DeviceNetworkChanged(Object sender, DeviceEventArgs e)
		{
			// A network change and a plain response are both handled by rebuilding the node's
			// text, icon and children.
			Invoke(new Action<Device>(UpdateDevice), e.Device);
			return;
		}

		private void OnDeviceWatcher_DeviceResponded(Object sender, DeviceEventArgs e)
		{
			Invoke(new Action<Device>(UpdateDevice), e.Device);
			return;
		}

		/// <summary>
		/// UpdateTreeNode creates a missing node, so adding a device is the same as updating it.
		/// </summary>
		private void AddDevice(Device device)
		{
			UpdateDevice(device);
			return;
		}

		/// <summary>
		/// Builds the plain-text commission request shared by the email and text-dialog commands.
		/// Returns an empty string for null. The timestamp uses local time and the current
		/// culture's short date and time formats.
		/// </summary>
		private String GetCommissionRequestText(Device device)
		{
			if (device == null)
			{
				return String.Empty;
			}

			var now = DateTime.Now;

			var text = new StringBuilder();
			text.AppendFormat("Please commission the following HeatNet Online Device:{0}{0}", Environment.NewLine);
			text.AppendFormat("ID: {0}{1}{1}", device.MACAddress.ToString("N"), Environment.NewLine);
			text.AppendFormat("IP Address: {0}{1}", device.IPAddress, Environment.NewLine);
			text.AppendFormat("Subnet Mask: {0}{1}", device.SubnetMask, Environment.NewLine);
			text.AppendFormat("Default Gateway: {0}{1}", device.GatewayAddress, Environment.NewLine);
			text.AppendFormat("DHCP: {0}{1}", device.DHCPEnabled, Environment.NewLine);
			text.AppendFormat("{0}{0}", Environment.NewLine);
			text.AppendFormat("Request Generated on {0} at {1}{2}", now.ToShortDateString(), now.ToShortTimeString(), Environment.NewLine);
			
			return text.ToString();
		}

		private String GetDeviceKey(Device device)
		{
			// The node key is the MAC string, so each MAC has at most one top-level node. An IP
			// change edits that node instead of adding a second one.
			return device.MACAddress.ToString();
		}

		private String GetDeviceText(Device device)
		{
			return String.Format("Device - {0}", device.IPAddress.ToString());
		}

		private Device GetSelectedDevice()
		{
			// Returns null when nothing is selected or the selection has no TreeNodeTag. Every
			// device command checks for that before acting.
			var device = default(Device);
			if (m_treeView.SelectedNode != null)
			{
				var tag = m_treeView.SelectedNode.Tag as TreeNodeTag;
				if (tag != null)
				{
					device = tag.Device;
				}
			}

			return device;
		}

		/// <summary>
		/// Drops every node, including selected nodes flagged as removed, and clears the editor
		/// before restarting. The tree stays empty until the watcher raises new events.
		/// </summary>
		private void RefreshDevices()
		{
			using (new AutoWaitCursor(this))
			{
				#region Restart Watcher

				m_deviceWatcher.Stop();
				m_deviceEditor.Device = null;
				m_treeView.Nodes.Clear();

				m_deviceWatcher.Start();

				#endregion
			}

			return;
		}

		/// <summary>
		/// Unselected nodes, or any node when removeIfSelected is true, are removed outright. A
		/// selected node is instead given the error icon and flagged, so the editor can keep
		/// showing the device. Unknown keys are ignored.
		/// </summary>
		private void RemoveDevice(Device device, Boolean removeIfSelected = false)
		{
			var key = GetDeviceKey(device);
			if (m_treeView.Nodes.ContainsKey(key))
			{
				var node = m_treeView.Nodes[key];
				if (node != null)
				{
					if ((node.IsSelected == false) || (removeIfSelected == true))
					{
						node.Tag = null;
						node.Remove();
					}
					else 
					{					
						var tag = node.Tag as TreeNodeTag;
						if (tag != null)
						{
							node.ImageIndex = TreeImage.DeviceError;
							node.SelectedImageIndex = TreeImage.DeviceError;
							tag.DeviceRemoved = true;													
						}
					}
				}				
			}

			return;
		}

		private void SortDevices()
		{
			m_treeView.Sort();
			return;
		}

		/// <summary>
		/// Inserts or updates the device's top-level node and its seven child nodes. The icon is
		/// the warning icon when NetworkHelper.IPv4NetworkExists returns false for the device's
		/// address and mask, and the normal device icon otherwise.
		/// </summary>
		private void UpdateDevice(Device device)
		{
			var deviceKey = GetDeviceKey(device);
			var deviceText = GetDeviceText(device);

			var node = m_treeView.Nodes[deviceKey];
			// Captured before UpdateTreeNode runs, because that call creates the node and would
			// hide whether this was an insert.
			var insert = (node == null);

			var deviceImageIndex = TreeImage.Device;
			if (NetworkHelper.IPv4NetworkExists(device.IPAddress, device.SubnetMask) == false)
			{
				deviceImageIndex = TreeImage.DeviceWarning;
			}

			UpdateTreeNode(m_treeView.Nodes, deviceKey, deviceText, deviceImageIndex);

			var interfaceText = device.InterfaceAddress.ToString();

			// When no subnet mask is found for the interface, the raw interface address is shown.
			// Otherwise the text is the computed network and prefix joined by "/".
			var subnetMask = default(IPAddress);
			if (NetworkHelper.TryGetIPv4InterfaceSubnetMask(device.InterfaceAddress, out subnetMask) == true)
			{
				var network = IPv4Helper.GetNetwork(device.InterfaceAddress, subnetMask);
				var prefix = IPv4Helper.GetSubnetPrefix(subnetMask);
				interfaceText = String.Format("{0}/{1}", network, prefix);
			}

			// Fetched again because UpdateTreeNode does not return the node it may just have
			// created.
			node = m_treeView.Nodes[deviceKey];
			node.Tag = new TreeNodeTag(device);
			
			// Child keys are fixed names, so repeated updates edit these nodes in place instead of
			// adding duplicates.
			UpdateTreeNode(node.Nodes, "model", String.Format("Model = {0}", EnumHelper.GetDisplayName(device.DeviceModel)), TreeImage.Bullet);
			UpdateTreeNode(node.Nodes, "mac", String.Format("MAC = {0}", device.MACAddress), TreeImage.Bullet);
			UpdateTreeNode(node.Nodes, "network", String.Format("Network = {0}", interfaceText), TreeImage.Bullet);
			UpdateTreeNode(node.Nodes, "ip", String.Format("IP = {0}", device.IPAddress), TreeImage.Bullet);
			UpdateTreeNode(node.Nodes, "mask", String.Format("Mask = {0}", device.SubnetMask), TreeImage.Bullet);
			UpdateTreeNode(node.Nodes, "gateway", String.Format("Gateway = {0}", device.GatewayAddress), TreeImage.Bullet);
			UpdateTreeNode(node.Nodes, "dhcp", String.Format("DHCP = {0}", StringHelper.GetEnabledDisabledString(device.DHCPEnabled)), TreeImage.Bullet);

			// Sorting runs only when a new top-level node was added.
			if (insert == true)
			{
				SortDevices();
			}

			return;
		}

		/// <summary>
		/// Updates the node with this key or adds one. Add with a key sets the node's Name, which
		/// later ContainsKey and indexer lookups rely on.
		/// </summary>
		private void UpdateTreeNode(TreeNodeCollection nodes, String key, String text, Int32 imageIndex)
		{
			if (nodes.ContainsKey(key))
			{
				var node = nodes[key];
				node.Text = text;
				node.ImageIndex = imageIndex;
				node.SelectedImageIndex = imageIndex;
			}
			else
			{
				nodes.Add(key, text, imageIndex, imageIndex);
			}

			return;
		}

		/// <summary>
		/// Runs once per timer tick on the top-level nodes only. It refreshes the editor for the
		/// selected device, redraws each icon (error beats warning beats normal) and removes
		/// flagged nodes that are no longer selected. It then makes the editor show the selected
		/// node's device, or nothing.
		/// </summary>
		private void UpdateTreeNodes(TreeNodeCollection nodes)
		{
			foreach (TreeNode node in nodes)
			{
				if (node != null)
				{
					var tag = node.Tag as TreeNodeTag;
					if (tag != null)
					{						
						var device = tag.Device;
						if (device != null)
						{
							if (node.IsSelected == true)
							{
								m_deviceEditor.UpdateEditor();
							}

							var imageIndex = TreeImage.Device;
							if (NetworkHelper.IPv4NetworkExists(device.IPAddress, device.SubnetMask) == false)
							{
								imageIndex = TreeImage.DeviceWarning;
							}

							if (tag.DeviceRemoved == true)
							{
								imageIndex = TreeImage.DeviceError;
							}

							node.ImageIndex = imageIndex;
							node.SelectedImageIndex = imageIndex;

							if ((tag.DeviceRemoved == true) && (node.IsSelected == false))
							{
								node.Remove();
							}
						}
					}
				}
			}

			var selectedNode = m_treeView.SelectedNode;
			if (selectedNode == null)
			{
				m_deviceEditor.Device = null;
			}
			else
			{
				var tag = selectedNode.Tag as TreeNodeTag;
				var device = (tag == null) ? null : tag.Device;
				// The editor's Device is assigned only when it differs from the current one.
				if (m_deviceEditor.Device != device)
				{
					m_deviceEditor.Device = device;
				}
			}

			return;
		}

		/// <summary>
		/// Same pattern as Reset, Restore and Update Firmware: the watcher is paused while the
		/// dialog is open and resumed in finally, even if the dialog throws. If the device was
		/// modified, the watcher is reset and the node is removed even though it is selected.
		/// </summary>
		private void OnChangeNetworkSettingsMenuItem_Click(Object sender, EventArgs e)
		{
			var device = GetSelectedDevice();
			if (device != null)
			{
				m_deviceWatcher.Pause();

				try
				{
					using (var dialog = new NetworkSettingsDialog(device))
					{
						dialog.ShowDialog(this);

						if (dialog.DeviceModified == true)
						{
							m_deviceWatcher.Reset();
							RemoveDevice(device, true);
						}
					}
				}
				finally
				{
					m_deviceWatcher.Resume();
				}
			}

			return;
		}

		private void OnCommissionEmailMenuItem_Click(Object sender, EventArgs e)
		{
			var device = GetSelectedDevice();
			if (device == null)
			{
				return;
			}

			var mapiMail = new MapiMail();
			// A nonzero result from SendPopup is treated as failure and turned into a message
			// through GetErrorMessage.
			var result = mapiMail.SendPopup("HeatNet Online Commission Request", GetCommissionRequestText(device));

			if (result != 0)
			{
				Program.MessageBox.ShowError(mapiMail.GetErrorMessage(result));
			}

			return;
		}

		private void OnCommissionTextMenuItem_Click(Object sender, EventArgs e)
		{
			var device = GetSelectedDevice();
			if (device == null)
			{
				return;
			}

			using (var dialog = new TextMessageDialog() { Text = "Commission Request", TextMessage = GetCommissionRequestText(device) })
			{
				dialog.ShowDialog(this);
			}

			return;
		}

		private void OnDeviceInfoMenuItem_Click(Object sender, EventArgs e)
		{
			var device = GetSelectedDevice();
			if (device != null)
			{
				using (var dialog = new DeviceInfoDialog(device))
				{
					dialog.ShowDialog(this);
				}
			}

			return;
		}

		/// <summary>
		/// Recomputed each time the Device menu opens. Text commission and both network-settings
		/// items need only a selected device. Reset, firmware, information, status and Modbus also
		/// need IPv4NetworkExists to be true. The web and email commission items are hidden on
		/// every open.
		/// </summary>
		private void OnDeviceMenuItem_DropDownOpening(Object sender, EventArgs e)
		{
			var device = GetSelectedDevice();

			var validDevice = false;
			if (device != null)
			{
				validDevice = NetworkHelper.IPv4NetworkExists(device.IPAddress, device.SubnetMask);
			}

			m_commissionMenuItem.Visible = false;

			m_commissionEmailMenuItem.Visible = false;
			m_commissionTextMenuItem.Enabled = (device != null);
			
			m_changeNetworkSettingsMenuItem.Enabled = (device != null);
			m_restoreNetworkSettingsMenuItem.Enabled = (device != null);

			m_resetMenuItem.Enabled = (validDevice == true);

			m_updateFirmwareMenuItem.Enabled = (validDevice == true);

			m_deviceInfoMenuItem.Enabled = (validDevice == true);
			m_statusMonitorMenuItem.Enabled = (validDevice == true);
			m_modbusDataMenuItem.Enabled = (validDevice == true);

			return;
		}

		private void OnExitMenuItem_Click(Object sender, EventArgs e)
		{
			Close();
			return;
		}

		private void OnHelpManualMenuItem_Click(Object sender, EventArgs e)
		{
			// Process.Start with a file path opens the document in the shell's default handler for
			// that file type.
			System.Diagnostics.Process.Start(m_helpManualFilePath);
			return;
		}

		private void OnHelpMenuItem_DropDownOpening(Object sender, EventArgs e)
		{
			// Disables the Manual item if the file has disappeared since startup.
			m_helpManualMenuItem.Enabled = File.Exists(m_helpManualFilePath);

			return;
		}

		private void OnMainForm_Shown(Object sender, EventArgs e)
		{
			// Starts discovery only once the window is shown, so Invoke has a handle. The timer
			// (1000 ms) then begins periodic tree refreshes.
			m_deviceWatcher.Start();
			m_deviceEditor.Device = null;
			m_timer.Start();
			return;
		}

		private void OnMainForm_FormClosing(Object sender, FormClosingEventArgs e)
		{
			// Stops discovery before the form goes away, so no event tries to Invoke onto a
			// closing form.
			m_deviceWatcher.Stop();
			return;
		}

		private void OnModbusDataMenuItem_Click(Object sender, EventArgs e)
		{
			var device = GetSelectedDevice();
			if (device != null)
			{
				using (var dialog = new ModbusDataDialog(device))
				{
					dialog.ShowDialog(this);
				}
			}

			return;
		}

		private void OnRefreshDevicesMenuItem_Click(Object sender, EventArgs e)
		{
			RefreshDevices();
			return;
		}

		private void OnResetMenuItem_Click(Object sender, EventArgs e)
		{
			var device = GetSelectedDevice();
			if (device != null)
			{
				// Confirmation comes before pausing, so cancelling leaves the watcher untouched.
				if (Program.MessageBox.ShowConfirm("Reset Device?") == false)
				{
					return;
				}							

				m_deviceWatcher.Pause();

				try
				{
					using (var dialog = new ResetDialog(device))
					{
						dialog.ShowDialog(this);

						if (dialog.DeviceModified == true)
						{
							m_deviceWatcher.Reset();
							RemoveDevice(device, true);
						}
					}
				}
				finally
				{
					m_deviceWatcher.Resume();
				}
			}

			return;
		}

		private void OnRestoreNetworkSettingsMenuItem_Click(Object sender, EventArgs e)
		{
			var device = GetSelectedDevice();
			if (device != null)
			{
				if (Program.MessageBox.ShowConfirm("Restore Network Settings?") == false)
				{
					return;
				}				

				m_deviceWatcher.Pause();

				try
				{
					using (var dialog = new RestoreNetworkDefaultsDialog(device))
					{
						dialog.ShowDialog(this);

						if (dialog.DeviceModified == true)
						{
							m_deviceWatcher.Reset();
							RemoveDevice(device, true);
						}
					}
				}
				finally
				{
					m_deviceWatcher.Resume();
				}
			}

			return;
		}

		private void OnServerTestMenuItem_Click(Object sender, EventArgs e)
		{
			using (var dialog = new WebServiceTestDialog())
			{
				dialog.ShowDialog(this);
			}

			return;
		}

		private void OnStatusMonitorMenuItem_Click(Object sender, EventArgs e)
		{
			var device = GetSelectedDevice();
			if (device != null)
			{
				using (var dialog = new StatusMonitorDialog(device))
				{
					dialog.ShowDialog(this);
				}
			}

			return;
		}

		private void OnTimer_Tick(Object sender, EventArgs e)
		{
			try
			{
				// The timer is stopped during the update and restarted in finally. Ticks cannot
				// overlap, and the next one comes a full interval after the update ends, even if
				// the update throws.
				m_timer.Stop();
				UpdateTreeNodes(m_treeView.Nodes);
			}
			finally
			{
				m_timer.Start();
			}

			return;
		}

		private void OnTreeView_AfterSelect(Object sender, TreeViewEventArgs e)
		{
			var node = e.Node;

			var tag = node.Tag as TreeNodeTag;
			// Any node without a TreeNodeTag clears the editor.
			m_deviceEditor.Device = (tag == null) ? null : tag.Device;

			return;
		}

		/// <summary>
		/// Clicking a child detail node moves the selection to its parent and cancels the child's
		/// selection, so only top-level nodes are ever selected. Setting SelectedNode raises
		/// BeforeSelect again for the parent, and that call passes because the parent has no
		/// Parent.
		/// </summary>
		private void OnTreeView_BeforeSelect(Object sender, TreeViewCancelEventArgs e)
		{
			if (e.Node.Parent != null)
			{
				m_treeView.SelectedNode = e.Node.Parent;
			}

			var selectable = (e.Node.Parent == null);

			e.Cancel = !selectable;

			return;
		}

		/// <summary>
		/// Unlike the other modifying commands, this one also catches exceptions from the dialog
		/// and shows their message. The watcher is still resumed in finally.
		/// </summary>
		private void OnUpdateFirmwareMenuItem_Click(Object sender, EventArgs e)
		{
			var device = GetSelectedDevice();
			if (device != null)
			{
				m_deviceWatcher.Pause();

				try
				{
					using (var dialog = new UpdateFirmwareDialog(device))
					{
						dialog.ShowDialog(this);

						if (dialog.DeviceModified == true)
						{
							m_deviceWatcher.Reset();
							RemoveDevice(device, true);
						}
					}
				}
				catch (Exception ex)
				{
					Program.MessageBox.ShowError(ex.Message);
				}
				finally
				{
					m_deviceWatcher.Resume();
				}
			}
			
			return;
		}

		private void OnCommissionMenuItem_Click(Object sender, EventArgs e)
		{
			var device = GetSelectedDevice();
			if (device == null)
			{
				return;
			}

			var uri = new StringBuilder();
			// The query value is the device's MAC formatted with "N". Process.Start with a URL
			// hands it to the shell, which opens the default browser.
			uri.AppendFormat("{0}?UnitID={1}", CommissionUri, device.MACAddress.ToString("N"));

			Process.Start(uri.ToString());

			return;
		}

		private void OnPingMenuItem_Click(Object sender, EventArgs e)
		{
			using (var dialog = new PingDialog())
			{
				dialog.ShowDialog(this);
			}

			return;					
		}

		private void OnNetworkInfoMenuItem_Click(Object sender, EventArgs e)
		{
			using (var dialog = new NetworkInformationDialog())
			{
				dialog.ShowDialog(this);
			}

			return;
		}
		#endregion

		#region Fields

		/// <summary>
		/// Base address that OnCommissionMenuItem_Click adds the UnitID query to.
		/// </summary>
		private const String CommissionUri = "http://portal.example/online/Commission.html";

		/// <summary>
		/// Resolved to a full path through Program.FilePath in the constructor.
		/// </summary>
		private static String HeatNetOnlineManualFileName = "HeatNet Online Software Manual.pdf";

		#endregion
		
		#region Windows Form Designer generated code

		protected override void Dispose(Boolean disposing)
		{
			if (disposing == true)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}

			base.Dispose(disposing);

			return;
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
			this.m_defaultLookAndFeel = new DevExpress.LookAndFeel.DefaultLookAndFeel(this.components);
			this.m_splitContainerControl = new DevExpress.XtraEditors.SplitContainerControl();
			this.m_treeView = new System.Windows.Forms.TreeView();
			this.m_treeContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.m_refreshDevicesContextMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_treeImageList = new System.Windows.Forms.ImageList(this.components);
			this.m_devicesLabel = new DevExpress.XtraEditors.LabelControl();
			this.m_deviceEditor = new LORRIRIA.HeatNetOnline.Browser.DeviceEditor();
			this.m_fileMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_exitMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_deviceMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_commissionMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_commissionEmailMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_commissionTextMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_deviceBreak1MenuItem = new System.Windows.Forms.ToolStripSeparator();
			this.m_changeNetworkSettingsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_restoreNetworkSettingsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_updateFirmwareMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_resetMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_deviceBreak2MenuItem = new System.Windows.Forms.ToolStripSeparator();
			this.m_deviceInfoMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_statusMonitorMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_modbusDataMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_deviceBreak3MenuItem = new System.Windows.Forms.ToolStripSeparator();
			this.m_refreshDevicesMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_menuStrip = new System.Windows.Forms.MenuStrip();
			this.m_toolsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_serverTestMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_pingMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_helpMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_helpManualMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_menuDividerLabel = new System.Windows.Forms.Label();
			this.m_timer = new System.Windows.Forms.Timer(this.components);
			this.m_networkInfoMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			((System.ComponentModel.ISupportInitialize)(this.m_splitContainerControl)).BeginInit();
			this.m_splitContainerControl.SuspendLayout();
			this.m_treeContextMenuStrip.SuspendLayout();
			this.m_menuStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_defaultLookAndFeel
			// 
			this.m_defaultLookAndFeel.LookAndFeel.SkinName = "Office 2007 Black";
			// 
			// m_splitContainerControl
			// 
			this.m_splitContainerControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_splitContainerControl.Location = new System.Drawing.Point(0, 26);
			this.m_splitContainerControl.Name = "m_splitContainerControl";
			// 
			// m_splitContainerControl.Panel1
			// 
			this.m_splitContainerControl.Panel1.Controls.Add(this.m_treeView);
			this.m_splitContainerControl.Panel1.Controls.Add(this.m_devicesLabel);
			this.m_splitContainerControl.Panel1.Text = "Panel1";
			// 
			// m_splitContainerControl.Panel2
			// 
			this.m_splitContainerControl.Panel2.Controls.Add(this.m_deviceEditor);
			this.m_splitContainerControl.Panel2.Text = "Panel2";
			this.m_splitContainerControl.Size = new System.Drawing.Size(784, 536);
			this.m_splitContainerControl.SplitterPosition = 250;
			this.m_splitContainerControl.TabIndex = 0;
			// 
			// m_treeView
			// 
			this.m_treeView.ContextMenuStrip = this.m_treeContextMenuStrip;
			this.m_treeView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_treeView.HideSelection = false;
			this.m_treeView.ImageIndex = 0;
			this.m_treeView.ImageList = this.m_treeImageList;
			this.m_treeView.Location = new System.Drawing.Point(0, 21);
			this.m_treeView.Name = "m_treeView";
			this.m_treeView.SelectedImageIndex = 0;
			this.m_treeView.Size = new System.Drawing.Size(250, 515);
			this.m_treeView.TabIndex = 0;
			this.m_treeView.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.OnTreeView_BeforeSelect);
			this.m_treeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.OnTreeView_AfterSelect);
			// 
			// m_treeContextMenuStrip
			// 
			this.m_treeContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_refreshDevicesContextMenuItem});
			this.m_treeContextMenuStrip.Name = "m_treeContextMenuStrip";
			this.m_treeContextMenuStrip.Size = new System.Drawing.Size(157, 26);
			// 
			// m_refreshDevicesContextMenuItem
			// 
			this.m_refreshDevicesContextMenuItem.Image = global::LORRIRIA.HeatNetOnline.Browser.Properties.Resources.refresh;
			this.m_refreshDevicesContextMenuItem.Name = "m_refreshDevicesContextMenuItem";
			this.m_refreshDevicesContextMenuItem.Size = new System.Drawing.Size(156, 22);
			this.m_refreshDevicesContextMenuItem.Text = "Refresh Devices";
			this.m_refreshDevicesContextMenuItem.Click += new System.EventHandler(this.OnRefreshDevicesMenuItem_Click);
			// 
			// m_treeImageList
			// 
			this.m_treeImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_treeImageList.ImageStream")));
			this.m_treeImageList.TransparentColor = System.Drawing.Color.Transparent;
			this.m_treeImageList.Images.SetKeyName(0, "network");
			this.m_treeImageList.Images.SetKeyName(1, "device");
			this.m_treeImageList.Images.SetKeyName(2, "device_warning");
			this.m_treeImageList.Images.SetKeyName(3, "device_error");
			this.m_treeImageList.Images.SetKeyName(4, "bullet");
			// 
			// m_devicesLabel
			// 
			this.m_devicesLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
			this.m_devicesLabel.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_devicesLabel.Location = new System.Drawing.Point(0, 0);
			this.m_devicesLabel.Name = "m_devicesLabel";
			this.m_devicesLabel.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
			this.m_devicesLabel.Size = new System.Drawing.Size(250, 21);
			this.m_devicesLabel.TabIndex = 1;
			this.m_devicesLabel.Text = "Devices";
			// 
			// m_deviceEditor
			// 
			this.m_deviceEditor.Device = null;
			this.m_deviceEditor.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_deviceEditor.Location = new System.Drawing.Point(0, 0);
			this.m_deviceEditor.Name = "m_deviceEditor";
			this.m_deviceEditor.Size = new System.Drawing.Size(530, 536);
			this.m_deviceEditor.TabIndex = 1;
			// 
			// m_fileMenuItem
			// 
			this.m_fileMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_exitMenuItem});
			this.m_fileMenuItem.Name = "m_fileMenuItem";
			this.m_fileMenuItem.Size = new System.Drawing.Size(37, 20);
			this.m_fileMenuItem.Text = "&File";
			// 
			// m_exitMenuItem
			// 
			this.m_exitMenuItem.Image = global::LORRIRIA.HeatNetOnline.Browser.Properties.Resources.exit;
			this.m_exitMenuItem.Name = "m_exitMenuItem";
			this.m_exitMenuItem.Size = new System.Drawing.Size(92, 22);
			this.m_exitMenuItem.Text = "&Exit";
			this.m_exitMenuItem.Click += new System.EventHandler(this.OnExitMenuItem_Click);
			// 
			// m_deviceMenuItem
			// 
			this.m_deviceMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_commissionMenuItem,
            this.m_commissionEmailMenuItem,
            this.m_commissionTextMenuItem,
            this.m_deviceBreak1MenuItem,
            this.m_changeNetworkSettingsMenuItem,
            this.m_restoreNetworkSettingsMenuItem,
            this.m_updateFirmwareMenuItem,
            this.m_resetMenuItem,
            this.m_deviceBreak2MenuItem,
            this.m_deviceInfoMenuItem,
            this.m_statusMonitorMenuItem,
            this.m_modbusDataMenuItem,
            this.m_deviceBreak3MenuItem,
            this.m_refreshDevicesMenuItem});
			this.m_deviceMenuItem.Name = "m_deviceMenuItem";
			this.m_deviceMenuItem.Size = new System.Drawing.Size(54, 20);
			this.m_deviceMenuItem.Text = "&Device";
			this.m_deviceMenuItem.DropDownOpening += new System.EventHandler(this.OnDeviceMenuItem_DropDownOpening);
			// 
			// m_commissionMenuItem
			// 
			this.m_commissionMenuItem.Image = global::LORRIRIA.HeatNetOnline.Browser.Properties.Resources.web_xml;
			this.m_commissionMenuItem.Name = "m_commissionMenuItem";
			this.m_commissionMenuItem.Size = new System.Drawing.Size(235, 22);
			this.m_commissionMenuItem.Text = "Commission...";
			this.m_commissionMenuItem.Click += new System.EventHandler(this.OnCommissionMenuItem_Click);
			// 
			// m_commissionEmailMenuItem
			// 
			this.m_commissionEmailMenuItem.Image = global::LORRIRIA.HeatNetOnline.Browser.Properties.Resources.email;
			this.m_commissionEmailMenuItem.Name = "m_commissionEmailMenuItem";
			this.m_commissionEmailMenuItem.Size = new System.Drawing.Size(235, 22);
			this.m_commissionEmailMenuItem.Text = "Commission Request (Email)...";
			this.m_commissionEmailMenuItem.Click += new System.EventHandler(this.OnCommissionEmailMenuItem_Click);
			// 
			// m_commissionTextMenuItem
			// 
			this.m_commissionTextMenuItem.Image = global::LORRIRIA.HeatNetOnline.Browser.Properties.Resources.text;
			this.m_commissionTextMenuItem.Name = "m_commissionTextMenuItem";
			this.m_commissionTextMenuItem.Size = new System.Drawing.Size(235, 22);
			this.m_commissionTextMenuItem.Text = "Commission Request (Text)...";
			this.m_commissionTextMenuItem.Click += new System.EventHandler(this.OnCommissionTextMenuItem_Click);
			// 
			// m_deviceBreak1MenuItem
			// 
			this.m_deviceBreak1MenuItem.Name = "m_deviceBreak1MenuItem";
			this.m_deviceBreak1MenuItem.Size = new System.Drawing.Size(232, 6);
			// 
			// m_changeNetworkSettingsMenuItem
			// 
			this.m_changeNetworkSettingsMenuItem.Image = global::LORRIRIA.HeatNetOnline.Browser.Properties.Resources.network;
			this.m_changeNetworkSettingsMenuItem.Name = "m_changeNetworkSettingsMenuItem";
			this.m_changeNetworkSettingsMenuItem.Size = new System.Drawing.Size(235, 22);
			this.m_changeNetworkSettingsMenuItem.Text = "Change Network Settings...";
			this.m_changeNetworkSettingsMenuItem.Click += new System.EventHandler(this.OnChangeNetworkSettingsMenuItem_Click);
			// 
			// m_restoreNetworkSettingsMenuItem
			// 
			this.m_restoreNetworkSettingsMenuItem.Image = global::LORRIRIA.HeatNetOnline.Browser.Properties.Resources.network;
			this.m_restoreNetworkSettingsMenuItem.Name = "m_restoreNetworkSettingsMenuItem";
			this.m_restoreNetworkSettingsMenuItem.Size = new System.Drawing.Size(235, 22);
			this.m_restoreNetworkSettingsMenuItem.Text = "Restore Network Settings...";
			this.m_restoreNetworkSettingsMenuItem.Click += new System.EventHandler(this.OnRestoreNetworkSettingsMenuItem_Click);
			// 
			// m_updateFirmwareMenuItem
			// 
			this.m_updateFirmwareMenuItem.Image = global::LORRIRIA.HeatNetOnline.Browser.Properties.Resources.chip;
			this.m_updateFirmwareMenuItem.Name = "m_updateFirmwareMenuItem";
			this.m_updateFirmwareMenuItem.Size = new System.Drawing.Size(235, 22);
			this.m_updateFirmwareMenuItem.Text = "Update Firmware...";
			this.m_updateFirmwareMenuItem.Click += new System.EventHandler(this.OnUpdateFirmwareMenuItem_Click);
			// 
			// m_resetMenuItem
			// 
			this.m_resetMenuItem.Image = global::LORRIRIA.HeatNetOnline.Browser.Properties.Resources.reset;
			this.m_resetMenuItem.Name = "m_resetMenuItem";
			this.m_resetMenuItem.Size = new System.Drawing.Size(235, 22);
			this.m_resetMenuItem.Text = "Reset...";
			this.m_resetMenuItem.Click += new System.EventHandler(this.OnResetMenuItem_Click);
			// 
			// m_deviceBreak2MenuItem
			// 
			this.m_deviceBreak2MenuItem.Name = "m_deviceBreak2MenuItem";
			this.m_deviceBreak2MenuItem.Size = new System.Drawing.Size(232, 6);
			// 
			// m_deviceInfoMenuItem
			// 
			this.m_deviceInfoMenuItem.Image = global::LORRIRIA.HeatNetOnline.Browser.Properties.Resources.info;
			this.m_deviceInfoMenuItem.Name = "m_deviceInfoMenuItem";
			this.m_deviceInfoMenuItem.Size = new System.Drawing.Size(235, 22);
			this.m_deviceInfoMenuItem.Text = "Information...";
			this.m_deviceInfoMenuItem.Click += new System.EventHandler(this.OnDeviceInfoMenuItem_Click);
			// 
			// m_statusMonitorMenuItem
			// 
			this.m_statusMonitorMenuItem.Image = global::LORRIRIA.HeatNetOnline.Browser.Properties.Resources.monitor;
			this.m_statusMonitorMenuItem.Name = "m_statusMonitorMenuItem";
			this.m_statusMonitorMenuItem.Size = new System.Drawing.Size(235, 22);
			this.m_statusMonitorMenuItem.Text = "Status Monitor...";
			this.m_statusMonitorMenuItem.Click += new System.EventHandler(this.OnStatusMonitorMenuItem_Click);
			// 
			// m_modbusDataMenuItem
			// 
			this.m_modbusDataMenuItem.Image = global::LORRIRIA.HeatNetOnline.Browser.Properties.Resources.monitor;
			this.m_modbusDataMenuItem.Name = "m_modbusDataMenuItem";
			this.m_modbusDataMenuItem.Size = new System.Drawing.Size(235, 22);
			this.m_modbusDataMenuItem.Text = "Modbus Data...";
			this.m_modbusDataMenuItem.Click += new System.EventHandler(this.OnModbusDataMenuItem_Click);
			// 
			// m_deviceBreak3MenuItem
			// 
			this.m_deviceBreak3MenuItem.Name = "m_deviceBreak3MenuItem";
			this.m_deviceBreak3MenuItem.Size = new System.Drawing.Size(232, 6);
			// 
			// m_refreshDevicesMenuItem
			// 
			this.m_refreshDevicesMenuItem.Image = global::LORRIRIA.HeatNetOnline.Browser.Properties.Resources.refresh;
			this.m_refreshDevicesMenuItem.Name = "m_refreshDevicesMenuItem";
			this.m_refreshDevicesMenuItem.Size = new System.Drawing.Size(235, 22);
			this.m_refreshDevicesMenuItem.Text = "Refresh Devices";
			this.m_refreshDevicesMenuItem.Click += new System.EventHandler(this.OnRefreshDevicesMenuItem_Click);
			// 
			// m_menuStrip
			// 
			this.m_menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_fileMenuItem,
            this.m_deviceMenuItem,
            this.m_toolsMenuItem,
            this.m_helpMenuItem});
			this.m_menuStrip.Location = new System.Drawing.Point(0, 0);
			this.m_menuStrip.Name = "m_menuStrip";
			this.m_menuStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			this.m_menuStrip.Size = new System.Drawing.Size(784, 24);
			this.m_menuStrip.TabIndex = 1;
			this.m_menuStrip.Text = "menuStrip1";
			// 
			// m_toolsMenuItem
			// 
			this.m_toolsMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_serverTestMenuItem,
            this.m_networkInfoMenuItem,
            this.m_pingMenuItem});
			this.m_toolsMenuItem.Name = "m_toolsMenuItem";
			this.m_toolsMenuItem.Size = new System.Drawing.Size(48, 20);
			this.m_toolsMenuItem.Text = "&Tools";
			// 
			// m_serverTestMenuItem
			// 
			this.m_serverTestMenuItem.Image = global::LORRIRIA.HeatNetOnline.Browser.Properties.Resources.web_xml;
			this.m_serverTestMenuItem.Name = "m_serverTestMenuItem";
			this.m_serverTestMenuItem.Size = new System.Drawing.Size(194, 22);
			this.m_serverTestMenuItem.Text = "Server Test...";
			this.m_serverTestMenuItem.Click += new System.EventHandler(this.OnServerTestMenuItem_Click);
			// 
			// m_pingMenuItem
			// 
			this.m_pingMenuItem.Image = global::LORRIRIA.HeatNetOnline.Browser.Properties.Resources.network;
			this.m_pingMenuItem.Name = "m_pingMenuItem";
			this.m_pingMenuItem.Size = new System.Drawing.Size(194, 22);
			this.m_pingMenuItem.Text = "Ping...";
			this.m_pingMenuItem.Click += new System.EventHandler(this.OnPingMenuItem_Click);
			// 
			// m_helpMenuItem
			// 
			this.m_helpMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_helpManualMenuItem});
			this.m_helpMenuItem.Name = "m_helpMenuItem";
			this.m_helpMenuItem.Size = new System.Drawing.Size(44, 20);
			this.m_helpMenuItem.Text = "&Help";
			this.m_helpMenuItem.DropDownOpening += new System.EventHandler(this.OnHelpMenuItem_DropDownOpening);
			// 
			// m_helpManualMenuItem
			// 
			this.m_helpManualMenuItem.Image = global::LORRIRIA.HeatNetOnline.Browser.Properties.Resources.help;
			this.m_helpManualMenuItem.Name = "m_helpManualMenuItem";
			this.m_helpManualMenuItem.Size = new System.Drawing.Size(114, 22);
			this.m_helpManualMenuItem.Text = "&Manual";
			this.m_helpManualMenuItem.Click += new System.EventHandler(this.OnHelpManualMenuItem_Click);
			// 
			// m_menuDividerLabel
			// 
			this.m_menuDividerLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.m_menuDividerLabel.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_menuDividerLabel.Location = new System.Drawing.Point(0, 24);
			this.m_menuDividerLabel.Name = "m_menuDividerLabel";
			this.m_menuDividerLabel.Size = new System.Drawing.Size(784, 2);
			this.m_menuDividerLabel.TabIndex = 2;
			// 
			// m_timer
			// 
			this.m_timer.Interval = 1000;
			this.m_timer.Tick += new System.EventHandler(this.OnTimer_Tick);
			// 
			// m_networkInfoMenuItem
			// 
			this.m_networkInfoMenuItem.Image = global::LORRIRIA.HeatNetOnline.Browser.Properties.Resources.info;
			this.m_networkInfoMenuItem.Name = "m_networkInfoMenuItem";
			this.m_networkInfoMenuItem.Size = new System.Drawing.Size(194, 22);
			this.m_networkInfoMenuItem.Text = "Network Information...";
			this.m_networkInfoMenuItem.Click += new System.EventHandler(this.OnNetworkInfoMenuItem_Click);
			// 
			// MainForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(784, 562);
			this.Controls.Add(this.m_splitContainerControl);
			this.Controls.Add(this.m_menuDividerLabel);
			this.Controls.Add(this.m_menuStrip);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MainMenuStrip = this.m_menuStrip;
			this.MinimumSize = new System.Drawing.Size(790, 594);
			this.Name = "MainForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "HeatNet Online Device Browser";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnMainForm_FormClosing);
			this.Shown += new System.EventHandler(this.OnMainForm_Shown);
			((System.ComponentModel.ISupportInitialize)(this.m_splitContainerControl)).EndInit();
			this.m_splitContainerControl.ResumeLayout(false);
			this.m_treeContextMenuStrip.ResumeLayout(false);
			this.m_menuStrip.ResumeLayout(false);
			this.m_menuStrip.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		
		#endregion

		#region Utility Controls

		private DefaultLookAndFeel m_defaultLookAndFeel;

		#endregion

		#region Controls

		private SplitContainerControl m_splitContainerControl;

		private TreeView m_treeView;
		private ImageList m_treeImageList;
		private LabelControl m_devicesLabel;

		private DeviceEditor m_deviceEditor;

		private ToolStripMenuItem m_fileMenuItem;
		private ToolStripMenuItem m_exitMenuItem;

		private ToolStripMenuItem m_deviceMenuItem;
		private MenuStrip m_menuStrip;
		private Label m_menuDividerLabel;
		private ToolStripMenuItem m_commissionEmailMenuItem;
		private ToolStripMenuItem m_commissionTextMenuItem;

		private ToolStripSeparator m_deviceBreak1MenuItem;
		private ToolStripMenuItem m_changeNetworkSettingsMenuItem;
		private ToolStripMenuItem m_restoreNetworkSettingsMenuItem;

		private ToolStripSeparator m_deviceBreak2MenuItem;
		private ToolStripMenuItem m_updateFirmwareMenuItem;

		/// <summary>
		/// Interval 1000 ms, set in InitializeComponent. Each tick runs UpdateTreeNodes.
		/// </summary>
		private System.Windows.Forms.Timer m_timer;
		private ToolStripMenuItem m_statusMonitorMenuItem;

		private ToolStripMenuItem m_resetMenuItem;

		private ToolStripMenuItem m_modbusDataMenuItem;
		private ToolStripSeparator m_deviceBreak3MenuItem;

		private ToolStripMenuItem m_refreshDevicesMenuItem;



		private ToolStripMenuItem m_toolsMenuItem;
		private ToolStripMenuItem m_serverTestMenuItem;
		private ToolStripMenuItem m_deviceInfoMenuItem;

		private ContextMenuStrip m_treeContextMenuStrip;
		private ToolStripMenuItem m_refreshDevicesContextMenuItem;

		private ToolStripMenuItem m_helpMenuItem;
		private ToolStripMenuItem m_helpManualMenuItem;
		private ToolStripMenuItem m_commissionMenuItem;

		private ToolStripMenuItem m_pingMenuItem;

		private ToolStripMenuItem m_networkInfoMenuItem;

		private IContainer components;

		#endregion

		#region Fields

		/// <summary>
		/// Created in the constructor, started in OnMainForm_Shown, stopped on closing and during
		/// RefreshDevices, and paused around dialogs that can modify a device.
		/// </summary>
		private DeviceWatcher m_deviceWatcher;
		/// <summary>
		/// Set once in the constructor and checked with File.Exists before the Manual item is shown
		/// or enabled.
		/// </summary>
		private String m_helpManualFilePath;

		#endregion
	}
}
