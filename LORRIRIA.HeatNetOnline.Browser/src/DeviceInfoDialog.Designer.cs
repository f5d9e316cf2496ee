namespace LORRIRIA.HeatNetOnline.Browser
{
    partial class DeviceInfoDialog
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DeviceInfoDialog));
            this.m_okButton = new DevExpress.XtraEditors.SimpleButton();
            this.m_idLabel = new DevExpress.XtraEditors.LabelControl();
            this.m_nameLabel = new DevExpress.XtraEditors.LabelControl();
            this.m_versionLabel = new DevExpress.XtraEditors.LabelControl();
            this.m_versionValueLabel = new DevExpress.XtraEditors.LabelControl();
            this.m_nameValueLabel = new DevExpress.XtraEditors.LabelControl();
            this.m_idValueLabel = new DevExpress.XtraEditors.LabelControl();
            this.m_timer = new System.Windows.Forms.Timer(this.components);
            this.m_portLabelValue = new DevExpress.XtraEditors.LabelControl();
            this.m_portLabel = new DevExpress.XtraEditors.LabelControl();
            this.m_statusStrip = new System.Windows.Forms.StatusStrip();
            this.m_statusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.m_progressBar = new System.Windows.Forms.ToolStripProgressBar();
            this.m_statusDividerLabel = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.m_buttonPanel = new System.Windows.Forms.Panel();
            this.m_buildLabel = new DevExpress.XtraEditors.LabelControl();
            this.m_buildValueLabel = new DevExpress.XtraEditors.LabelControl();
            this.m_statusStrip.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.m_buttonPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_okButton
            // 
            this.m_okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_okButton.Location = new System.Drawing.Point(117, 6);
            this.m_okButton.Name = "m_okButton";
            this.m_okButton.Size = new System.Drawing.Size(75, 23);
            this.m_okButton.TabIndex = 6;
            this.m_okButton.Text = "&OK";
            // 
            // m_idLabel
            // 
            this.m_idLabel.Location = new System.Drawing.Point(3, 3);
            this.m_idLabel.Name = "m_idLabel";
            this.m_idLabel.Size = new System.Drawing.Size(55, 13);
            this.m_idLabel.TabIndex = 0;
            this.m_idLabel.Text = "Product ID:";
            // 
            // m_nameLabel
            // 
            this.m_nameLabel.Location = new System.Drawing.Point(3, 22);
            this.m_nameLabel.Name = "m_nameLabel";
            this.m_nameLabel.Size = new System.Drawing.Size(71, 13);
            this.m_nameLabel.TabIndex = 2;
            this.m_nameLabel.Text = "Product Name:";
            // 
            // m_versionLabel
            // 
            this.m_versionLabel.Location = new System.Drawing.Point(3, 41);
            this.m_versionLabel.Name = "m_versionLabel";
            this.m_versionLabel.Size = new System.Drawing.Size(39, 13);
            this.m_versionLabel.TabIndex = 4;
            this.m_versionLabel.Text = "Version:";
            // 
            // m_versionValueLabel
            // 
            this.m_versionValueLabel.Location = new System.Drawing.Point(80, 41);
            this.m_versionValueLabel.Name = "m_versionValueLabel";
            this.m_versionValueLabel.Size = new System.Drawing.Size(12, 13);
            this.m_versionValueLabel.TabIndex = 5;
            this.m_versionValueLabel.Text = "---";
            // 
            // m_nameValueLabel
            // 
            this.m_nameValueLabel.Location = new System.Drawing.Point(80, 22);
            this.m_nameValueLabel.Name = "m_nameValueLabel";
            this.m_nameValueLabel.Size = new System.Drawing.Size(12, 13);
            this.m_nameValueLabel.TabIndex = 3;
            this.m_nameValueLabel.Text = "---";
            // 
            // m_idValueLabel
            // 
            this.m_idValueLabel.Location = new System.Drawing.Point(80, 3);
            this.m_idValueLabel.Name = "m_idValueLabel";
            this.m_idValueLabel.Size = new System.Drawing.Size(12, 13);
            this.m_idValueLabel.TabIndex = 1;
            this.m_idValueLabel.Text = "---";
            // 
            // m_timer
            // 
            this.m_timer.Tick += new System.EventHandler(this.OnTimer_Tick);
            // 
            // m_portLabelValue
            // 
            this.m_portLabelValue.Location = new System.Drawing.Point(80, 79);
            this.m_portLabelValue.Name = "m_portLabelValue";
            this.m_portLabelValue.Size = new System.Drawing.Size(12, 13);
            this.m_portLabelValue.TabIndex = 8;
            this.m_portLabelValue.Text = "---";
            // 
            // m_portLabel
            // 
            this.m_portLabel.Location = new System.Drawing.Point(3, 79);
            this.m_portLabel.Name = "m_portLabel";
            this.m_portLabel.Size = new System.Drawing.Size(52, 13);
            this.m_portLabel.TabIndex = 7;
            this.m_portLabel.Text = "HTTP Port:";
            // 
            // m_statusStrip
            // 
            this.m_statusStrip.BackColor = System.Drawing.Color.Transparent;
            this.m_statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_statusLabel,
            this.m_progressBar});
            this.m_statusStrip.Location = new System.Drawing.Point(5, 136);
            this.m_statusStrip.Name = "m_statusStrip";
            this.m_statusStrip.Size = new System.Drawing.Size(309, 22);
            this.m_statusStrip.SizingGrip = false;
            this.m_statusStrip.TabIndex = 9;
            this.m_statusStrip.Text = "statusStrip1";
            // 
            // m_statusLabel
            // 
            this.m_statusLabel.Name = "m_statusLabel";
            this.m_statusLabel.Size = new System.Drawing.Size(192, 17);
            this.m_statusLabel.Spring = true;
            this.m_statusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_progressBar
            // 
            this.m_progressBar.Name = "m_progressBar";
            this.m_progressBar.Size = new System.Drawing.Size(100, 16);
            // 
            // m_statusDividerLabel
            // 
            this.m_statusDividerLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.m_statusDividerLabel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.m_statusDividerLabel.Location = new System.Drawing.Point(5, 134);
            this.m_statusDividerLabel.Name = "m_statusDividerLabel";
            this.m_statusDividerLabel.Size = new System.Drawing.Size(309, 2);
            this.m_statusDividerLabel.TabIndex = 10;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.m_buildValueLabel, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.m_buildLabel, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.m_idLabel, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.m_idValueLabel, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.m_nameLabel, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.m_portLabelValue, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.m_nameValueLabel, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.m_portLabel, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.m_versionLabel, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.m_versionValueLabel, 1, 2);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(5, 5);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 5;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(309, 94);
            this.tableLayoutPanel1.TabIndex = 11;
            // 
            // m_buttonPanel
            // 
            this.m_buttonPanel.Controls.Add(this.m_okButton);
            this.m_buttonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.m_buttonPanel.Location = new System.Drawing.Point(5, 99);
            this.m_buttonPanel.Name = "m_buttonPanel";
            this.m_buttonPanel.Size = new System.Drawing.Size(309, 35);
            this.m_buttonPanel.TabIndex = 12;
            // 
            // m_buildLabel
            // 
            this.m_buildLabel.Location = new System.Drawing.Point(3, 60);
            this.m_buildLabel.Name = "m_buildLabel";
            this.m_buildLabel.Size = new System.Drawing.Size(26, 13);
            this.m_buildLabel.TabIndex = 9;
            this.m_buildLabel.Text = "Build:";
            this.m_buildLabel.Visible = false;
            // 
            // m_buildValueLabel
            // 
            this.m_buildValueLabel.Location = new System.Drawing.Point(80, 60);
            this.m_buildValueLabel.Name = "m_buildValueLabel";
            this.m_buildValueLabel.Size = new System.Drawing.Size(12, 13);
            this.m_buildValueLabel.TabIndex = 10;
            this.m_buildValueLabel.Text = "---";
            this.m_buildValueLabel.Visible = false;
            // 
            // DeviceInfoDialog
            // 
            this.AcceptButton = this.m_okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(319, 163);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.m_buttonPanel);
            this.Controls.Add(this.m_statusDividerLabel);
            this.Controls.Add(this.m_statusStrip);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DeviceInfoDialog";
            this.Padding = new System.Windows.Forms.Padding(5);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Device Information";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnForm_Closing);
            this.Shown += new System.EventHandler(this.OnForm_Shown);
            this.m_statusStrip.ResumeLayout(false);
            this.m_statusStrip.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.m_buttonPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private DevExpress.XtraEditors.SimpleButton m_okButton;
        private DevExpress.XtraEditors.LabelControl m_idLabel;
        private DevExpress.XtraEditors.LabelControl m_nameLabel;
        private DevExpress.XtraEditors.LabelControl m_versionLabel;
        private DevExpress.XtraEditors.LabelControl m_versionValueLabel;
        private DevExpress.XtraEditors.LabelControl m_nameValueLabel;
        private DevExpress.XtraEditors.LabelControl m_idValueLabel;
        private System.Windows.Forms.Timer m_timer;
        private DevExpress.XtraEditors.LabelControl m_portLabelValue;
        private DevExpress.XtraEditors.LabelControl m_portLabel;
        private System.Windows.Forms.StatusStrip m_statusStrip;
        private System.Windows.Forms.ToolStripStatusLabel m_statusLabel;
        private System.Windows.Forms.Label m_statusDividerLabel;
        private System.Windows.Forms.ToolStripProgressBar m_progressBar;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Panel m_buttonPanel;
        private DevExpress.XtraEditors.LabelControl m_buildValueLabel;
        private DevExpress.XtraEditors.LabelControl m_buildLabel;
    }
}
