/*
 * Warns that the device must keep power and network during a firmware update and asks to go on.
 * The caller reads the dialog result: OK or Enter gives OK, while Cancel, Escape or closing the
 * window gives Cancel.
 */
using System;
using System.Windows.Forms;

namespace LORRIRIA.HeatNetOnline.Browser
{
	/// <summary>
	/// Warns before a firmware update; OK proceeds and Cancel stops.
	/// </summary>
	internal class UpdateFirmwareWarningDialog : DevExpress.XtraEditors.XtraForm
	{
		private System.ComponentModel.IContainer components = null;
		private DevExpress.XtraEditors.LabelControl m_warningLabel;
		private DevExpress.XtraEditors.SimpleButton m_okButton;
		private DevExpress.XtraEditors.SimpleButton m_cancelButton;

		public UpdateFirmwareWarningDialog()
		{
			InitializeComponent();
		}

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
			this.m_warningLabel = new DevExpress.XtraEditors.LabelControl();
			this.m_okButton = new DevExpress.XtraEditors.SimpleButton();
			this.m_cancelButton = new DevExpress.XtraEditors.SimpleButton();
			this.SuspendLayout();
			// 
			// m_warningLabel
			// 
			this.m_warningLabel.Appearance.Image = Properties.Resources.info;
			this.m_warningLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
			this.m_warningLabel.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.LeftCenter;
			this.m_warningLabel.Location = new System.Drawing.Point(12, 12);
			this.m_warningLabel.Name = "m_warningLabel";
			this.m_warningLabel.Size = new System.Drawing.Size(360, 60);
			this.m_warningLabel.TabIndex = 0;
			this.m_warningLabel.Text = "The device must stay powered and connected to the network during the update. " +
	"Removing power or the network cable before the update is complete can leave the device unusable.";
			// 
			// m_okButton
			// 
			this.m_okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.m_okButton.Location = new System.Drawing.Point(216, 86);
			this.m_okButton.Name = "m_okButton";
			this.m_okButton.Size = new System.Drawing.Size(75, 23);
			this.m_okButton.TabIndex = 1;
			this.m_okButton.Text = "&OK";
			// 
			// m_cancelButton
			// 
			this.m_cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_cancelButton.Location = new System.Drawing.Point(297, 86);
			this.m_cancelButton.Name = "m_cancelButton";
			this.m_cancelButton.Size = new System.Drawing.Size(75, 23);
			this.m_cancelButton.TabIndex = 2;
			this.m_cancelButton.Text = "&Cancel";
			// 
			// UpdateFirmwareWarningDialog
			// 
			this.AcceptButton = this.m_okButton;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.m_cancelButton;
			this.ClientSize = new System.Drawing.Size(384, 121);
			this.Controls.Add(this.m_cancelButton);
			this.Controls.Add(this.m_okButton);
			this.Controls.Add(this.m_warningLabel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "UpdateFirmwareWarningDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Update Firmware";
			this.ResumeLayout(false);
		}
	}
}
