namespace LORRIRIA.HeatNetOnline.Browser
{
  partial class DeviceEditor_Settings
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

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
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.m_tabControl = new DevExpress.XtraTab.XtraTabControl();
      this.m_userTabPage = new DevExpress.XtraTab.XtraTabPage();
      this.m_networkSettings = new LORRIRIA.HeatNetOnline.Browser.DeviceEditor_Settings_Network();
      this.m_serverTabPage = new DevExpress.XtraTab.XtraTabPage();
      this.m_serverSettings = new LORRIRIA.HeatNetOnline.Browser.DeviceEditor_Settings_Server();
      this.m_addressPanel = new DevExpress.XtraEditors.PanelControl();
      this.m_ipAddressValueLabel = new DevExpress.XtraEditors.LabelControl();
      this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
      this.m_toolTipController = new DevExpress.Utils.ToolTipController(this.components);
      this.m_connectTimer = new System.Windows.Forms.Timer(this.components);
      ((System.ComponentModel.ISupportInitialize)(this.m_tabControl)).BeginInit();
      this.m_tabControl.SuspendLayout();
      this.m_userTabPage.SuspendLayout();
      this.m_serverTabPage.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.m_addressPanel)).BeginInit();
      this.m_addressPanel.SuspendLayout();
      this.SuspendLayout();
      // 
      // m_tabControl
      // 
      this.m_tabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.m_tabControl.Location = new System.Drawing.Point(0, 43);
      this.m_tabControl.Name = "m_tabControl";
      this.m_tabControl.SelectedTabPage = this.m_userTabPage;
      this.m_tabControl.Size = new System.Drawing.Size(552, 376);
      this.m_tabControl.TabIndex = 0;
      this.m_tabControl.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.m_userTabPage,
            this.m_serverTabPage});
      this.m_tabControl.SelectedPageChanging += new DevExpress.XtraTab.TabPageChangingEventHandler(this.OnTabControl_SelectedPageChanging);
      // 
      // m_userTabPage
      // 
      this.m_userTabPage.Controls.Add(this.m_networkSettings);
      this.m_userTabPage.Name = "m_userTabPage";
      this.m_userTabPage.Size = new System.Drawing.Size(546, 348);
      this.m_userTabPage.Text = "Network Settings";
      // 
      // m_networkSettings
      // 
      this.m_networkSettings.Device = null;
      this.m_networkSettings.Dock = System.Windows.Forms.DockStyle.Fill;
      this.m_networkSettings.Location = new System.Drawing.Point(0, 0);
      this.m_networkSettings.Name = "m_networkSettings";
      this.m_networkSettings.Size = new System.Drawing.Size(546, 348);
      this.m_networkSettings.TabIndex = 0;
      // 
      // m_serverTabPage
      // 
      this.m_serverTabPage.Controls.Add(this.m_serverSettings);
      this.m_serverTabPage.Name = "m_serverTabPage";
      this.m_serverTabPage.Size = new System.Drawing.Size(546, 348);
      this.m_serverTabPage.Text = "Server Settings";
      // 
      // m_serverSettings
      // 
      this.m_serverSettings.Device = null;
      this.m_serverSettings.Dock = System.Windows.Forms.DockStyle.Fill;
      this.m_serverSettings.Location = new System.Drawing.Point(0, 0);
      this.m_serverSettings.Name = "m_serverSettings";
      this.m_serverSettings.Size = new System.Drawing.Size(547, 351);
      this.m_serverSettings.TabIndex = 0;
      // 
      // m_addressPanel
      // 
      this.m_addressPanel.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
      this.m_addressPanel.Controls.Add(this.m_ipAddressValueLabel);
      this.m_addressPanel.Controls.Add(this.labelControl2);
      this.m_addressPanel.Dock = System.Windows.Forms.DockStyle.Top;
      this.m_addressPanel.Location = new System.Drawing.Point(0, 0);
      this.m_addressPanel.Name = "m_addressPanel";
      this.m_addressPanel.Size = new System.Drawing.Size(552, 37);
      this.m_addressPanel.TabIndex = 1;
      // 
      // m_ipAddressValueLabel
      // 
      this.m_ipAddressValueLabel.Location = new System.Drawing.Point(76, 12);
      this.m_ipAddressValueLabel.Name = "m_ipAddressValueLabel";
      this.m_ipAddressValueLabel.Size = new System.Drawing.Size(84, 13);
      this.m_ipAddressValueLabel.TabIndex = 1;
      this.m_ipAddressValueLabel.Text = "000.000.000.000";
      // 
      // labelControl2
      // 
      this.labelControl2.Location = new System.Drawing.Point(10, 12);
      this.labelControl2.Name = "labelControl2";
      this.labelControl2.Size = new System.Drawing.Size(56, 13);
      this.labelControl2.TabIndex = 0;
      this.labelControl2.Text = "IP Address:";
      // 
      // m_toolTipController
      // 
      this.m_toolTipController.AllowHtmlText = true;
      this.m_toolTipController.AutoPopDelay = 30000;
      // 
      // DeviceEditor_Settings
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.m_tabControl);
      this.Controls.Add(this.m_addressPanel);
      this.Name = "DeviceEditor_Settings";
      this.Size = new System.Drawing.Size(552, 419);
      ((System.ComponentModel.ISupportInitialize)(this.m_tabControl)).EndInit();
      this.m_tabControl.ResumeLayout(false);
      this.m_userTabPage.ResumeLayout(false);
      this.m_serverTabPage.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.m_addressPanel)).EndInit();
      this.m_addressPanel.ResumeLayout(false);
      this.m_addressPanel.PerformLayout();
      this.ResumeLayout(false);

    }

    #endregion

    private DevExpress.XtraTab.XtraTabControl m_tabControl;
    private DevExpress.XtraTab.XtraTabPage m_userTabPage;
    private DevExpress.XtraTab.XtraTabPage m_serverTabPage;
    private DeviceEditor_Settings_Server m_serverSettings;
    private DevExpress.XtraEditors.PanelControl m_addressPanel;
    private DevExpress.XtraEditors.LabelControl m_ipAddressValueLabel;
    private DevExpress.XtraEditors.LabelControl labelControl2;
    private DeviceEditor_Settings_Network m_networkSettings;
    private DevExpress.Utils.ToolTipController m_toolTipController;
    private System.Windows.Forms.Timer m_connectTimer;
  }
}
