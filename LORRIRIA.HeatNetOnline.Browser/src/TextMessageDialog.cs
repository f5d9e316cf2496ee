/*
 * Shows a text in a read-only memo so that it can be selected and copied; the caller sets
 * TextMessage before showing the dialog. The OK button is both the accept and the cancel button,
 * so Escape also closes the dialog with OK.
 */
using System;
using System.Windows.Forms;

namespace LORRIRIA.HeatNetOnline.Browser
{
	/// <summary>
	/// Shows a text read-only, so that it can be copied.
	/// </summary>
	internal class TextMessageDialog : DevExpress.XtraEditors.XtraForm
	{
		private System.ComponentModel.IContainer components = null;
		private DevExpress.XtraEditors.MemoEdit m_textMemoEdit;
		private DevExpress.XtraEditors.SimpleButton m_okButton;

		public TextMessageDialog()
		{
			InitializeComponent();
		}

		public string TextMessage
		{
			get { return m_textMemoEdit.Text; }
			set { m_textMemoEdit.Text = value; }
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
			this.m_textMemoEdit = new DevExpress.XtraEditors.MemoEdit();
			this.m_okButton = new DevExpress.XtraEditors.SimpleButton();
			((System.ComponentModel.ISupportInitialize)(this.m_textMemoEdit.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// m_textMemoEdit
			// 
			this.m_textMemoEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.m_textMemoEdit.Location = new System.Drawing.Point(12, 12);
			this.m_textMemoEdit.Name = "m_textMemoEdit";
			this.m_textMemoEdit.Properties.ReadOnly = true;
			this.m_textMemoEdit.Size = new System.Drawing.Size(410, 200);
			this.m_textMemoEdit.TabIndex = 0;
			// 
			// m_okButton
			// 
			this.m_okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.m_okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.m_okButton.Location = new System.Drawing.Point(347, 221);
			this.m_okButton.Name = "m_okButton";
			this.m_okButton.Size = new System.Drawing.Size(75, 23);
			this.m_okButton.TabIndex = 1;
			this.m_okButton.Text = "&OK";
			// 
			// TextMessageDialog
			// 
			this.AcceptButton = this.m_okButton;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.m_okButton;
			this.ClientSize = new System.Drawing.Size(434, 256);
			this.Controls.Add(this.m_okButton);
			this.Controls.Add(this.m_textMemoEdit);
			this.MinimizeBox = false;
			this.Name = "TextMessageDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Message";
			((System.ComponentModel.ISupportInitialize)(this.m_textMemoEdit.Properties)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
