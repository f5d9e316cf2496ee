namespace LORRIRIA.HeatNetOnline.Browser
{
    partial class DeviceEditor_NotReachable
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DeviceEditor_NotReachable));
            this.m_commentsLabel1 = new DevExpress.XtraEditors.LabelControl();
            this.m_devicePanel = new DevExpress.XtraEditors.PanelControl();
            this.m_gatewayValueLabel = new DevExpress.XtraEditors.LabelControl();
            this.m_gatewayLabel = new DevExpress.XtraEditors.LabelControl();
            this.m_subnetValueLabel = new DevExpress.XtraEditors.LabelControl();
            this.m_subnetLabel = new DevExpress.XtraEditors.LabelControl();
            this.m_ipValueLabel = new DevExpress.XtraEditors.LabelControl();
            this.m_ipLabel = new DevExpress.XtraEditors.LabelControl();
            this.m_macValueLabel = new DevExpress.XtraEditors.LabelControl();
            this.m_macLabel = new DevExpress.XtraEditors.LabelControl();
            this.m_commentsLabel2 = new DevExpress.XtraEditors.LabelControl();
            this.m_commentsLabel3 = new DevExpress.XtraEditors.LabelControl();
            this.m_commentsLabel5 = new DevExpress.XtraEditors.LabelControl();
            this.m_commentsLabel4 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.m_devicePanel)).BeginInit();
            this.m_devicePanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_commentsLabel1
            // 
            this.m_commentsLabel1.AllowHtmlString = true;
            this.m_commentsLabel1.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.m_commentsLabel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_commentsLabel1.Location = new System.Drawing.Point(0, 0);
            this.m_commentsLabel1.Name = "m_commentsLabel1";
            this.m_commentsLabel1.Padding = new System.Windows.Forms.Padding(10, 5, 10, 5);
            this.m_commentsLabel1.Size = new System.Drawing.Size(527, 36);
            this.m_commentsLabel1.TabIndex = 4;
            this.m_commentsLabel1.Text = "The selected device is discoverable, but cannot communicate using HTTP (TCP/IP) on any network interface.";
            // 
            // m_devicePanel
            // 
            this.m_devicePanel.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.m_devicePanel.Controls.Add(this.m_gatewayValueLabel);
            this.m_devicePanel.Controls.Add(this.m_gatewayLabel);
            this.m_devicePanel.Controls.Add(this.m_subnetValueLabel);
            this.m_devicePanel.Controls.Add(this.m_subnetLabel);
            this.m_devicePanel.Controls.Add(this.m_ipValueLabel);
            this.m_devicePanel.Controls.Add(this.m_ipLabel);
            this.m_devicePanel.Controls.Add(this.m_macValueLabel);
            this.m_devicePanel.Controls.Add(this.m_macLabel);
            this.m_devicePanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_devicePanel.Location = new System.Drawing.Point(0, 275);
            this.m_devicePanel.Name = "m_devicePanel";
            this.m_devicePanel.Size = new System.Drawing.Size(527, 112);
            this.m_devicePanel.TabIndex = 5;
            // 
            // m_gatewayValueLabel
            // 
            this.m_gatewayValueLabel.Location = new System.Drawing.Point(107, 76);
            this.m_gatewayValueLabel.Name = "m_gatewayValueLabel";
            this.m_gatewayValueLabel.Size = new System.Drawing.Size(84, 13);
            this.m_gatewayValueLabel.TabIndex = 7;
            this.m_gatewayValueLabel.Text = "000.000.000.000";
            // 
            // m_gatewayLabel
            // 
            this.m_gatewayLabel.Location = new System.Drawing.Point(10, 76);
            this.m_gatewayLabel.Name = "m_gatewayLabel";
            this.m_gatewayLabel.Size = new System.Drawing.Size(47, 13);
            this.m_gatewayLabel.TabIndex = 6;
            this.m_gatewayLabel.Text = "Gateway:";
            // 
            // m_subnetValueLabel
            // 
            this.m_subnetValueLabel.Location = new System.Drawing.Point(107, 55);
            this.m_subnetValueLabel.Name = "m_subnetValueLabel";
            this.m_subnetValueLabel.Size = new System.Drawing.Size(84, 13);
            this.m_subnetValueLabel.TabIndex = 5;
            this.m_subnetValueLabel.Text = "000.000.000.000";
            // 
            // m_subnetLabel
            // 
            this.m_subnetLabel.Location = new System.Drawing.Point(10, 55);
            this.m_subnetLabel.Name = "m_subnetLabel";
            this.m_subnetLabel.Size = new System.Drawing.Size(65, 13);
            this.m_subnetLabel.TabIndex = 4;
            this.m_subnetLabel.Text = "Subnet Mask:";
            // 
            // m_ipValueLabel
            // 
            this.m_ipValueLabel.Location = new System.Drawing.Point(107, 34);
            this.m_ipValueLabel.Name = "m_ipValueLabel";
            this.m_ipValueLabel.Size = new System.Drawing.Size(84, 13);
            this.m_ipValueLabel.TabIndex = 3;
            this.m_ipValueLabel.Text = "000.000.000.000";
            // 
            // m_ipLabel
            // 
            this.m_ipLabel.Location = new System.Drawing.Point(10, 34);
            this.m_ipLabel.Name = "m_ipLabel";
            this.m_ipLabel.Size = new System.Drawing.Size(56, 13);
            this.m_ipLabel.TabIndex = 2;
            this.m_ipLabel.Text = "IP Address:";
            // 
            // m_macValueLabel
            // 
            this.m_macValueLabel.Location = new System.Drawing.Point(107, 13);
            this.m_macValueLabel.Name = "m_macValueLabel";
            this.m_macValueLabel.Size = new System.Drawing.Size(92, 13);
            this.m_macValueLabel.TabIndex = 1;
            this.m_macValueLabel.Text = "00:00:00:00:00:00";
            // 
            // m_macLabel
            // 
            this.m_macLabel.Location = new System.Drawing.Point(10, 13);
            this.m_macLabel.Name = "m_macLabel";
            this.m_macLabel.Size = new System.Drawing.Size(68, 13);
            this.m_macLabel.TabIndex = 0;
            this.m_macLabel.Text = "MAC Address:";
            // 
            // m_commentsLabel2
            // 
            this.m_commentsLabel2.AllowHtmlString = true;
            this.m_commentsLabel2.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.m_commentsLabel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_commentsLabel2.Location = new System.Drawing.Point(0, 36);
            this.m_commentsLabel2.Name = "m_commentsLabel2";
            this.m_commentsLabel2.Padding = new System.Windows.Forms.Padding(10, 5, 10, 5);
            this.m_commentsLabel2.Size = new System.Drawing.Size(527, 36);
            this.m_commentsLabel2.TabIndex = 6;
            this.m_commentsLabel2.Text = "If you are attempting to use a static IP Address on the device, you may need to configure a network interface on this computer to make it compatible with the selected device.";
            // 
            // m_commentsLabel3
            // 
            this.m_commentsLabel3.AllowHtmlString = true;
            this.m_commentsLabel3.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.m_commentsLabel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_commentsLabel3.Location = new System.Drawing.Point(0, 72);
            this.m_commentsLabel3.Name = "m_commentsLabel3";
            this.m_commentsLabel3.Padding = new System.Windows.Forms.Padding(10, 5, 10, 5);
            this.m_commentsLabel3.Size = new System.Drawing.Size(527, 36);
            this.m_commentsLabel3.TabIndex = 7;
            this.m_commentsLabel3.Text = "If the device has an IP address, subnet mask, and gateway of 0.0.0.0, the cause is probably one of the following:\r\n";
            // 
            // m_commentsLabel5
            // 
            this.m_commentsLabel5.AllowHtmlString = true;
            this.m_commentsLabel5.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.m_commentsLabel5.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_commentsLabel5.Location = new System.Drawing.Point(0, 206);
            this.m_commentsLabel5.Name = "m_commentsLabel5";
            this.m_commentsLabel5.Padding = new System.Windows.Forms.Padding(10, 5, 10, 5);
            this.m_commentsLabel5.Size = new System.Drawing.Size(527, 49);
            this.m_commentsLabel5.TabIndex = 8;
            this.m_commentsLabel5.Text = resources.GetString("m_commentsLabel5.Text");
            // 
            // m_commentsLabel4
            // 
            this.m_commentsLabel4.AllowHtmlString = true;
            this.m_commentsLabel4.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.m_commentsLabel4.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_commentsLabel4.Location = new System.Drawing.Point(0, 108);
            this.m_commentsLabel4.Name = "m_commentsLabel4";
            this.m_commentsLabel4.Padding = new System.Windows.Forms.Padding(30, 10, 30, 10);
            this.m_commentsLabel4.Size = new System.Drawing.Size(527, 98);
            this.m_commentsLabel4.TabIndex = 9;
            this.m_commentsLabel4.Text = resources.GetString("m_commentsLabel4.Text");
            // 
            // labelControl5
            // 
            this.labelControl5.AllowHtmlString = true;
            this.labelControl5.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.labelControl5.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelControl5.Location = new System.Drawing.Point(0, 255);
            this.labelControl5.Name = "labelControl5";
            this.labelControl5.Padding = new System.Windows.Forms.Padding(0, 10, 0, 10);
            this.labelControl5.Size = new System.Drawing.Size(527, 20);
            this.labelControl5.TabIndex = 10;
            // 
            // DeviceEditor_NotReachable
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_devicePanel);
            this.Controls.Add(this.labelControl5);
            this.Controls.Add(this.m_commentsLabel5);
            this.Controls.Add(this.m_commentsLabel4);
            this.Controls.Add(this.m_commentsLabel3);
            this.Controls.Add(this.m_commentsLabel2);
            this.Controls.Add(this.m_commentsLabel1);
            this.Name = "DeviceEditor_NotReachable";
            this.Size = new System.Drawing.Size(527, 439);
            ((System.ComponentModel.ISupportInitialize)(this.m_devicePanel)).EndInit();
            this.m_devicePanel.ResumeLayout(false);
            this.m_devicePanel.PerformLayout();
            this.ResumeLayout(false);
        }

        private DevExpress.XtraEditors.LabelControl m_commentsLabel1;
        private DevExpress.XtraEditors.PanelControl m_devicePanel;
        private DevExpress.XtraEditors.LabelControl m_gatewayValueLabel;
        private DevExpress.XtraEditors.LabelControl m_gatewayLabel;
        private DevExpress.XtraEditors.LabelControl m_subnetValueLabel;
        private DevExpress.XtraEditors.LabelControl m_subnetLabel;
        private DevExpress.XtraEditors.LabelControl m_ipValueLabel;
        private DevExpress.XtraEditors.LabelControl m_ipLabel;
        private DevExpress.XtraEditors.LabelControl m_macValueLabel;
        private DevExpress.XtraEditors.LabelControl m_macLabel;
        private DevExpress.XtraEditors.LabelControl m_commentsLabel2;
        private DevExpress.XtraEditors.LabelControl m_commentsLabel3;
        private DevExpress.XtraEditors.LabelControl m_commentsLabel5;
        private DevExpress.XtraEditors.LabelControl m_commentsLabel4;
        private DevExpress.XtraEditors.LabelControl labelControl5;
    }
}
