/*
 * Placeholder editor view that fills its whole area with a centered "No Device Selected" label and
 * binds no device: reading Device always gives null and setting it is ignored.
 */
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.Utils;

namespace LORRIRIA.HeatNetOnline.Browser
{
    class DeviceEditor_NoDevice : DeviceEditor_View
    {
        #region Constructors & Destructor
        public DeviceEditor_NoDevice()
        {
            InitializeComponent();
        }
        #endregion Constructors & Destructor

        #region Private Data Members
        /// <summary>
        /// Designer component container; InitializeComponent never assigns it, so it stays null
        /// here, which is why Dispose checks for null.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraEditors.PanelControl m_noDevicePanel;
        private DevExpress.XtraEditors.LabelControl m_noDeviceLabel;
        #endregion Private Data Members

        #region Public Properties
        /// <summary>
        /// The Device associated with this editor
        /// </summary>
        public override Device Device
        {
            // Callers asking this view for its device get null, meaning nothing is being edited.
            get { return null; } 
            // Assignments are discarded, since this view has no device to show.
            set { }
        }
        #endregion Public Properties

        #region Cleanup Code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Runs whether or not disposing is set; the base disposal also disposes the panel and
            // label held in Controls.
            base.Dispose(disposing);
        }

        #endregion Cleanup Code

        #region Visual Editor generated content
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_noDevicePanel = new DevExpress.XtraEditors.PanelControl();
            this.m_noDeviceLabel = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.m_noDevicePanel)).BeginInit();
            this.m_noDevicePanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_noDevicePanel
            // 
            this.m_noDevicePanel.Controls.Add(this.m_noDeviceLabel);
            this.m_noDevicePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_noDevicePanel.Location = new System.Drawing.Point(0, 0);
            this.m_noDevicePanel.Name = "m_noDevicePanel";
            this.m_noDevicePanel.Size = new System.Drawing.Size(726, 646);
            this.m_noDevicePanel.TabIndex = 1;
            // 
            // m_noDeviceLabel
            // 
            this.m_noDeviceLabel.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.m_noDeviceLabel.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.m_noDeviceLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.m_noDeviceLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_noDeviceLabel.Location = new System.Drawing.Point(2, 2);
            this.m_noDeviceLabel.Name = "m_noDeviceLabel";
            this.m_noDeviceLabel.Size = new System.Drawing.Size(722, 642);
            this.m_noDeviceLabel.TabIndex = 0;
            this.m_noDeviceLabel.Text = "No Device Selected";
            // 
            // DeviceEditor_NoDevice
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_noDevicePanel);
            this.Name = "DeviceEditor_None";
            this.Size = new System.Drawing.Size(726, 646);
            ((System.ComponentModel.ISupportInitialize)(this.m_noDevicePanel)).EndInit();
            this.m_noDevicePanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion Visual Editor generated content
    }
}
