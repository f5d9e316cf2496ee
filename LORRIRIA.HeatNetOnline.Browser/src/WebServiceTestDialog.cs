/*
 * Sends a request to a web service URL and shows the HTTP status and the reply text, passed
 * through DeviceWebServerHelper.FormatXml. The URL box starts with WebService.SendHeatNetUrl and
 * can be edited. The Test button, or Enter, runs TestService on the UI thread, so the dialog is
 * blocked until the reply arrives or the timeout ends.
 */
using System;
using System.IO;
using System.Net;
using System.Windows.Forms;

using DevExpress.XtraEditors;

namespace LORRIRIA.HeatNetOnline.Browser
{
	/// <summary>
	/// Tests the HeatNet Online web service: requests a URL and shows the status and the reply.
	/// </summary>
	public class WebServiceTestDialog : XtraForm
	{
		private System.ComponentModel.IContainer components = null;
		private LabelControl m_urlLabel;
		private TextEdit m_urlTextEdit;
		private MemoEdit m_dataMemoEdit;
		private SimpleButton m_testButton;
		private SimpleButton m_closeButton;
		private StatusStrip m_statusStrip;
		private ToolStripStatusLabel m_statusLabel;

		public WebServiceTestDialog()
		{
			InitializeComponent();
			m_urlTextEdit.Text = WebService.SendHeatNetUrl;
		}

		private void TestService()
		{
			using (new AutoWaitCursor(this))
			{
				m_dataMemoEdit.Text = string.Empty;
				m_statusLabel.Image = null;
				m_statusLabel.Text = "Testing...";
				// Repaints the strip at once, because the blocking request below keeps the message
				// loop from showing "Testing..." until it ends.
				m_statusStrip.Refresh();

				try
				{
					HttpWebRequest request = (HttpWebRequest)WebRequest.Create(m_urlTextEdit.Text.Trim());
					// Ten seconds, in milliseconds; a slower server ends in a WebException whose
					// message goes to the status bar.
					request.Timeout = 10000;
					request.KeepAlive = false;

					using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
					using (StreamReader reader = new StreamReader(response.GetResponseStream()))
					{
						m_statusLabel.Text = string.Format("Status: {0} ({1})", (int)response.StatusCode, response.StatusDescription);
						m_dataMemoEdit.Text = DeviceWebServerHelper.FormatXml(reader.ReadToEnd());
					}
				}
				catch (Exception ex)
				{
					// Error statuses such as 404 also land here, because GetResponse throws for
					// them, so the status line and body appear only for successful replies.
					m_statusLabel.Image = Properties.Resources.error;
					m_statusLabel.Text = ex.Message;
				}
			}
		}

		private void OnTestButton_Click(object sender, EventArgs e)
		{
			TestService();
		}

		private void OnCloseButton_Click(object sender, EventArgs e)
		{
			Close();
		}

		#region Windows Form Designer generated code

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
			this.m_urlLabel = new DevExpress.XtraEditors.LabelControl();
			this.m_urlTextEdit = new DevExpress.XtraEditors.TextEdit();
			this.m_dataMemoEdit = new DevExpress.XtraEditors.MemoEdit();
			this.m_testButton = new DevExpress.XtraEditors.SimpleButton();
			this.m_closeButton = new DevExpress.XtraEditors.SimpleButton();
			this.m_statusStrip = new System.Windows.Forms.StatusStrip();
			this.m_statusLabel = new System.Windows.Forms.ToolStripStatusLabel();
			((System.ComponentModel.ISupportInitialize)(this.m_urlTextEdit.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_dataMemoEdit.Properties)).BeginInit();
			this.m_statusStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_urlLabel
			// 
			this.m_urlLabel.Location = new System.Drawing.Point(12, 16);
			this.m_urlLabel.Name = "m_urlLabel";
			this.m_urlLabel.Size = new System.Drawing.Size(23, 13);
			this.m_urlLabel.TabIndex = 0;
			this.m_urlLabel.Text = "URL:";
			// 
			// m_urlTextEdit
			// 
			this.m_urlTextEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.m_urlTextEdit.Location = new System.Drawing.Point(48, 12);
			this.m_urlTextEdit.Name = "m_urlTextEdit";
			this.m_urlTextEdit.Size = new System.Drawing.Size(424, 20);
			this.m_urlTextEdit.TabIndex = 1;
			// 
			// m_dataMemoEdit
			// 
			this.m_dataMemoEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.m_dataMemoEdit.Font = new System.Drawing.Font("Courier New", 8.25F);
			this.m_dataMemoEdit.Location = new System.Drawing.Point(12, 40);
			this.m_dataMemoEdit.Name = "m_dataMemoEdit";
			this.m_dataMemoEdit.Properties.ReadOnly = true;
			this.m_dataMemoEdit.Size = new System.Drawing.Size(460, 272);
			this.m_dataMemoEdit.TabIndex = 2;
			// 
			// m_testButton
			// 
			this.m_testButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.m_testButton.Image = Properties.Resources.web_xml;
			this.m_testButton.Location = new System.Drawing.Point(12, 321);
			this.m_testButton.Name = "m_testButton";
			this.m_testButton.Size = new System.Drawing.Size(75, 23);
			this.m_testButton.TabIndex = 3;
			this.m_testButton.Text = "&Test";
			this.m_testButton.Click += new System.EventHandler(this.OnTestButton_Click);
			// 
			// m_closeButton
			// 
			this.m_closeButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.m_closeButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_closeButton.Location = new System.Drawing.Point(397, 321);
			this.m_closeButton.Name = "m_closeButton";
			this.m_closeButton.Size = new System.Drawing.Size(75, 23);
			this.m_closeButton.TabIndex = 4;
			this.m_closeButton.Text = "&Close";
			this.m_closeButton.Click += new System.EventHandler(this.OnCloseButton_Click);
			// 
			// m_statusStrip
			// 
			this.m_statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_statusLabel});
			this.m_statusStrip.Location = new System.Drawing.Point(0, 352);
			this.m_statusStrip.Name = "m_statusStrip";
			this.m_statusStrip.Size = new System.Drawing.Size(484, 22);
			this.m_statusStrip.TabIndex = 5;
			// 
			// m_statusLabel
			// 
			this.m_statusLabel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.m_statusLabel.Name = "m_statusLabel";
			this.m_statusLabel.Spring = true;
			this.m_statusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// WebServiceTestDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.m_closeButton;
			this.ClientSize = new System.Drawing.Size(484, 374);
			this.Controls.Add(this.m_statusStrip);
			this.Controls.Add(this.m_closeButton);
			this.Controls.Add(this.m_testButton);
			this.Controls.Add(this.m_dataMemoEdit);
			this.Controls.Add(this.m_urlTextEdit);
			this.Controls.Add(this.m_urlLabel);
			this.MinimizeBox = false;
			this.AcceptButton = this.m_testButton;
			this.Name = "WebServiceTestDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Server Test";
			((System.ComponentModel.ISupportInitialize)(this.m_urlTextEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_dataMemoEdit.Properties)).EndInit();
			this.m_statusStrip.ResumeLayout(false);
			this.m_statusStrip.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
