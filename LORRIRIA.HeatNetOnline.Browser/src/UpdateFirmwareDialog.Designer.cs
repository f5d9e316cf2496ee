namespace LORRIRIA.HeatNetOnline.Browser {
	partial class UpdateFirmwareDialog {
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UpdateFirmwareDialog));
			this.m_openFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.m_statusStrip = new System.Windows.Forms.StatusStrip();
			this.m_statusImageLabel = new System.Windows.Forms.ToolStripStatusLabel();
			this.m_statusLabel = new System.Windows.Forms.ToolStripStatusLabel();
			this.m_progressBar = new System.Windows.Forms.ToolStripProgressBar();
			this.m_toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.m_uploadTimer = new System.Windows.Forms.Timer(this.components);
			this.m_firmwareFileLabel = new DevExpress.XtraEditors.LabelControl();
			this.m_descriptionLabel = new DevExpress.XtraEditors.LabelControl();
			this.m_filePathTextEdit = new DevExpress.XtraEditors.TextEdit();
			this.m_descriptionMemoEdit = new DevExpress.XtraEditors.MemoEdit();
			this.m_fileButton = new DevExpress.XtraEditors.SimpleButton();
			this.m_updateButton = new DevExpress.XtraEditors.SimpleButton();
			this.m_cancelButton = new DevExpress.XtraEditors.SimpleButton();
			this.m_statusStrip.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_filePathTextEdit.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_descriptionMemoEdit.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// m_statusStrip
			// 
			this.m_statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_statusImageLabel,
            this.m_statusLabel,
            this.m_progressBar});
			this.m_statusStrip.Location = new System.Drawing.Point(0, 146);
			this.m_statusStrip.Name = "m_statusStrip";
			this.m_statusStrip.Size = new System.Drawing.Size(390, 22);
			this.m_statusStrip.TabIndex = 7;
			this.m_statusStrip.Text = "statusStrip1";
			// 
			// m_statusImageLabel
			// 
			this.m_statusImageLabel.Name = "m_statusImageLabel";
			this.m_statusImageLabel.Size = new System.Drawing.Size(0, 17);
			this.m_statusImageLabel.Click += new System.EventHandler(this.OnStatusImageLabel_Click);
			// 
			// m_statusLabel
			// 
			this.m_statusLabel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.m_statusLabel.Name = "m_statusLabel";
			this.m_statusLabel.Size = new System.Drawing.Size(375, 17);
			this.m_statusLabel.Spring = true;
			this.m_statusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_progressBar
			// 
			this.m_progressBar.Name = "m_progressBar";
			this.m_progressBar.Size = new System.Drawing.Size(100, 16);
			this.m_progressBar.Visible = false;
			// 
			// m_uploadTimer
			// 
			this.m_uploadTimer.Tick += new System.EventHandler(this.OnUploadTimer_Tick);
			// 
			// m_firmwareFileLabel
			// 
			this.m_firmwareFileLabel.Location = new System.Drawing.Point(12, 13);
			this.m_firmwareFileLabel.Name = "m_firmwareFileLabel";
			this.m_firmwareFileLabel.Size = new System.Drawing.Size(67, 13);
			this.m_firmwareFileLabel.TabIndex = 0;
			this.m_firmwareFileLabel.Text = "Firmware File:";
			// 
			// m_descriptionLabel
			// 
			this.m_descriptionLabel.Location = new System.Drawing.Point(12, 38);
			this.m_descriptionLabel.Name = "m_descriptionLabel";
			this.m_descriptionLabel.Size = new System.Drawing.Size(57, 13);
			this.m_descriptionLabel.TabIndex = 3;
			this.m_descriptionLabel.Text = "Description:";
			// 
			// m_filePathTextEdit
			// 
			this.m_filePathTextEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.m_filePathTextEdit.Location = new System.Drawing.Point(86, 9);
			this.m_filePathTextEdit.Name = "m_filePathTextEdit";
			this.m_filePathTextEdit.Properties.Appearance.BackColor = System.Drawing.SystemColors.Control;
			this.m_filePathTextEdit.Properties.Appearance.Options.UseBackColor = true;
			this.m_filePathTextEdit.Properties.ReadOnly = true;
			this.m_filePathTextEdit.Size = new System.Drawing.Size(255, 20);
			this.m_filePathTextEdit.TabIndex = 1;
			this.m_filePathTextEdit.TabStop = false;
			// 
			// m_descriptionMemoEdit
			// 
			this.m_descriptionMemoEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.m_descriptionMemoEdit.Location = new System.Drawing.Point(86, 38);
			this.m_descriptionMemoEdit.Name = "m_descriptionMemoEdit";
			this.m_descriptionMemoEdit.Properties.Appearance.BackColor = System.Drawing.SystemColors.Control;
			this.m_descriptionMemoEdit.Properties.Appearance.Options.UseBackColor = true;
			this.m_descriptionMemoEdit.Properties.ReadOnly = true;
			this.m_descriptionMemoEdit.Size = new System.Drawing.Size(251, 61);
			this.m_descriptionMemoEdit.TabIndex = 4;
			this.m_descriptionMemoEdit.TabStop = false;
			// 
			// m_fileButton
			// 
			this.m_fileButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.m_fileButton.Image = global::LORRIRIA.HeatNetOnline.Browser.Properties.Resources.openfile;
			this.m_fileButton.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
			this.m_fileButton.Location = new System.Drawing.Point(347, 8);
			this.m_fileButton.Name = "m_fileButton";
			this.m_fileButton.Size = new System.Drawing.Size(35, 23);
			this.m_fileButton.TabIndex = 2;
			this.m_fileButton.Click += new System.EventHandler(this.OnFileButton_Click);
			// 
			// m_updateButton
			// 
			this.m_updateButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.m_updateButton.Location = new System.Drawing.Point(181, 108);
			this.m_updateButton.Name = "m_updateButton";
			this.m_updateButton.Size = new System.Drawing.Size(75, 23);
			this.m_updateButton.TabIndex = 5;
			this.m_updateButton.Text = "&Update";
			this.m_updateButton.Click += new System.EventHandler(this.OnUpdateButton_Click);
			// 
			// m_cancelButton
			// 
			this.m_cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.m_cancelButton.Location = new System.Drawing.Point(262, 108);
			this.m_cancelButton.Name = "m_cancelButton";
			this.m_cancelButton.Size = new System.Drawing.Size(75, 23);
			this.m_cancelButton.TabIndex = 6;
			this.m_cancelButton.Text = "&Cancel";
			this.m_cancelButton.Click += new System.EventHandler(this.OnCancelButton_Click);
			// 
			// UpdateFirmwareDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(390, 168);
			this.Controls.Add(this.m_cancelButton);
			this.Controls.Add(this.m_updateButton);
			this.Controls.Add(this.m_fileButton);
			this.Controls.Add(this.m_descriptionMemoEdit);
			this.Controls.Add(this.m_filePathTextEdit);
			this.Controls.Add(this.m_descriptionLabel);
			this.Controls.Add(this.m_firmwareFileLabel);
			this.Controls.Add(this.m_statusStrip);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MaximumSize = new System.Drawing.Size(600, 300);
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(396, 200);
			this.Name = "UpdateFirmwareDialog";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Update Firmware";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnForm_FormClosing);
			this.Shown += new System.EventHandler(this.OnForm_Shown);
			this.ResizeEnd += new System.EventHandler(this.OnForm_ResizeEnd);
			this.m_statusStrip.ResumeLayout(false);
			this.m_statusStrip.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_filePathTextEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_descriptionMemoEdit.Properties)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.OpenFileDialog m_openFileDialog;
		private System.Windows.Forms.StatusStrip m_statusStrip;
		private System.Windows.Forms.ToolStripStatusLabel m_statusLabel;
		private System.Windows.Forms.ToolStripProgressBar m_progressBar;
		private System.Windows.Forms.ToolStripStatusLabel m_statusImageLabel;
		private System.Windows.Forms.ToolTip m_toolTip;
		private System.Windows.Forms.Timer m_uploadTimer;
		private DevExpress.XtraEditors.LabelControl m_firmwareFileLabel;
		private DevExpress.XtraEditors.LabelControl m_descriptionLabel;
		private DevExpress.XtraEditors.TextEdit m_filePathTextEdit;
		private DevExpress.XtraEditors.MemoEdit m_descriptionMemoEdit;
		private DevExpress.XtraEditors.SimpleButton m_fileButton;
		private DevExpress.XtraEditors.SimpleButton m_updateButton;
		private DevExpress.XtraEditors.SimpleButton m_cancelButton;
	}
}
