using System;
using System.Net;
using System.Text;
using System.Windows.Forms;
using LORRIRIA.HeatNetOnline;

namespace LORRIRIA.HeatNetOnline.Browser
{
    /// <summary>
    /// Device Information Dialog used to display device information
    /// such as build number, product ID, port, etc.
    /// </summary>
    public partial class DeviceInfoDialog : DevExpress.XtraEditors.XtraForm
    {
        // milliseconds (see RFC 768)
        private const int UdpReceiveTimeout = 2000;
        private DeviceInfoReader m_reader = new DeviceInfoReader();
        private Device m_device;
        private DeviceInfo m_info;
        private const int MaxUdpAttempts = 3;
        private DateTime m_startTime = DateTime.MinValue;

        private DeviceInfoDialog()
        {
            InitializeComponent();
            m_okButton.Enabled = false;
        }

        /// <summary>
        /// Create a Device Information Dialog
        /// </summary>
        public DeviceInfoDialog(Device device) : this()
        {
            if (device == null)
                throw new ArgumentNullException();

            m_device = device;
            this.Text = String.Format("{0} - {1}", this.Text, m_device.IPAddress);
        }

        /// <summary>
        /// DeviceInfoReader callback
        /// </summary>
        /// <param name="info"></param>
        private void DeviceInfoCallback(DeviceInfo info)
        {
            // this gets called from non-UI thread; handle invoked request
            if (this.InvokeRequired)
            {
                // Re-enters this method on the UI thread, so m_info is only ever written there and
                // the timer reads it without locking.
                Action<DeviceInfo> d = new Action<DeviceInfo>(DeviceInfoCallback);
                ControlHelper.TryInvoke(this, d, new DeviceInfo[] { info });
            }
            else
                m_info = info;
        }

        /// <summary>
        /// Update dialog with device information
        /// </summary>
        private void UpdateInfo()
        {
            // device id and name always come from udp
            m_idValueLabel.Text = m_info.ProductID.ToString();
            m_nameValueLabel.Text = m_info.ProductName;

            // show extended version info if device is known to have it
            if (m_device.DeviceInfoFlags.HasFlag(
                DeviceInfoFlags.Version))
            {
                m_versionValueLabel.Text = m_device.Version;
                m_buildValueLabel.Text = m_device.Build;
                m_buildLabel.Visible = true;
                m_buildValueLabel.Visible = true;
            }
            // otherwise trust udp
            else
            {
                // Example: Major 2 and Minor 5 show as "2.05"; the minor part is always at least
                // two digits.
                m_versionValueLabel.Text = String.Format("{0}.{1:00}",
                    m_info.ProductVersion.Major, m_info.ProductVersion.Minor);
                m_buildLabel.Visible = false;
                m_buildValueLabel.Visible = false;
            }

            // show external port if it differs
            if (m_info.InternalPort == m_info.ExternalPort)
                m_portLabelValue.Text = m_info.InternalPort.ToString();
            else
                m_portLabelValue.Text = String.Format("{0} ({1} external)", 
                    m_info.InternalPort, m_info.ExternalPort);
        }

        #region Form Event Handlers

        private void OnForm_Closing(object sender, FormClosingEventArgs e)
        {
            // Stops the background read so its callback cannot reach a closing form; Stop may
            // block for up to one second.
            m_reader.Stop();
        }

        /// <summary>
        /// Start reading device info when dialog is shown
        /// </summary>
        private void OnForm_Shown(object sender, EventArgs e)
        {
            m_reader.Read(m_device, DeviceInfoCallback);
            // The elapsed time is measured from here and drives both the status dots and the 10
            // second timeout.
            m_startTime = DateTime.Now;
            m_timer.Start();
        }

        /// <summary>
        /// Dialog timer; polls for the device response.
        /// </summary>
        private void OnTimer_Tick(object sender, EventArgs e)
        {
            TimeSpan elapsedTime = DateTime.Now - m_startTime;

            // got the info
            if (m_info != null)
            {
                m_timer.Stop();
                UpdateInfo();
            }
            // spin while waiting; time out after 10 seconds
            else if (elapsedTime.TotalSeconds < 10.0)
            {
                m_statusLabel.Text = String.Format("Reading{0}",
                    new string('.', (int)elapsedTime.TotalSeconds));
                m_progressBar.Visible = true;
                // Maps 0 to 10 seconds onto 0 to 100 percent; for example, 4.5 s gives 45.
                m_progressBar.Value = (int)(elapsedTime.TotalSeconds * 100) / 10;
            }
            // timeout
            else
            {
                m_timer.Stop();

                StringBuilder sb = new StringBuilder();
                sb.AppendLine("Unable to read Device Information.");
                sb.AppendFormat("A firmware update is required or port {0} is blocked.",
                    DeviceInfoReader.UdpPort);

                Program.MessageBox.Show(sb.ToString());
            }

            // timer has stopped; timeout or response
            if (!m_timer.Enabled)
            {
                // cleanup
                m_statusLabel.Text = String.Empty;
                m_progressBar.Visible = false;
                m_okButton.Enabled = true;
            }
        }

        #endregion //Form Event Handlers
    }
}
