namespace LORRIRIA.HeatNetOnline.Browser
{
  partial class PingDialog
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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PingDialog));
      this.m_cancelButton = new DevExpress.XtraEditors.SimpleButton();
      this.m_okButton = new DevExpress.XtraEditors.SimpleButton();
      this.m_ipLabel = new DevExpress.XtraEditors.LabelControl();
      this.m_imageList = new System.Windows.Forms.ImageList(this.components);
      this.m_ipAddressEditor = new LORRIRIA.HeatNetOnline.IPv4AddressEdit();
      this.m_updateTimer = new System.Windows.Forms.Timer(this.components);
      this.SuspendLayout();
      // 
      // m_cancelButton
      // 
      this.m_cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.m_cancelButton.Location = new System.Drawing.Point(147, 57);
      this.m_cancelButton.Name = "m_cancelButton";
      this.m_cancelButton.Size = new System.Drawing.Size(75, 23);
      this.m_cancelButton.TabIndex = 22;
      this.m_cancelButton.Text = "&Cancel";
      this.m_cancelButton.Click += new System.EventHandler(this.OnCancelButton_Click);
      // 
      // m_okButton
      // 
      this.m_okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.m_okButton.Location = new System.Drawing.Point(66, 57);
      this.m_okButton.Name = "m_okButton";
      this.m_okButton.Size = new System.Drawing.Size(75, 23);
      this.m_okButton.TabIndex = 21;
      this.m_okButton.Text = "&OK";
      this.m_okButton.Click += new System.EventHandler(this.OnOkButton_Click);
      // 
      // m_ipLabel
      // 
      this.m_ipLabel.Location = new System.Drawing.Point(18, 10);
      this.m_ipLabel.Name = "m_ipLabel";
      this.m_ipLabel.Size = new System.Drawing.Size(56, 13);
      this.m_ipLabel.TabIndex = 12;
      this.m_ipLabel.Text = "IP Address:";
      // 
      // m_imageList
      // 
      this.m_imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_imageList.ImageStream")));
      this.m_imageList.TransparentColor = System.Drawing.Color.Transparent;
      this.m_imageList.Images.SetKeyName(0, "error");
      // 
      // m_ipAddressEditor
      // 
      this.m_ipAddressEditor.EditValue = resources.GetObject("m_ipAddressEditor.EditValue");
      this.m_ipAddressEditor.Location = new System.Drawing.Point(93, 6);
      this.m_ipAddressEditor.MaximumSize = new System.Drawing.Size(127, 20);
      this.m_ipAddressEditor.MinimumSize = new System.Drawing.Size(127, 20);
      this.m_ipAddressEditor.Name = "m_ipAddressEditor";
      this.m_ipAddressEditor.Size = new System.Drawing.Size(127, 20);
      this.m_ipAddressEditor.TabIndex = 13;
      this.m_ipAddressEditor.Text = "iPv4AddressEditor1";
      this.m_ipAddressEditor.Value = ((System.Net.IPAddress)(resources.GetObject("m_ipAddressEditor.Value")));
      // 
      // PingDialog
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(240, 94);
      this.Controls.Add(this.m_cancelButton);
      this.Controls.Add(this.m_okButton);
      this.Controls.Add(this.m_ipLabel);
      this.Controls.Add(this.m_ipAddressEditor);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "PingDialog";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Ping";
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion

    private DevExpress.XtraEditors.SimpleButton m_cancelButton;
    private DevExpress.XtraEditors.SimpleButton m_okButton;
    private DevExpress.XtraEditors.LabelControl m_ipLabel;
    private System.Windows.Forms.ImageList m_imageList;
    private IPv4AddressEdit m_ipAddressEditor;
    private System.Windows.Forms.Timer m_updateTimer;
  }
}
