/*
 * Lets the user pick a firmware file for one Device and then, on a background thread, uploads it
 * to the device over FTP, uses ADDP to wait until the device stops answering (reboot started) and
 * then answers again (reboot finished), and closes the dialog with OK. The UI and the worker share
 * state through ThreadSafeFlag fields, and the worker reaches the controls only through TryInvoke.
 * The required order is: choose and validate a file, confirm the warning dialog, start the thread,
 * then let the timer close the dialog once the upload is flagged complete and the thread has
 * exited.
 */
using System;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using LORRIRIA.Digi;
using LORRIRIA.Digi.Addp;

namespace LORRIRIA.HeatNetOnline.Browser {
	public partial class UpdateFirmwareDialog : XtraForm {
		/// <summary>
		/// Seconds allowed for the device to stop answering ADDP after the upload; the reboot-start
		/// wait fails after this.
		/// </summary>
		private const int WaitForRebootStartTimeout = 300;
		/// <summary>
		/// Seconds allowed for the device to answer ADDP again; unlike RequestTimeoutMS, both wait
		/// limits are in seconds.
		/// </summary>
		private const int WaitForDeviceReadyTimeout = 120;
		private const int RequestTimeoutMS = 10000;
		/// <summary>
		/// Bytes per FTP write; a 10000-byte file goes as 4096, 4096 and 1808, reporting 40, 81 and
		/// 100 percent.
		/// </summary>
		private const UInt16 UploadFileBlockLength = 4096;

		private string m_filePath = string.Empty;
		private System.Threading.CancellationTokenSource m_uploadThreadCancel = new CancellationTokenSource();
		/// <summary>
		/// Set for the whole run of UploadThread; it disables the buttons and blocks closing the
		/// form.
		/// </summary>
		private ThreadSafeFlag m_uploading = new ThreadSafeFlag(false);
		/// <summary>
		/// Set only after both reboot waits succeed; OnUploadTimer_Tick closes the dialog with OK
		/// once it is set.
		/// </summary>
		private ThreadSafeFlag m_uploaded = new ThreadSafeFlag(false);
		/// <summary>
		/// Set just before the first block is written and never cleared, so it stays true even if
		/// the upload later fails.
		/// </summary>
		private ThreadSafeFlag m_deviceModified = new ThreadSafeFlag(false);
		private Device m_device;
		private Thread m_uploadThread;

		/// <summary>
		/// Snapshot of the device values the worker needs, built on the UI thread so the worker
		/// does not read m_device.
		/// </summary>
		class UploadInfo {
			public UploadInfo(UInt32 vendorID, Guid vendorGuid, MACAddress macAddress, IPAddress ipAddress, string password, string filePath) {
				VendorID = vendorID;
				VendorGuid = vendorGuid;
				MACAddress = macAddress;
				IPAddress = ipAddress;
				Password = password;
				FilePath = filePath;
			}
			public UInt32 VendorID { get; private set; }
			public Guid VendorGuid { get; private set; }
			public MACAddress MACAddress { get; private set; }
			public IPAddress IPAddress { get; private set; }
			public string Password { get; private set; }
			public string FilePath { get; private set; }
		}


		private UpdateFirmwareDialog() {
			InitializeComponent();
		}
		/// <summary>
		/// The title gets the device IP and MAC appended, and the file dialog opens in the folder
		/// of the last saved firmware path. If that path is empty, its folder is missing or it
		/// cannot be parsed, the dialog opens in the user's Personal folder instead.
		/// </summary>
		public UpdateFirmwareDialog(Device device) : this() {
			if (device == null) throw new ArgumentNullException();

			m_device = device;
			this.Text = string.Format("{0} - {1} ({2})", this.Text, m_device.IPAddress, m_device.MACAddress.ToString("C"));

			string initialPath = Properties.Settings.Default.FirmwareFilePath;
			try {
				if (!string.IsNullOrEmpty(initialPath))	initialPath = Path.GetDirectoryName(initialPath);
				if (!Directory.Exists(initialPath)) initialPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
			} catch {
				initialPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
			}
			m_openFileDialog.InitialDirectory = initialPath;

			this.UpdateInterface();
		}
		/// <summary>
		/// A null or nonexistent path is stored as empty, which leaves the Update button disabled
		/// on the next UpdateInterface.
		/// </summary>
		private void SetFilePath(string filePath) {
			if (filePath == null) filePath = string.Empty;
			if (!File.Exists(filePath)) filePath = string.Empty;

			m_filePath = filePath;
			this.UpdateFilePathTextBox();
		}
		private void SetError(string error) {
			m_statusImageLabel.Image = Properties.Resources.error;
			m_statusLabel.Text = error;
		}
		/// <summary>
		/// Clamps to 0..100; 0 hides the bar, and 100 switches it to Marquee, so a finished upload
		/// or an elapsed wait shows as indefinite activity.
		/// </summary>
		private void SetProgress(int progress) {
			if (progress < 0) progress = 0;
			if (progress > 100) progress = 100;

			m_progressBar.Value = progress;
			m_progressBar.Visible = progress > 0;
			m_progressBar.Style = (progress >= 100) ? ProgressBarStyle.Marquee : ProgressBarStyle.Blocks;
		}
		private void SetStatus(string text) {
			m_statusImageLabel.Image = null;
			m_statusLabel.Text = text;
		}
		private void SetStatusProgress(string text, int progress) {
			SetStatus(text);
			SetProgress(progress);
		}

		private void UpdateFilePathTextBox() {
			// Shortens the path to fit the box width minus 10 pixels; OnForm_ResizeEnd calls this
			// again so it follows the new width.
			m_filePathTextEdit.Text = StringHelper.CompactPath(m_filePath, m_filePathTextEdit.Width - 10, m_filePathTextEdit.Font);
		}
		/// <summary>
		/// Update needs a chosen file and the file button needs a device; while uploading, all
		/// three buttons are disabled and the wait cursor is shown.
		/// </summary>
		private void UpdateInterface() {
			bool deviceAvailable = (m_device != null);
			bool filePathAvailable = !string.IsNullOrEmpty(m_filePath);
			bool busy = m_uploading;

			m_fileButton.Enabled = deviceAvailable && !busy;
			m_updateButton.Enabled = filePathAvailable && !busy;
			m_cancelButton.Enabled = !busy;
			this.Cursor = (busy) ? Cursors.WaitCursor : Cursors.Default;
		}

		/// <summary>
		/// Issues an FTP DELETE for the file's name in the device root as user root; it returns
		/// true only when the reply is CommandOK.
		/// </summary>
		private bool UploadThread_DeleteFile(string filePath, IPAddress ipAddress, string password) {
			var fileName = Path.GetFileName(filePath);
			var url = string.Format("ftp://{0}/{1}", ipAddress, fileName);
			var ftpWebRequest = (FtpWebRequest)WebRequest.Create(url);

			ftpWebRequest.KeepAlive = false;
			ftpWebRequest.Timeout = RequestTimeoutMS;
			ftpWebRequest.Method = WebRequestMethods.Ftp.DeleteFile;
			ftpWebRequest.Credentials = new NetworkCredential("root", password);

			var ftpWebResponse = (FtpWebResponse)ftpWebRequest.GetResponse();
			var success = (ftpWebResponse.StatusCode == FtpStatusCode.CommandOK);
			ftpWebResponse.Close();
			return success;
		}
		/// <summary>
		/// Streams the file to the device root in blocks, checking for cancellation before each
		/// block and posting byte counts and percentage to the UI. It returns true only when every
		/// byte was written and the final FTP reply is ClosingData.
		/// </summary>
		private bool UploadThread_UploadFile(ref UploadInfo uploadInfo, System.Threading.CancellationToken token) {
			Action<string, int> doSetStatusProgress = SetStatusProgress;

			var buffer = new byte[UploadFileBlockLength];
			var success = false;
			var firmwareFile = new FirmwareFile(uploadInfo.VendorGuid, uploadInfo.FilePath);

			this.TryInvoke(doSetStatusProgress, "Connecting...", 0);
			var url = string.Format("ftp://{0}/{1}", uploadInfo.IPAddress, firmwareFile.FileName);
			var ftpWebRequest = (FtpWebRequest)WebRequest.Create(url);

			ftpWebRequest.KeepAlive = false;
			ftpWebRequest.Timeout = RequestTimeoutMS;
			ftpWebRequest.Method = WebRequestMethods.Ftp.UploadFile;
			ftpWebRequest.UseBinary = true;
			ftpWebRequest.Credentials = new NetworkCredential("root", uploadInfo.Password);
			ftpWebRequest.ContentLength = firmwareFile.Length;

			FtpWebResponse ftpWebResponse = null;
			Stream requestStream = null;
			try {
				requestStream = ftpWebRequest.GetRequestStream();
			} catch (Exception) {
				// Closes the file if the connection cannot be opened, then rethrows so
				// UploadThread shows the error.
				firmwareFile.Close();
				throw;
			}
			try {
				var length = firmwareFile.Length;
				long done = 0;
				m_deviceModified.Set();
				while (done < length) {
					token.ThrowIfCancellationRequested();

					var remaining = length - done;
					var count = (remaining > buffer.Length) ? buffer.Length : remaining;
					// A short read aborts the transfer through the catch below, which also deletes
					// the partial file.
					if (firmwareFile.Read(buffer, 0, (int)count) != count) throw new Exception("File Read Error");
					requestStream.Write(buffer, 0, (int)count);
					done += count;

					var doingStatusString = string.Format("Uploaded {0} of {1} bytes...", done, length);
					var doingProgress = (int)((100.0 * done) / length);
					this.TryInvoke(doSetStatusProgress, doingStatusString, doingProgress);

					// Yields the CPU briefly between blocks.
					Thread.Sleep(1);
				}
				firmwareFile.Close();
				requestStream.Close();
				if (done == length) {
					ftpWebResponse = (FtpWebResponse)ftpWebRequest.GetResponse();
					success = (ftpWebResponse.StatusCode == FtpStatusCode.ClosingData);
					ftpWebResponse.Close();
				}

			} catch (Exception) {
				// On any failure, including cancellation, this aborts the request and deletes the
				// partial file from the device, then rethrows so UploadThread reports the cause;
				// a failed delete does not replace it.
				ftpWebRequest.Abort();
				firmwareFile.Close();
				requestStream.Close();
				try {
					UploadThread_DeleteFile(firmwareFile.FileName, uploadInfo.IPAddress, uploadInfo.Password);
				} catch (Exception) {
				}
				throw;
			}

			return success;
		}
		/// <summary>
		/// Polls ADDP every 5 seconds, with the first poll immediate because lastChecked starts at
		/// MinValue, until the device stops answering or 300 seconds pass. It returns true only if
		/// the device went silent. Progress is elapsed time over the limit, so 150 seconds shows 50
		/// percent.
		/// </summary>
		private bool UploadThread_WaitForRebootStart(AddpClient addp, ref UploadInfo uploadInfo, System.Threading.CancellationToken token) {
			Action<string, int> doSetStatusProgress = SetStatusProgress;
			Action<int> doSetProgress = SetProgress;

			var addpDeviceInfo = new AddpDeviceInfo();
			var macAddress = new AddpMACAddress(uploadInfo.MACAddress.GetAddressBytes());

			this.TryInvoke(doSetStatusProgress, "Waiting for Automatic Reboot to start...", 1);

			var continueWait = false;
			var lastChecked = DateTime.MinValue;
			var startTime = DateTime.Now;
			var now = DateTime.MinValue;

			do {
				token.ThrowIfCancellationRequested();

				now = DateTime.Now;
				var intervalSinceLastChecked = now - lastChecked;
				if (intervalSinceLastChecked.TotalSeconds >= 5.0) {
					// Inverted because here success means the device no longer answers.
					continueWait = !addp.GetDeviceInfo(macAddress, ref addpDeviceInfo);
					lastChecked = now;
				}

				now = DateTime.Now;
				var intervalSinceStart = now - startTime;
				if (!continueWait) {
					var progress = (int)((100.0 * (intervalSinceStart.TotalSeconds / WaitForRebootStartTimeout)));
					this.TryInvoke(doSetProgress, progress);
					Thread.Sleep(100);
				}

			} while ((!continueWait) && (now - startTime).TotalSeconds < WaitForRebootStartTimeout);

			return continueWait;
		}
		/// <summary>
		/// Same loop as the reboot-start wait, but it polls every second and ends when the device
		/// answers again, with a 120-second limit; 60 seconds shows 50 percent.
		/// </summary>
		private bool UploadThread_WaitForRebootEnd(AddpClient addp, ref UploadInfo uploadInfo, System.Threading.CancellationToken token) {
			Action<string, int> doSetStatusProgress = SetStatusProgress;
			Action<int> doSetProgress = SetProgress;

			var addpDeviceInfo = new AddpDeviceInfo();
			var macAddress = new AddpMACAddress(uploadInfo.MACAddress.GetAddressBytes());

			this.TryInvoke(doSetStatusProgress, "Waiting for Reboot to finish...", 1);

			var continueWait = false;
			var lastChecked = DateTime.MinValue;
			var startTime = DateTime.Now;
			var now = DateTime.MinValue;

			do {
				token.ThrowIfCancellationRequested();

				now = DateTime.Now;
				var intervalSinceLastChecked = now - lastChecked;
				if (intervalSinceLastChecked.TotalSeconds >= 1.0) {
					continueWait = addp.GetDeviceInfo(macAddress, ref addpDeviceInfo);
					lastChecked = now;
				}

				now = DateTime.Now;
				var intervalSinceStart = now - startTime;
				if (!continueWait) {
					var progress = (int)((100.0 * (intervalSinceStart.TotalSeconds / WaitForDeviceReadyTimeout)));
					this.TryInvoke(doSetProgress, progress);
					Thread.Sleep(100);
				}

			} while ((!continueWait) && (now - startTime).TotalSeconds < WaitForDeviceReadyTimeout);

			return continueWait;
		}
		/// <summary>
		/// Runs upload, reboot-start wait and reboot-end wait in order; each step runs only if the
		/// one before it succeeded, and the first failure selects the status text. The ADDP client
		/// is closed in every case. Cancellation shows Cancelled, and any other exception shows its
		/// message as an error.
		/// </summary>
		private void UploadThread(UploadInfo uploadInfo, CancellationToken token) {
			Action<string, int> doSetStatusProgress = SetStatusProgress;
			Action<int> doSetProgress = SetProgress;
			Action<string> doSetError = SetError;
			Action doUpdateInterface = UpdateInterface;

			var addp = new AddpClient();
			m_uploading.Set();

			this.TryInvoke(doUpdateInterface);

			try {
				addp.Open(uploadInfo.VendorID, uploadInfo.VendorGuid);

				try {
					if (this.UploadThread_UploadFile(ref uploadInfo, token)) {

						if (this.UploadThread_WaitForRebootStart(addp, ref uploadInfo, token)) {

							if (this.UploadThread_WaitForRebootEnd(addp, ref uploadInfo, token)) {

								m_uploaded.Set();
								this.TryInvoke(doSetStatusProgress, "Update Complete", 0);
							} else {
								this.TryInvoke(doSetStatusProgress, "Wait for Device Failed", 0);
							}
						} else {
							this.TryInvoke(doSetStatusProgress, "Wait for Reboot Failed", 0);
						}
					} else {
						this.TryInvoke(doSetStatusProgress, "Upload Failed", 0);
					}
				} finally {
					addp.Close();
				}
			} catch (OperationCanceledException) {
				this.TryInvoke(doSetStatusProgress, "Cancelled", 0);
			} catch (ThreadAbortException) {
				// Cancels the abort so the status update and the flag clearing below still run.
				Thread.ResetAbort();
				this.TryInvoke(doSetStatusProgress, "Cancelled", 0);
			} catch (Exception ex) {
				this.TryInvoke(doSetError, ex.Message);
			}

			m_uploading.Clear();
			// After success the interface is left busy-looking, because the timer is about to
			// close the dialog.
			if (!m_uploaded) this.TryInvoke(doUpdateInterface);
		}
		
		/// <summary>
		/// Does nothing while a thread reference exists. It then creates a fresh token source,
		/// starts a background thread above normal priority, and starts the timer that watches for
		/// completion.
		/// </summary>
		private void StartUploadThread() {
			if (m_uploadThread != null) return;

			var device = m_device;
			if (device == null) return;
			var uploadInfo = new UploadInfo(device.VendorID, device.VendorGuid, device.MACAddress, device.IPAddress, Device.Password, m_filePath);

			m_uploadThreadCancel = new CancellationTokenSource();
			m_uploadThread = new Thread(() => this.UploadThread(uploadInfo, m_uploadThreadCancel.Token));
			m_uploadThread.Priority = ThreadPriority.AboveNormal;
			m_uploadThread.IsBackground = true;
			m_uploadThread.Start();

			m_uploadTimer.Start();
		}
		/// <summary>
		/// Requests cancellation and waits up to one second; the reference is dropped even if the
		/// thread is still running.
		/// </summary>
		private void StopUploadThread() {
			if (m_uploadThread == null) return;

			if (m_uploadThread.IsAlive) {
				m_uploadThreadCancel.Cancel();
				m_uploadThread.Join(1000);
			}
			m_uploadThread = null;
		}


		private void OnCancelButton_Click(object sender, EventArgs e) {
			if (m_uploading) return;

			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}
		/// <summary>
		/// The chosen file is accepted only if its firmware name equals ConnectMe's ROM or image
		/// name. On any failure the error is shown in a message box, and the stored path and the
		/// description are left as they were.
		/// </summary>
		private void OnFileButton_Click(object sender, EventArgs e) {
			m_openFileDialog.Filter = OpenFileDialogFilter(m_device.VendorGuid);
			m_openFileDialog.DefaultExt = "";

			var dlgResult = m_openFileDialog.ShowDialog(this);
			if (dlgResult == DialogResult.OK) {
				FirmwareFile file;
				try {
					file = new FirmwareFile(m_device.VendorGuid, m_openFileDialog.FileName);

					var fileNameOK = false;
					fileNameOK |= (file.FileName == ConnectMe.RomFileName);
					fileNameOK |= (file.FileName == ConnectMe.ImageFileName);
					if (!fileNameOK) {
						file.Close();
						throw new FormatException("Invalid File");
					}

					m_descriptionMemoEdit.Text = file.Description;
					file.Close();
					this.SetFilePath(m_openFileDialog.FileName);

				} catch(Exception ex) {
					Program.MessageBox.ShowError(ex.Message);
				}
			}
			this.UpdateInterface();
		}
		/// <summary>
		/// Closing is refused while uploading; otherwise any finished thread reference is released.
		/// </summary>
		private void OnForm_FormClosing(object sender, FormClosingEventArgs e) {
			if (m_uploading) {
				e.Cancel = true;
				return;

			} else {
				StopUploadThread();
			}
		}
		private void OnForm_ResizeEnd(object sender, EventArgs e) {
			this.UpdateFilePathTextBox();
		}
		private void OnForm_Shown(object sender, EventArgs e) {
		}
		private void OnReadOnlyTextBox_Enter(object sender, EventArgs e) {
			var control = sender as Control;
			if (control != null) this.SelectNextControl(control, true, true, true, true);
		}
		/// <summary>
		/// Shows the full status text as a 5-second tooltip at the cursor, since the label may be
		/// too narrow for it.
		/// </summary>
		private void OnStatusImageLabel_Click(object sender, EventArgs e) {
			var text = m_statusLabel.Text;
			var pt = this.PointToClient(Cursor.Position);
			if (text.Length > 0) m_toolTip.Show(m_statusLabel.Text, this, pt, 5000);
		}
		/// <summary>
		/// The upload starts only if the warning dialog returns OK. The chosen path is then saved
		/// so the next dialog opens in the same folder.
		/// </summary>
		private void OnUpdateButton_Click(object sender, EventArgs e) {
			var warningForm = new UpdateFirmwareWarningDialog();
			var dialogResult = warningForm.ShowDialog(this);
			warningForm.Dispose();
			if (dialogResult == DialogResult.OK) {
				this.StopUploadThread();
				this.StartUploadThread();

				Properties.Settings.Default.FirmwareFilePath = m_openFileDialog.FileName;
				Properties.Settings.Default.Save();
			}
		}
		/// <summary>
		/// Closes with OK only after the upload is flagged complete and the worker thread has
		/// exited.
		/// </summary>
		private void OnUploadTimer_Tick(object sender, EventArgs e) {
			if (!m_uploaded) return;
			if (m_uploadThread != null) {
				if (m_uploadThread.IsAlive) return;
			}
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		/// <summary>
		/// Lets the caller see whether any firmware bytes were sent, whatever the outcome.
		/// </summary>
		public bool DeviceModified {
			get { return m_deviceModified.Value; }
		}

		/// <summary>
		/// For an extension x this yields "Firmware Files (*.x)|*.x".
		/// </summary>
		private string OpenFileDialogFilter(Guid vendorGuid) {
			var ext = FirmwareFile.FileExtension(vendorGuid);
			var filter = string.Format("Firmware Files (*.{0})|*.{0}", ext);
			return filter;
		}
	}
}
