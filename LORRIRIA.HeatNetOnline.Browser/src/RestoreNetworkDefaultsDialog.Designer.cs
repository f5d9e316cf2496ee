namespace LORRIRIA.HeatNetOnline.Browser
{
  partial class RestoreNetworkDefaultsDialog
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
      this.m_updateTimer = new System.Windows.Forms.Timer(this.components);
      this.m_statusLabel = new DevExpress.XtraEditors.LabelControl();
      this.m_progressBar = new System.Windows.Forms.ProgressBar();
      this.SuspendLayout();
      //
      // m_updateTimer
      //
      this.m_updateTimer.Tick += new System.EventHandler(this.OnUpdateTimer_Tick);
      //
      // m_statusLabel
      //
      this.m_statusLabel.Appearance.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.m_statusLabel.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
      this.m_statusLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
      this.m_statusLabel.Dock = System.Windows.Forms.DockStyle.Top;
      this.m_statusLabel.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.LeftCenter;
      this.m_statusLabel.Location = new System.Drawing.Point(10, 10);
      this.m_statusLabel.Name = "m_statusLabel";
      this.m_statusLabel.Size = new System.Drawing.Size(324, 19);
      this.m_statusLabel.TabIndex = 2;
      //
      // m_progressBar
      //
      this.m_progressBar.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.m_progressBar.Location = new System.Drawing.Point(10, 40);
      this.m_progressBar.Name = "m_progressBar";
      this.m_progressBar.Size = new System.Drawing.Size(324, 17);
      this.m_progressBar.TabIndex = 3;
      //
      // RestoreNetworkDefaultsDialog
      //
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(344, 67);
      this.ControlBox = false;
      this.Controls.Add(this.m_progressBar);
      this.Controls.Add(this.m_statusLabel);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "RestoreNetworkDefaultsDialog";
      this.Padding = new System.Windows.Forms.Padding(10);
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Restoring Default Settings ({0})";
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnForm_FormClosing);
      this.Shown += new System.EventHandler(this.OnForm_Shown);
      this.ResumeLayout(false);

    }

    #endregion

    private System.Windows.Forms.Timer m_updateTimer;
    private DevExpress.XtraEditors.LabelControl m_statusLabel;
    private System.Windows.Forms.ProgressBar m_progressBar;
  }
}
