/*
 * Shows the MAC, IP, subnet mask and gateway of a device that cannot be reached, with empty value
 * labels when no device is set. Setting the Device property goes through SetDevice, which fills or
 * clears all four labels together and skips the work when the same device is assigned again.
 */
namespace LORRIRIA.HeatNetOnline.Browser
{
    internal partial class DeviceEditor_NotReachable : DeviceEditor_View
    {
        public DeviceEditor_NotReachable()
        {
            InitializeComponent();

            SetDevice(null, true);
        }

        private Device m_device;
        private void SetDevice(Device value, bool force = false)
        {
            // Without force, assigning the same instance again leaves the labels untouched.
            if (!force && this.m_device == value)
                return;

            this.m_device = value;

            if (this.m_device == null)
            {
                m_macValueLabel.Text = string.Empty;
                m_ipValueLabel.Text = string.Empty;
                m_subnetValueLabel.Text = string.Empty;
                m_gatewayValueLabel.Text = string.Empty;
            }
            else
            {
                m_macValueLabel.Text = this.m_device.MACAddress.ToString("C");
                m_ipValueLabel.Text = this.m_device.IPAddress.ToString();
                m_subnetValueLabel.Text = this.m_device.SubnetMask.ToString();
                m_gatewayValueLabel.Text = this.m_device.GatewayAddress.ToString();
            }
        }
        public override Device Device
        {
            get { return this.m_device; }
            set { SetDevice(value); }
        }
    }
}
