/*
 * Polls the device's status port over UDP on a background thread and appends returned console text
 * to a read-only memo. Shown starts the thread with a fresh cancellation token, FormClosing
 * cancels it, and Clear empties the memo while polling continues.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;

using DevExpress.XtraEditors;

namespace LORRIRIA.HeatNetOnline.Browser
{
	/// <summary>
	/// Shows the device's console, read about once a second through its status port.
	/// </summary>
	public class StatusMonitorDialog : XtraForm
	{
		private const int PollIntervalMS = 1000;
		private const int ReceiveTimeoutMS = 1000;

		private System.ComponentModel.IContainer components = null;
		private MemoEdit m_consoleMemoEdit;
		private SimpleButton m_clearButton;
		private SimpleButton m_closeButton;
		private StatusStrip m_statusStrip;
		private ToolStripStatusLabel m_statusLabel;

		private Device m_device;
		private Thread m_readThread;
		private CancellationTokenSource m_readThreadCancel = new CancellationTokenSource();

		public StatusMonitorDialog(Device device)
		{
			if (device == null) throw new ArgumentNullException();

			InitializeComponent();
			m_device = device;
			Text = String.Format("{0} - {1}", Text, m_device.IPAddress);
		}

		private void AppendText(string text)
		{
			m_statusLabel.Image = null;
			m_statusLabel.Text = string.Empty;
			// Bare and CRLF line ends both become Environment.NewLine, so "a\r\nb\n" shows as two
			// line breaks.
			m_consoleMemoEdit.AppendText(text.Replace("\r\n", "\n").Replace("\n", Environment.NewLine));
		}

		private void SetError(string error)
		{
			m_statusLabel.Image = Properties.Resources.error;
			m_statusLabel.Text = error;
		}

		private void ReadThread(IPAddress address, CancellationToken token)
		{
			Action<string> appendText = AppendText;
			Action<string> setError = SetError;
			byte[] request = new StatusPort.ReadStdioRequest().GetBytes();

			using (UdpClient udp = new UdpClient())
			{
				while (!token.IsCancellationRequested)
				{
					DateTime start = DateTime.Now;

					try
					{
						IPEndPoint endPoint = new IPEndPoint(address, StatusPort.Port);
						udp.Send(request, request.Length, endPoint);

						byte[] datagram;
						StatusPort.ReadStdioResponse response;
						// Each pass reports one outcome: no datagram within a second, a datagram
						// that fails to parse or carries another message ID, or new text; an empty
						// reply changes nothing on screen.
						if (!udp.TryReceive(ReceiveTimeoutMS, out datagram, ref endPoint))
							ControlHelper.TryInvoke(this, setError, "No response from device.");
						else if (!StatusPort.ReadStdioResponse.TryParse(new MemoryStream(datagram), out response) ||
							response.Header.MessageID != (ushort)StatusPort.MessageID.ReadStdio)
							ControlHelper.TryInvoke(this, setError, "Invalid response from device.");
						else if (response.Length > 0)
							ControlHelper.TryInvoke(this, appendText, response.Data);
					}
					catch (Exception ex)
					{
						// Errors are shown and the loop keeps going; the error stays until text
						// arrives again.
						ControlHelper.TryInvoke(this, setError, ex.Message);
					}

					// The wait subtracts the pass's own time, so a 300 ms pass waits 700 ms;
					// waiting on the token's handle ends at once on cancel.
					int wait = PollIntervalMS - (int)(DateTime.Now - start).TotalMilliseconds;
					if (wait > 0) token.WaitHandle.WaitOne(wait);
				}
			}
		}

		private void OnForm_Shown(object sender, EventArgs e)
		{
			// Address and token are taken here on the UI thread so the worker reads no form
			// fields.
			IPAddress address = m_device.IPAddress;
			m_readThreadCancel = new CancellationTokenSource();
			CancellationToken token = m_readThreadCancel.Token;
			m_readThread = new Thread(() => ReadThread(address, token));
			m_readThread.IsBackground = true;
			m_readThread.Start();
		}

		private void OnForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Only signals; the background thread stops at its next check and the close does not
			// wait for it.
			m_readThreadCancel.Cancel();
		}

		private void OnClearButton_Click(object sender, EventArgs e)
		{
			m_consoleMemoEdit.Text = string.Empty;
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
			this.m_consoleMemoEdit = new DevExpress.XtraEditors.MemoEdit();
			this.m_clearButton = new DevExpress.XtraEditors.SimpleButton();
			this.m_closeButton = new DevExpress.XtraEditors.SimpleButton();
			this.m_statusStrip = new System.Windows.Forms.StatusStrip();
			this.m_statusLabel = new System.Windows.Forms.ToolStripStatusLabel();
			((System.ComponentModel.ISupportInitialize)(this.m_consoleMemoEdit.Properties)).BeginInit();
			this.m_statusStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_consoleMemoEdit
			// 
			this.m_consoleMemoEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.m_consoleMemoEdit.Font = new System.Drawing.Font("Courier New", 8.25F);
			this.m_consoleMemoEdit.Location = new System.Drawing.Point(12, 12);
			this.m_consoleMemoEdit.Name = "m_consoleMemoEdit";
			this.m_consoleMemoEdit.Properties.ReadOnly = true;
			this.m_consoleMemoEdit.Size = new System.Drawing.Size(560, 300);
			this.m_consoleMemoEdit.TabIndex = 0;
			// 
			// m_clearButton
			// 
			this.m_clearButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.m_clearButton.Location = new System.Drawing.Point(12, 321);
			this.m_clearButton.Name = "m_clearButton";
			this.m_clearButton.Size = new System.Drawing.Size(75, 23);
			this.m_clearButton.TabIndex = 1;
			this.m_clearButton.Text = "C&lear";
			this.m_clearButton.Click += new System.EventHandler(this.OnClearButton_Click);
			// 
			// m_closeButton
			// 
			this.m_closeButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.m_closeButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_closeButton.Location = new System.Drawing.Point(497, 321);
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
			this.m_statusStrip.Size = new System.Drawing.Size(584, 22);
			this.m_statusStrip.TabIndex = 3;
			// 
			// m_statusLabel
			// 
			this.m_statusLabel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.m_statusLabel.Name = "m_statusLabel";
			this.m_statusLabel.Spring = true;
			this.m_statusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// StatusMonitorDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.m_closeButton;
			this.ClientSize = new System.Drawing.Size(584, 374);
			this.Controls.Add(this.m_statusStrip);
			this.Controls.Add(this.m_closeButton);
			this.Controls.Add(this.m_clearButton);
			this.Controls.Add(this.m_consoleMemoEdit);
			this.MinimizeBox = false;
			this.Name = "StatusMonitorDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Status Monitor";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnForm_FormClosing);
			this.Shown += new System.EventHandler(this.OnForm_Shown);
			((System.ComponentModel.ISupportInitialize)(this.m_consoleMemoEdit.Properties)).EndInit();
			this.m_statusStrip.ResumeLayout(false);
			this.m_statusStrip.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
