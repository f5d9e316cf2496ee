/*
 * Fetches GetModbusData.xml from the device's web server and shows the raw XML read-only. A read
 * runs when the form is first shown and again on each Refresh click; every read replaces the text,
 * so a failed one clears it and puts the error in the status bar.
 */
using System;
using System.Windows.Forms;

using DevExpress.XtraEditors;

namespace LORRIRIA.HeatNetOnline.Browser
{
	/// <summary>
	/// Shows the device's Modbus data page.
	/// </summary>
	public class ModbusDataDialog : XtraForm
	{
		private System.ComponentModel.IContainer components = null;
		private MemoEdit m_dataMemoEdit;
		private SimpleButton m_refreshButton;
		private SimpleButton m_closeButton;
		private StatusStrip m_statusStrip;
		private ToolStripStatusLabel m_statusLabel;

		private Device m_device;

		public ModbusDataDialog(Device device)
		{
			// A device is required because every read goes to its IPAddress.
			if (device == null) throw new ArgumentNullException();

			InitializeComponent();
			m_device = device;
			Text = String.Format("{0} - {1}", Text, m_device.IPAddress);
		}

		private void ReadData()
		{
			using (new AutoWaitCursor(this))
			{
				string xml;
				string error;

				m_statusLabel.Image = null;
				m_statusLabel.Text = "Reading Data...";
				// The strip is repainted now because the read below blocks the UI thread, and the
				// message would otherwise not appear until it returns.
				m_statusStrip.Refresh();

				if (DeviceWebServerHelper.ReadXml(m_device.IPAddress, "GetModbusData.xml", string.Empty, DeviceWebServer.UserCredential, out xml, out error))
				{
					m_dataMemoEdit.Text = xml;
					m_statusLabel.Text = string.Empty;
				}
				else
				{
					m_dataMemoEdit.Text = string.Empty;
					m_statusLabel.Image = Properties.Resources.error;
					m_statusLabel.Text = error;
				}
			}
		}

		private void OnForm_Shown(object sender, EventArgs e)
		{
			ReadData();
		}

		private void OnRefreshButton_Click(object sender, EventArgs e)
		{
			ReadData();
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
			this.m_dataMemoEdit = new DevExpress.XtraEditors.MemoEdit();
			this.m_refreshButton = new DevExpress.XtraEditors.SimpleButton();
			this.m_closeButton = new DevExpress.XtraEditors.SimpleButton();
			this.m_statusStrip = new System.Windows.Forms.StatusStrip();
			this.m_statusLabel = new System.Windows.Forms.ToolStripStatusLabel();
			((System.ComponentModel.ISupportInitialize)(this.m_dataMemoEdit.Properties)).BeginInit();
			this.m_statusStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_dataMemoEdit
			// 
			this.m_dataMemoEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.m_dataMemoEdit.Font = new System.Drawing.Font("Courier New", 8.25F);
			this.m_dataMemoEdit.Location = new System.Drawing.Point(12, 12);
			this.m_dataMemoEdit.Name = "m_dataMemoEdit";
			this.m_dataMemoEdit.Properties.ReadOnly = true;
			this.m_dataMemoEdit.Size = new System.Drawing.Size(460, 300);
			this.m_dataMemoEdit.TabIndex = 0;
			// 
			// m_refreshButton
			// 
			this.m_refreshButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.m_refreshButton.Image = Properties.Resources.refresh;
			this.m_refreshButton.Location = new System.Drawing.Point(12, 321);
			this.m_refreshButton.Name = "m_refreshButton";
			this.m_refreshButton.Size = new System.Drawing.Size(75, 23);
			this.m_refreshButton.TabIndex = 1;
			this.m_refreshButton.Text = "&Refresh";
			this.m_refreshButton.Click += new System.EventHandler(this.OnRefreshButton_Click);
			// 
			// m_closeButton
			// 
			this.m_closeButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.m_closeButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_closeButton.Location = new System.Drawing.Point(397, 321);
			this.m_closeButton.Name = "m_closeButton";
			this.m_closeButton.Size = new System.Drawing.Size(75, 23);
			this.m_closeButton.TabIndex = 2;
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
			this.m_statusStrip.TabIndex = 3;
			// 
			// m_statusLabel
			// 
			this.m_statusLabel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.m_statusLabel.Name = "m_statusLabel";
			this.m_statusLabel.Spring = true;
			this.m_statusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// ModbusDataDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.m_closeButton;
			this.ClientSize = new System.Drawing.Size(484, 374);
			this.Controls.Add(this.m_statusStrip);
			this.Controls.Add(this.m_closeButton);
			this.Controls.Add(this.m_refreshButton);
			this.Controls.Add(this.m_dataMemoEdit);
			this.MinimizeBox = false;
			this.Name = "ModbusDataDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Modbus Data";
			this.Shown += new System.EventHandler(this.OnForm_Shown);
			((System.ComponentModel.ISupportInitialize)(this.m_dataMemoEdit.Properties)).EndInit();
			this.m_statusStrip.ResumeLayout(false);
			this.m_statusStrip.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
