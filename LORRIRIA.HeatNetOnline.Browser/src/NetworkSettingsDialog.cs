/*
 * Lets the user edit a device's addressing method, IP address, subnet mask and gateway, and
 * applies them to the device over an ADDP client. The constructor fills the editors from a Device,
 * and each edit calls UpdateInterface, which enables OK only when the values differ from the
 * device. OK starts a background thread that runs a state machine: open the client, write the
 * addresses (static mode only), write the DHCP mode, reboot, then poll until the device answers or
 * the reboot timeout passes. The worker reports progress through ControlHelper.TryInvoke and
 * shares three ThreadSafeFlag fields with the UI thread; a WinForms timer closes the form with OK
 * once m_updated is set and the thread has ended.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using LORRIRIA.Digi.Addp;

namespace LORRIRIA.HeatNetOnline.Browser
{
    /// <summary>
    /// Dialog box that prompts the user for network settings
    /// for a device.
    /// </summary>
    public class NetworkSettingsDialog
        : DevExpress.XtraEditors.XtraForm
    {
        #region [ Members ]

        // Nested Types
        private class UpdateInfo
        {
            /// <summary>
            /// StartUpdateThread copies these values from the editors on the UI thread, so the
            /// worker thread never reads controls.
            /// </summary>
            public AddpMACAddress MAC;
            public AddpIPAddress IP;
            public AddpIPAddress Subnet;
            public AddpIPAddress Gateway;
            public AddpDHCPMode DHCPMode;
        }

        /// <summary>
        /// The worker moves through these states in declared order, one step per success. A retried
        /// timeout leaves the state unchanged, so the same step runs again.
        /// </summary>
        private enum UpdateState
        {
            Initialize,
            Network,
            DHCP,
            Reboot,
            Wait
        }

        // Fields
        private IContainer components;
        private IPv4AddressEdit m_gatewayAddressEditor;
        private IPv4AddressEdit m_subnetMaskEditor;
        private IPv4AddressEdit m_ipAddressEditor;
        private StatusStrip m_statusStrip;
        private ToolStripStatusLabel m_statusLabel;
        private ToolStripProgressBar m_progressBar;
        private ImageList m_imageList;
        private System.Windows.Forms.Timer m_updateTimer;
        private ToolStripStatusLabel m_statusImageLabel;
        private LabelControl m_ipLabel;
        private LabelControl m_subnetLabel;
        private LabelControl m_gatewayLabel;
        private SimpleButton m_defaultsButton;
        private SimpleButton m_okButton;
        private SimpleButton m_cancelButton;
        private LabelControl m_dhcpLabel;
        private ComboBoxEdit m_dhcpComboBoxEdit;

        /// <summary>
        /// This stays null when the parameterless constructor is used; UpdateInterface then
        /// disables the editors and OK.
        /// </summary>
        private Device m_device;
        /// <summary>
        /// StartUpdateThread returns early while this is non-null, so at most one update runs at a
        /// time through this dialog.
        /// </summary>
        private Thread m_updateThread;

        /// <summary>
        /// The worker sets this for the whole run; while it is set, controls are disabled and
        /// closing the form is vetoed.
        /// </summary>
        private ThreadSafeFlag m_updating = new ThreadSafeFlag(false);
        /// <summary>
        /// This is set only when the Wait state finishes, and OnUpdateTimer_Tick waits for it
        /// before closing with OK.
        /// </summary>
        private ThreadSafeFlag m_updated = new ThreadSafeFlag(false);
        /// <summary>
        /// This is set just before each write command, so it stays true even if that command then
        /// throws.
        /// </summary>
        private ThreadSafeFlag m_deviceModified = new ThreadSafeFlag(false);

        /// <summary>
        /// StartUpdateThread replaces this for every run, so a cancellation from an earlier run
        /// doesn't carry into the next one.
        /// </summary>
        private CancellationTokenSource m_updateThreadCancel = new CancellationTokenSource();

        #endregion

        #region [ Constructors ]

        /// <summary>
        /// Creates a new <see cref="NetworkSettingsDialog"/>.
        /// </summary>
        public NetworkSettingsDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Creates a new <see cref="NetworkSettingsDialog"/> for the given device.
        /// </summary>
        /// <param name="device">The device whose network settings should be modified.</param>
        public NetworkSettingsDialog(Device device)
            : this()
        {
            if (device == null)
                throw new ArgumentNullException();

            m_device = device;
            // The title text is "Set Device IP Settings ({0})", so the device MAC address is
            // placed in the parentheses.
            Text = string.Format(Text, m_device.MACAddress);
            // Index 0 is "Static IP Only" and index 1 is "Dynamic (DHCP) Only", matching the item
            // order added in InitializeComponent.
            m_dhcpComboBoxEdit.SelectedIndex = (m_device.DHCPEnabled ? 1 : 0);
            m_ipAddressEditor.Value = m_device.IPAddress;
            // The mask is assigned after the IP address. If setting the IP raises
            // OnIpAddress_ValueChanged, that handler writes a class default mask, and this line
            // then restores the device's own mask.
            m_subnetMaskEditor.Value = m_device.SubnetMask;
            m_gatewayAddressEditor.Value = m_device.GatewayAddress;
            // All values now equal the device's, so OK starts out disabled.
            UpdateInterface();
        }

        #endregion

        #region [ Methods ]

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(NetworkSettingsDialog));
            m_statusStrip = new StatusStrip();
            m_statusImageLabel = new ToolStripStatusLabel();
            m_statusLabel = new ToolStripStatusLabel();
            m_progressBar = new ToolStripProgressBar();
            m_imageList = new ImageList(components);
            m_updateTimer = new System.Windows.Forms.Timer(components);
            m_gatewayAddressEditor = new IPv4AddressEdit();
            m_subnetMaskEditor = new IPv4AddressEdit();
            m_ipAddressEditor = new IPv4AddressEdit();
            m_ipLabel = new LabelControl();
            m_subnetLabel = new LabelControl();
            m_gatewayLabel = new LabelControl();
            m_defaultsButton = new SimpleButton();
            m_okButton = new SimpleButton();
            m_cancelButton = new SimpleButton();
            m_dhcpLabel = new LabelControl();
            m_dhcpComboBoxEdit = new ComboBoxEdit();
            m_statusStrip.SuspendLayout();
            ((ISupportInitialize)m_dhcpComboBoxEdit.Properties).BeginInit();
            SuspendLayout();
            //
            // m_statusStrip
            //
            m_statusStrip.Items.AddRange(new ToolStripItem[] { m_statusImageLabel, m_statusLabel, m_progressBar });
            m_statusStrip.Location = new Point(0, 121);
            m_statusStrip.Name = "m_statusStrip";
            m_statusStrip.Size = new Size(343, 22);
            m_statusStrip.SizingGrip = false;
            m_statusStrip.TabIndex = 11;
            //
            // m_statusImageLabel
            //
            m_statusImageLabel.Name = "m_statusImageLabel";
            m_statusImageLabel.Size = new Size(0, 17);
            //
            // m_statusLabel
            //
            m_statusLabel.ImageAlign = ContentAlignment.MiddleLeft;
            m_statusLabel.Name = "m_statusLabel";
            m_statusLabel.Size = new Size(328, 17);
            m_statusLabel.Spring = true;
            m_statusLabel.TextAlign = ContentAlignment.MiddleLeft;
            //
            // m_progressBar
            //
            m_progressBar.Name = "m_progressBar";
            m_progressBar.Size = new Size(100, 16);
            m_progressBar.Visible = false;
            //
            // m_imageList
            //
            m_imageList.ImageStream = (ImageListStreamer)resources.GetObject("m_imageList.ImageStream");
            m_imageList.TransparentColor = Color.Transparent;
            m_imageList.Images.SetKeyName(0, "error");
            //
            // m_updateTimer
            //
            m_updateTimer.Tick += new EventHandler(OnUpdateTimer_Tick);
            //
            // m_gatewayAddressEditor
            //
            m_gatewayAddressEditor.EditValue = resources.GetObject("m_gatewayAddressEditor.EditValue");
            m_gatewayAddressEditor.Location = new Point(120, 88);
            m_gatewayAddressEditor.MaximumSize = new Size(127, 20);
            m_gatewayAddressEditor.MinimumSize = new Size(127, 20);
            m_gatewayAddressEditor.Name = "m_gatewayAddressEditor";
            m_gatewayAddressEditor.Size = new Size(127, 20);
            m_gatewayAddressEditor.TabIndex = 7;
            m_gatewayAddressEditor.Text = "iPv4AddressEditor3";
            m_gatewayAddressEditor.Value = (IPAddress)resources.GetObject("m_gatewayAddressEditor.Value");
            m_gatewayAddressEditor.ValueChanged += new EventHandler(OnGatewayAddress_ValueChanged);
            //
            // m_subnetMaskEditor
            //
            m_subnetMaskEditor.EditValue = resources.GetObject("m_subnetMaskEditor.EditValue");
            m_subnetMaskEditor.Location = new Point(120, 63);
            m_subnetMaskEditor.MaximumSize = new Size(127, 20);
            m_subnetMaskEditor.MinimumSize = new Size(127, 20);
            m_subnetMaskEditor.Name = "m_subnetMaskEditor";
            m_subnetMaskEditor.Size = new Size(127, 20);
            m_subnetMaskEditor.TabIndex = 5;
            m_subnetMaskEditor.Text = "iPv4AddressEditor2";
            m_subnetMaskEditor.Value = (IPAddress)resources.GetObject("m_subnetMaskEditor.Value");
            m_subnetMaskEditor.ValueChanged += new EventHandler(OnSubnetMask_ValueChanged);
            //
            // m_ipAddressEditor
            //
            m_ipAddressEditor.EditValue = resources.GetObject("m_ipAddressEditor.EditValue");
            m_ipAddressEditor.Location = new Point(120, 37);
            m_ipAddressEditor.MaximumSize = new Size(127, 20);
            m_ipAddressEditor.MinimumSize = new Size(127, 20);
            m_ipAddressEditor.Name = "m_ipAddressEditor";
            m_ipAddressEditor.Size = new Size(127, 20);
            m_ipAddressEditor.TabIndex = 3;
            m_ipAddressEditor.Text = "iPv4AddressEditor1";
            m_ipAddressEditor.Value = (IPAddress)resources.GetObject("m_ipAddressEditor.Value");
            m_ipAddressEditor.ValueChanged += new EventHandler(OnIpAddress_ValueChanged);
            //
            // m_ipLabel
            //
            m_ipLabel.Location = new Point(18, 41);
            m_ipLabel.Name = "m_ipLabel";
            m_ipLabel.Size = new Size(56, 13);
            m_ipLabel.TabIndex = 2;
            m_ipLabel.Text = "IP Address:";
            //
            // m_subnetLabel
            //
            m_subnetLabel.Location = new Point(18, 67);
            m_subnetLabel.Name = "m_subnetLabel";
            m_subnetLabel.Size = new Size(65, 13);
            m_subnetLabel.TabIndex = 4;
            m_subnetLabel.Text = "Subnet Mask:";
            //
            // m_gatewayLabel
            //
            m_gatewayLabel.Location = new Point(18, 92);
            m_gatewayLabel.Name = "m_gatewayLabel";
            m_gatewayLabel.Size = new Size(85, 13);
            m_gatewayLabel.TabIndex = 6;
            m_gatewayLabel.Text = "Default Gateway:";
            //
            // m_defaultsButton
            //
            m_defaultsButton.Location = new Point(256, 12);
            m_defaultsButton.Name = "m_defaultsButton";
            m_defaultsButton.Size = new Size(75, 23);
            m_defaultsButton.TabIndex = 8;
            m_defaultsButton.Text = "&Defaults";
            m_defaultsButton.Click += new EventHandler(OnDefaultsButton_Click);
            //
            // m_okButton
            //
            m_okButton.Location = new Point(256, 41);
            m_okButton.Name = "m_okButton";
            m_okButton.Size = new Size(75, 23);
            m_okButton.TabIndex = 9;
            m_okButton.Text = "&OK";
            m_okButton.Click += new EventHandler(OnOkButton_Click);
            //
            // m_cancelButton
            //
            m_cancelButton.Location = new Point(256, 70);
            m_cancelButton.Name = "m_cancelButton";
            m_cancelButton.Size = new Size(75, 23);
            m_cancelButton.TabIndex = 10;
            m_cancelButton.Text = "&Cancel";
            m_cancelButton.Click += new EventHandler(OnCancelButton_Click);
            //
            // m_dhcpLabel
            //
            m_dhcpLabel.Location = new Point(18, 15);
            m_dhcpLabel.Name = "m_dhcpLabel";
            m_dhcpLabel.Size = new Size(40, 13);
            m_dhcpLabel.TabIndex = 0;
            m_dhcpLabel.Text = "Method:";
            //
            // m_dhcpComboBoxEdit
            //
            m_dhcpComboBoxEdit.Location = new Point(120, 11);
            m_dhcpComboBoxEdit.Name = "m_dhcpComboBoxEdit";
            m_dhcpComboBoxEdit.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
            m_dhcpComboBoxEdit.Properties.Items.AddRange(new object[] { "Static IP Only", "Dynamic (DHCP) Only" });
            m_dhcpComboBoxEdit.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
            m_dhcpComboBoxEdit.Size = new Size(127, 20);
            m_dhcpComboBoxEdit.TabIndex = 1;
            m_dhcpComboBoxEdit.SelectedIndexChanged += new EventHandler(OnDhcpComboBoxEdit_SelectedIndexChanged);
            //
            // NetworkSettingsDialog
            //
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(343, 143);
            Controls.Add(m_dhcpComboBoxEdit);
            Controls.Add(m_dhcpLabel);
            Controls.Add(m_cancelButton);
            Controls.Add(m_okButton);
            Controls.Add(m_defaultsButton);
            Controls.Add(m_gatewayLabel);
            Controls.Add(m_subnetLabel);
            Controls.Add(m_ipLabel);
            Controls.Add(m_statusStrip);
            Controls.Add(m_gatewayAddressEditor);
            Controls.Add(m_subnetMaskEditor);
            Controls.Add(m_ipAddressEditor);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Icon = (Icon)resources.GetObject("$this.Icon");
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "NetworkSettingsDialog";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Set Device IP Settings ({0})";
            FormClosing += new FormClosingEventHandler(OnForm_FormClosing);
            Shown += new EventHandler(OnForm_Shown);
            m_statusStrip.ResumeLayout(false);
            m_statusStrip.PerformLayout();
            ((ISupportInitialize)m_dhcpComboBoxEdit.Properties).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// Image 0 is the one keyed "error" in InitializeComponent; SetStatus clears it again.
        /// </summary>
        private void SetError(string error)
        {
            m_statusImageLabel.Image = m_imageList.Images[0];
            m_statusLabel.Text = error;
        }

        /// <summary>
        /// The value is clamped to 0..100. Zero hides the bar and 100 switches it to marquee. The
        /// Initialize state passes 110, which clamps to 100 and shows a marquee while the client
        /// opens.
        /// </summary>
        private void SetProgress(int progress)
        {
            if (progress < 0)
                progress = 0;

            if (progress > 100)
                progress = 100;

            m_progressBar.Value = progress;
            m_progressBar.Visible = (progress > 0);
            m_progressBar.Style = (progress >= 100 ?
                ProgressBarStyle.Marquee : ProgressBarStyle.Blocks);
        }

        private void SetStatus(string text)
        {
            m_statusImageLabel.Image = null;
            m_statusLabel.Text = text;
        }

        private bool IsDHCPSelected()
        {
            return m_dhcpComboBoxEdit.SelectedIndex == 1;
        }

        /// <summary>
        /// This calls Equals on each editor value, so it needs m_device and non-null editor values.
        /// In DHCP mode it still compares the disabled address editors.
        /// </summary>
        private bool HasNetworkChanged()
        {
            bool changed = false;
            changed |= !m_ipAddressEditor.Value.Equals(m_device.IPAddress);
            changed |= !m_subnetMaskEditor.Value.Equals(m_device.SubnetMask);
            changed |= !m_gatewayAddressEditor.Value.Equals(m_device.GatewayAddress);
            return changed;
        }

        private bool HasDHCPChanged()
        {
            return (m_device.DHCPEnabled != IsDHCPSelected());
        }

        /// <summary>
        /// This must run on the UI thread; the worker reaches it only through
        /// ControlHelper.TryInvoke. While updating, changed stays false, so OK is disabled as well.
        /// </summary>
        private void UpdateInterface()
        {
            bool changed = false;
            bool updating = m_updating;
            bool dhcp = IsDHCPSelected();

            m_dhcpComboBoxEdit.Enabled = m_device != null && !updating;
            m_ipAddressEditor.Enabled = (m_device != null && !dhcp && !updating);
            m_subnetMaskEditor.Enabled = (m_device != null && !dhcp && !updating);
            m_gatewayAddressEditor.Enabled = (m_device != null && !dhcp && !updating);

            if (m_device != null && !updating)
                changed = (HasNetworkChanged() || HasDHCPChanged());

            m_defaultsButton.Enabled = !updating;
            m_okButton.Enabled = changed;
            m_cancelButton.Enabled = !updating;
            this.Cursor = (updating ? Cursors.WaitCursor : Cursors.Default);
        }

        /// <summary>
        /// This runs on the background thread. The delegates are built once so every UI update can
        /// be marshalled with TryInvoke.
        /// </summary>
        private void UpdateThread(UpdateInfo updateInfo, CancellationToken token)
        {
            Action updateInterface = UpdateInterface;

            Action<string> setStatus = SetStatus;
            Action<string> setError = SetError;
            Action<int> setProgress = SetProgress;

            AddpClient client = null;
            UpdateState state = UpdateState.Initialize;
            bool complete = false;
            int errorCount = 0;

            // Each pass runs one state inside its own try block, so a caught timeout just loops
            // back into the same state.
            while (!complete)
            {
                try
                {
                    switch (state)
                    {
                        case UpdateState.Initialize:
                            m_updating.Set();
                            ControlHelper.TryInvoke(this, updateInterface);
                            client = new AddpClient();
                            client.Open(m_device.VendorID, m_device.VendorGuid);
                            // Cancellation is checked after each blocking client call, so a cancel
                            // takes effect only between device commands.
                            token.ThrowIfCancellationRequested();
                            ControlHelper.TryInvoke(this, setProgress, 110);
                            errorCount = 0;
                            state = UpdateState.Network;
                            break;
                        case UpdateState.Network:
                            // In DHCP mode the addresses are not written, and only the DHCP mode
                            // is sent.
                            if (updateInfo.DHCPMode == AddpDHCPMode.Disabled)
                            {
                                ControlHelper.TryInvoke(this, setStatus, "Setting Network Addresses...");
                                ControlHelper.TryInvoke(this, setProgress, 25);
                                m_deviceModified.Set();
                                client.SetNetwork(updateInfo.MAC, updateInfo.IP, updateInfo.Subnet, updateInfo.Gateway, Device.Password);
                                token.ThrowIfCancellationRequested();
                                errorCount = 0;
                            }

                            state = UpdateState.DHCP;
                            break;
                        case UpdateState.DHCP:
                            ControlHelper.TryInvoke(this, setStatus, "Setting DHCP Mode...");
                            ControlHelper.TryInvoke(this, setProgress, 50);
                            m_deviceModified.Set();
                            // This runs in both modes; in static mode it writes
                            // AddpDHCPMode.Disabled.
                            client.SetDHCP(updateInfo.MAC, updateInfo.DHCPMode, Device.Password);
                            token.ThrowIfCancellationRequested();
                            errorCount = 0;
                            state = UpdateState.Reboot;
                            break;
                        case UpdateState.Reboot:
                            DateTime time = DateTime.Now;
                            ControlHelper.TryInvoke(this, setStatus, "Rebooting...");
                            ControlHelper.TryInvoke(this, setProgress, 75);
                            client.RebootDevice(updateInfo.MAC, Device.Password);
                            token.ThrowIfCancellationRequested();

                            // The Reboot step lasts at least two seconds. For example, if
                            // RebootDevice returns after 0.5 s, the thread sleeps 1500 ms.
                            TimeSpan duration = (DateTime.Now - time);

                            if (duration.TotalSeconds < 2.0)
                                Thread.Sleep((int)(1000.0 * (2.0 - duration.TotalSeconds)));

                            token.ThrowIfCancellationRequested();
                            errorCount = 0;
                            state = UpdateState.Wait;
                            break;
                        case UpdateState.Wait:
                            ControlHelper.TryInvoke(this, setStatus, "Waiting for device to reboot...");
                            ControlHelper.TryInvoke(this, setProgress, 1);
                            bool result = false;
                            AddpDeviceInfo info = new AddpDeviceInfo();
                            DateTime start = DateTime.Now;

                            // This polls until GetDeviceInfo succeeds or more than
                            // RebootTimeoutSeconds have passed. A timeout also counts as finished,
                            // so m_updated is still set. Progress is elapsed time over 30 s, so 15
                            // s gives 50; past 30 s it goes over 100 and shows as marquee.
                            do
                            {
                                token.ThrowIfCancellationRequested();
                                result = client.GetDeviceInfo(updateInfo.MAC, ref info);
                                TimeSpan ellapsed = (DateTime.Now - start);

                                if (ellapsed.TotalSeconds > RebootTimeoutSeconds)
                                    result = true;

                                int progress = (int)(ellapsed.TotalSeconds / RebootTimeoutSeconds * 100.0);
                                ControlHelper.TryInvoke(this, setProgress, progress);
                            } while (!result);

                            ControlHelper.TryInvoke(this, setStatus, string.Empty);
                            ControlHelper.TryInvoke(this, setProgress, 0);
                            m_updated.Set();
                            complete = true;
                            break;
                    }
                }
                catch (OperationCanceledException)
                {
                    ControlHelper.TryInvoke(this, setStatus, "Cancelled");
                    ControlHelper.TryInvoke(this, setProgress, 0);
                    complete = true;
                }
                catch (ThreadAbortException)
                {
                    Thread.ResetAbort();
                    ControlHelper.TryInvoke(this, setStatus, "Cancelled");
                    ControlHelper.TryInvoke(this, setProgress, 0);
                    complete = true;
                }
                catch (AddpException ex)
                {
                    // errorCount goes back to zero after every successful step, so each step gets
                    // its own retries: failures at counts 0, 1 and 2 retry, and the fourth timeout
                    // stops. A retried Wait restarts its 30-second window.
                    bool stop = true;

                    // Time out errors are retried up to three times.
                    if (ex.Error == AddpError.Timeout && errorCount < 3)
                    {
                        stop = false;
                        errorCount++;
                    }

                    if (stop)
                    {
                        ControlHelper.TryInvoke(this, setError, ex.Message);
                        ControlHelper.TryInvoke(this, setProgress, 0);
                        complete = true;
                    }
                }
                catch (Exception ex)
                {
                    ControlHelper.TryInvoke(this, setError, ex.Message);
                    ControlHelper.TryInvoke(this, setProgress, 0);
                    complete = true;
                }
            }

            // The client is closed before m_updating is cleared, so the form can't close while the
            // client is still open.
            if (client != null && client.IsOpen)
                client.Close();

            m_updating.Clear();

            // Reset the interface in case we failed to update.
            if (!m_updated)
                ControlHelper.TryInvoke(this, updateInterface);
        }

        /// <summary>
        /// The DHCP mode comes straight from the combo index, matching IsDHCPSelected.
        /// </summary>
        private void StartUpdateThread()
        {
            if (m_updateThread != null)
                return;

            UpdateInfo parameters = new UpdateInfo();
            parameters.MAC = new AddpMACAddress(m_device.MACAddress.GetAddressBytes());
            parameters.IP = new AddpIPAddress(m_ipAddressEditor.Value.GetAddressBytes());
            parameters.Subnet = new AddpIPAddress(m_subnetMaskEditor.Value.GetAddressBytes());
            parameters.Gateway = new AddpIPAddress(m_gatewayAddressEditor.Value.GetAddressBytes());
            parameters.DHCPMode = (m_dhcpComboBoxEdit.SelectedIndex == 1 ? AddpDHCPMode.Enabled : AddpDHCPMode.Disabled);

            m_updateThreadCancel = new CancellationTokenSource();
            m_updateThread = new Thread(() => UpdateThread(parameters, m_updateThreadCancel.Token));
            m_updateThread.Priority = ThreadPriority.AboveNormal;
            // A background thread doesn't keep the process alive if the application exits while a
            // device is still rebooting.
            m_updateThread.IsBackground = true;
            m_updateThread.Start();
            // The timer polls for completion on the UI thread, so closing with OK happens there
            // rather than on the worker.
            m_updateTimer.Start();
        }

        /// <summary>
        /// This waits at most one second for the worker to see the cancellation and then drops the
        /// reference anyway. For a finished thread it only clears the reference so a new run can
        /// start.
        /// </summary>
        private void StopUpdateThread()
        {
            if (m_updateThread == null)
                return;

            if (m_updateThread.IsAlive)
            {
                m_updateThreadCancel.Cancel();
                m_updateThread.Join(1000);
            }

            m_updateThread = null;
        }

        /// <summary>
        /// During an update this button is disabled, and OnForm_FormClosing would veto the close
        /// anyway.
        /// </summary>
        private void OnCancelButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// This switches to static mode before loading the defaults. The mask is set last, so it
        /// overrides any class-based mask the IP handler writes.
        /// </summary>
        private void OnDefaultsButton_Click(object sender, EventArgs e)
        {
            m_dhcpComboBoxEdit.SelectedIndex = 0;
            m_ipAddressEditor.Value = DeviceWebServer.DefaultIPAddress;
            m_subnetMaskEditor.Value = DeviceWebServer.DefaultSubnetMask;
            m_gatewayAddressEditor.Value = DeviceWebServer.DefaultGatewayAddress;
        }

        private void OnDhcpComboBoxEdit_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateInterface();
        }

        /// <summary>
        /// This also covers the title-bar close box, so the form can't be closed at all until the
        /// worker clears m_updating.
        /// </summary>
        private void OnForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (m_updating)
            {
                e.Cancel = true;
                return;
            }

            StopUpdateThread();
        }

        private void OnForm_Shown(object sender, EventArgs e)
        {
        }

        private void OnGatewayAddress_ValueChanged(object sender, EventArgs e)
        {
            UpdateInterface();
        }

        private void OnIpAddress_ValueChanged(object sender, EventArgs e)
        {
            IPAddress ip = m_ipAddressEditor.Value;
            // Class A, B and C addresses get their default mask; for other classes the mask is
            // left as it is. For example, a class C address replaces the mask with
            // DefaultClassCSubnetMask.
            IPv4AddressClass addressClass = IPv4Helper.GetClass(ip);

            switch (addressClass)
            {
                case IPv4AddressClass.A:
                    m_subnetMaskEditor.Value = IPv4Helper.DefaultClassASubnetMask;
                    break;
                case IPv4AddressClass.B:
                    m_subnetMaskEditor.Value = IPv4Helper.DefaultClassBSubnetMask;
                    break;
                case IPv4AddressClass.C:
                    m_subnetMaskEditor.Value = IPv4Helper.DefaultClassCSubnetMask;
                    break;
            }

            UpdateInterface();
        }

        private void OnSubnetMask_ValueChanged(object sender, EventArgs e)
        {
            UpdateInterface();
        }

        private void OnOkButton_Click(object sender, EventArgs e)
        {
            // Stopping first clears a reference left by a finished or failed run; otherwise
            // StartUpdateThread would return without starting anything.
            StopUpdateThread();
            StartUpdateThread();
            UpdateInterface();
        }

        private void OnUpdateTimer_Tick(object sender, EventArgs e)
        {
            // After a failed or cancelled run m_updated stays clear, so the dialog stays open and
            // shows the error or "Cancelled".
            if (!m_updated)
                return;

            // The flag is set just before the worker closes the client, so this waits until the
            // thread has actually ended.
            if (m_updateThread != null && m_updateThread.IsAlive)
                return;

            DialogResult = DialogResult.OK;
            Close();
        }

        #endregion

        #region [ Properties ]

        /// <summary>
        /// Gets a boolean value indicating whether the settings
        /// changed were applied to the device.
        /// </summary>
        public bool DeviceModified
        {
            // This is true once any write command was attempted, even if the run later failed,
            // timed out or was cancelled.
            get
            {
                return m_deviceModified;
            }
        }

        #endregion

        #region [ Static ]

        // Constants
        private const int RebootTimeoutSeconds = 30;

        #endregion
    }
}
