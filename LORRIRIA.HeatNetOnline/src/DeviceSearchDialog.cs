/*
 * Shows a dialog that finds devices on the local network and lets the user pick one. Each search
 * starts two background threads, one per vendor Guid. Each thread opens its own AddpClient, polls
 * for results every 100 ms for five seconds, and passes results, progress and status to the form
 * through ControlHelper.TryInvoke. The threads share m_searchThreadCount and m_searching with the
 * UI: the counter rises as each thread starts, and the flag is cleared only when the last thread
 * ends. UpdateInterface sets the button states from that flag and from m_selectedDevice after
 * every change.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Threading;

using LORRIRIA.Digi.Addp;

namespace LORRIRIA.HeatNetOnline
{
	///<summary>
	///Implements UI for selecting a device that is connected to the subnet
	///</summary>
	public class DeviceSearchDialog : Form
	{
		/// <summary>
		/// Length of each thread's polling loop and the denominator of its progress percentage.
		/// </summary>
		private readonly TimeSpan MaxSearchTime = new TimeSpan(0, 0, 5);
		private ThreadSafeFlag m_searching = new ThreadSafeFlag(false);
		/// <summary>
		/// Number of running search threads; it is changed only through Interlocked, because both
		/// threads update it.
		/// </summary>
		private int m_searchThreadCount = 0;
		/// <summary>
		/// Used only by UI-thread handlers; each entry pairs a thread with the token source that
		/// cancels it.
		/// </summary>
		private List<SearchThreadInfo> m_searchThreads = new List<SearchThreadInfo>(10);
		/// <summary>
		/// Null means no device is selected; UpdateInterface keeps the OK button disabled until
		/// this has a value.
		/// </summary>
		private AddpDeviceInfo? m_selectedDevice = null;

		#region Form Controls

		private ListView m_listView;
		private Button m_searchButton;
		private Button m_stopButton;
		private Button m_okButton;
		private Button m_cancelButton;
		private System.Windows.Forms.ImageList m_imageList;
		private ColumnHeader m_nameHeader;
		private ColumnHeader m_macHeader;
		private ColumnHeader m_ipAddressHeader;
		private ColumnHeader m_subnetMaskHeader;
		private StatusStrip m_statusStrip;
		private ToolStripStatusLabel m_statusLabel;
		private ToolStripProgressBar m_statusProgressBar;
		private System.ComponentModel.IContainer components = null;

		#endregion

		///<summary>
		///Construct an instance of DeviceSearchDialog
		///</summary>
		public DeviceSearchDialog()
		{
			InitializeComponent();
			UpdateInterface();
		}

		///<summary>
		///Handles creating a view item for a returned addp device object
		///</summary>
		///<param name="info">device info object</param>
		private void ProcessDeviceInfo(AddpDeviceInfo info)
		{
			// A result without a valid MAC address is dropped and never listed.
			if ((info.ValidDataFlags & AddpInfoValidFlags.MACAddress) == AddpInfoValidFlags.MACAddress)
			{
				string macAddress = info.MACAddress.ToString();

				string name = string.Empty;
				if ((info.ValidDataFlags & AddpInfoValidFlags.Name) == AddpInfoValidFlags.Name)
				{
					name = info.Name;

				}

				// If the name is missing or empty, the product name is shown instead.
				if (string.IsNullOrEmpty(name))
				{
					if ((info.ValidDataFlags & AddpInfoValidFlags.ProductName) == AddpInfoValidFlags.ProductName)
					{
						name = info.ProductName;
					}
				}

				// A field not flagged as valid is shown as AddpIPAddress(0) rather than as
				// whatever the result holds.
				AddpIPAddress ipAddress = new AddpIPAddress(0);
				if ((info.ValidDataFlags & AddpInfoValidFlags.IPAddress) == AddpInfoValidFlags.IPAddress)
				{
					ipAddress = info.IPAddress;
				}

				AddpIPAddress subnetMask = new AddpIPAddress(0);
				if ((info.ValidDataFlags & AddpInfoValidFlags.SubnetMask) == AddpInfoValidFlags.SubnetMask)
				{
					subnetMask = info.SubnetMask;
				}

				AddpIPAddress defaultGatewayAddress = new AddpIPAddress(0);
				if ((info.ValidDataFlags & AddpInfoValidFlags.GatewayAddress) == AddpInfoValidFlags.GatewayAddress)
				{
					defaultGatewayAddress = info.GatewayAddress;
				}

				// Image index 0 is the network icon set in InitializeComponent. Tag keeps the
				// whole result so OnListView_SelectedIndexChanged can recover it. The sub-items
				// must follow the column order: Name, MAC, IP, Subnet.
				ListViewItem item = m_listView.Items.Add(name, name, 0);
				item.Tag = info;

				item.SubItems.Add(macAddress);
				item.SubItems.Add(ipAddress.ToString());
				item.SubItems.Add(subnetMask.ToString());

				m_listView.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);
			}
		}

		///<summary>
		///Sets a progress value on the window UI
		///</summary>
		///<param name="progress">progress value</param>
		private void SetStatusProgress(int progress)
		{
			// The bar keeps its default 0 to 100 range. Any value outside it hides the bar, so an
			// overshoot such as 101 on the last loop pass, or the int.MinValue sent when a thread
			// ends, hides it.
			if (progress < m_statusProgressBar.Minimum || progress > m_statusProgressBar.Maximum)
			{
				m_statusProgressBar.Visible = false;
			}
			else
			{
				m_statusProgressBar.Visible = true;
				m_statusProgressBar.Value = progress;
			}
		}

		///<summary>
		///Sets status text on the window UI
		///</summary>
		///<param name="text">status text value</param>
		private void SetStatusText(string text)
		{
			if (text == null) text = string.Empty;
			m_statusLabel.Text = text;
		}

		///<summary>
		///Starts the search process for the user
		///</summary>
		private void StartSearch()
		{
			// A search already running is left alone; the list and selection are cleared only for
			// a new search.
			if (m_searching) return;

			m_listView.Items.Clear();
			m_selectedDevice = null;

			StartSearchThreads();
			UpdateInterface();
		}

		///<summary>
		///Stops the search process for the user
		///</summary>
		private void StopSearch()
		{
			if (!m_searching) return;

			StopSearchThreads();
			UpdateInterface();
		}
		
		///<summary>
		///Update the UI Window based on current settings
		///</summary>
		public void UpdateInterface()
		{
			bool isSearching = m_searching;
			bool hasSelection = m_selectedDevice.HasValue;

			m_searchButton.Enabled = !isSearching;
			m_stopButton.Enabled = isSearching;
			// OK is enabled only while no search runs and a device is selected.
			m_okButton.Enabled = isSearching ? false : hasSelection;
			m_cancelButton.Enabled = !isSearching;
		}

		///<summary>
		///Utility thread handler to search for devices
		///</summary>
		///<param name="token">thread cancellation object</param>
		private void SearchThread(uint vendorID, Guid vendorGuid, CancellationToken token)
		{
			// Each thread owns its client and event and closes both before it ends.
			AddpClient client = new AddpClient();
			AutoResetEvent resultEvent = new AutoResetEvent(false);

			// These delegates let TryInvoke run the form methods on the UI thread.
			Action<int> setStatusProgress = SetStatusProgress;
			Action<string> setStatusText = SetStatusText;
			Action<AddpDeviceInfo> processDeviceInfo = ProcessDeviceInfo;
			Action updateInterface = UpdateInterface;

			DateTime markTime = DateTime.Now;
			TimeSpan timeSpan = TimeSpan.Zero;
			AddpDeviceInfo info;
			// The count is raised before the try block, so the decrement after it always balances
			// it, even when Open throws.
			Interlocked.Increment(ref m_searchThreadCount);

			try
			{
				client.Open(vendorID, vendorGuid);

				m_searching.Set();
				ControlHelper.TryInvoke(this, setStatusText, "Searching...");
				ControlHelper.TryInvoke(this, setStatusProgress, 0);
				ControlHelper.TryInvoke(this, updateInterface);

				// The event's raw handle goes to the client, and the loop below treats the event
				// becoming signaled as a result being ready.
				client.StartAsyncSearch(resultEvent.SafeWaitHandle.DangerousGetHandle());

				int progress;
				do
				{
					// Cancellation is checked once per pass, so a cancelled thread stops after at
					// most about 100 ms plus the handling of any pending result.
					token.ThrowIfCancellationRequested();
					if (resultEvent.WaitOne(TimeSpan.FromSeconds(0.1)))
					{
						resultEvent.Reset();

						info = client.GetSearchResult();
						ControlHelper.TryInvoke(this, processDeviceInfo, info);
					}

					timeSpan = DateTime.Now - markTime;
					// For example, 2.5 s elapsed gives 100 * 2.5 / 5 = 50.
					progress = (int)((100 * timeSpan.TotalSeconds) / MaxSearchTime.TotalSeconds);
					ControlHelper.TryInvoke(this, setStatusProgress, progress);
				} while (timeSpan.TotalSeconds < MaxSearchTime.TotalSeconds);

				ControlHelper.TryInvoke(this, setStatusText, string.Empty);
			}
			catch (OperationCanceledException)
			{
				ControlHelper.TryInvoke(this, setStatusText, string.Empty);
			}
			catch (ThreadAbortException)
			{
				// ResetAbort stops the abort from being raised again at the end of this catch, so
				// the cleanup below still runs.
				Thread.ResetAbort();
				ControlHelper.TryInvoke(this, setStatusText, string.Empty);
			}
			catch (Exception e)
			{
				// Any other failure, including a failed Open, shows its message in the status bar.
				ControlHelper.TryInvoke(this, setStatusText, e.Message);
			}

			// Every catch falls through to here, so the client's search is stopped and closed on
			// every exit path; the last thread to end clears the flag.
			client.StopSearch();
			client.Close();
			resultEvent.Dispose();

			if (Interlocked.Decrement(ref m_searchThreadCount) == 0) m_searching.Clear();
			// int.MinValue is below the bar's minimum, so SetStatusProgress hides the bar.
			ControlHelper.TryInvoke(this, setStatusProgress, int.MinValue);
			ControlHelper.TryInvoke(this, updateInterface);
		}
		
		///<summary>
		///Starts a new search thread
		///</summary>
		///<param name="id">vendor id for which vendor guid</param>
		///<param name="guid">vendor guid</param>
		private void StartSearchThread(uint id, Guid guid)
		{
			Thread searchThread;
			CancellationTokenSource cancelTokenSource = new CancellationTokenSource();

			// The lambda captures this thread's own token source, which is the one stored
			// alongside it in m_searchThreads.
			searchThread = new Thread(() => SearchThread(id, guid, cancelTokenSource.Token));
			// As a background thread, it does not keep the process alive after the dialog closes.
			searchThread.IsBackground = true;
			searchThread.Start();

			m_searchThreads.Add(new SearchThreadInfo(searchThread, cancelTokenSource));
		}

		///<summary>
		///Starts all search threads to look for devices
		///</summary>
		private void StartSearchThreads()
		{
			// stop threads that might have already existed
			StopSearchThreads();

			// Both threads use the same vendor ID and differ only in vendor Guid, so devices
			// reporting either Guid are found.
			StartSearchThread(AddpClient.DefaultVendorID, Device.AddpVendorGuid_R1);
			StartSearchThread(AddpClient.DefaultVendorID, Device.AddpVendorGuid_R2);
		}

		///<summary>
		///Stops all search threads
		///</summary>
		private void StopSearchThreads()
		{
			if (m_searchThreads.Count == 0) return;

			foreach (SearchThreadInfo info in m_searchThreads)
			{
				// All tokens are cancelled before any join, so the threads wind down together;
				// each join waits at most 500 ms.
				if (info.Thread.IsAlive)
					info.CancelTokenSource.Cancel();
			}

			foreach (SearchThreadInfo info in m_searchThreads)
			{
				if (info.Thread.IsAlive)
					info.Thread.Join(500);
			}

			// The list is cleared even if a thread outlives its join; that thread runs on until
			// its loop sees the cancelled token.
			m_searchThreads.Clear();
		}

		//---------------------------------------------------------------------------------------------
		//FORM EVENT HANDLERS
		//---------------------------------------------------------------------------------------------
		private void OnCancelButton_Click(object sender, EventArgs e)
		{
			StopSearchThreads();
			Close();
		}

		private void OnForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			// Closing the form by any route stops the searches.
			StopSearchThreads();
		}

		private void OnListView_DoubleClick(object sender, EventArgs e)
		{
			// A double-click does nothing without a selection. With one, it stops the search and
			// closes the dialog with the OK button's DialogResult.
			if (m_selectedDevice.HasValue)
			{
				StopSearch();
				DialogResult = m_okButton.DialogResult;
				Close();
			}
		}

		private void OnListView_SelectedIndexChanged(object sender, EventArgs e)
		{
			// MultiSelect is off, so the count is zero or one.
			if (m_listView.SelectedItems.Count == 1)
			{
				m_selectedDevice = (AddpDeviceInfo)m_listView.SelectedItems[0].Tag;
			}
			else
			{
				m_selectedDevice = null;
			}

			UpdateInterface();
		}

		private void OnOkButton_Click(object sender, EventArgs e)
		{
			// The button's DialogResult is OK, so the caller sees OK; the button is disabled while
			// a search runs.
			Close();
		}

		private void OnSearchButton_Click(object sender, EventArgs e)
		{
			StartSearch();
		}

		private void OnStopButton_Click(object sender, EventArgs e)
		{
			StopSearch();
		}
		//---------------------------------------------------------------------------------------------
		//END FORM EVENT HANDLERS
		//---------------------------------------------------------------------------------------------

		#region Public Properties

		///<summary>
		///Gets the selected device, if any
		///</summary>
		public AddpDeviceInfo? SelectedDevice
		{
			get { return m_selectedDevice; }
		}
		#endregion

		private void OnForm_Shown(object sender, EventArgs e)
		{
			// The first search starts automatically when the dialog is first shown.
			StartSearch();
		}

		#region Overrides

		///<summary>
		///Dispose the Dialog Object
		///</summary>
		///<param name="disposing">Specifies if called explicitly</param>
		protected override void Dispose(bool disposing)
		{
			// components owns the image list created in InitializeComponent.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion

		///<summary>
		///Initializes the View Components to be used
		///</summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();

			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DeviceSearchDialog));

			this.m_listView = new System.Windows.Forms.ListView();
			this.m_nameHeader = new System.Windows.Forms.ColumnHeader();
			this.m_macHeader = new System.Windows.Forms.ColumnHeader();
			this.m_ipAddressHeader = new System.Windows.Forms.ColumnHeader();
			this.m_subnetMaskHeader = new System.Windows.Forms.ColumnHeader();
			this.m_imageList = new System.Windows.Forms.ImageList(this.components);
			this.m_searchButton = new System.Windows.Forms.Button();
			this.m_stopButton = new System.Windows.Forms.Button();
			this.m_okButton = new System.Windows.Forms.Button();
			this.m_cancelButton = new System.Windows.Forms.Button();

			this.m_statusStrip = new System.Windows.Forms.StatusStrip();
			this.m_statusLabel = new System.Windows.Forms.ToolStripStatusLabel();
			this.m_statusProgressBar = new System.Windows.Forms.ToolStripProgressBar();

			this.m_statusStrip.SuspendLayout();

			this.SuspendLayout();

			// 
			// m_listView
			// 
			this.m_listView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.m_listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.m_nameHeader,
            this.m_macHeader,
            this.m_ipAddressHeader,
            this.m_subnetMaskHeader});
			this.m_listView.FullRowSelect = true;
			this.m_listView.Location = new System.Drawing.Point(12, 12);
			this.m_listView.MultiSelect = false;
			this.m_listView.Name = "m_listView";
			this.m_listView.Size = new System.Drawing.Size(420, 150);
			this.m_listView.SmallImageList = this.m_imageList;
			this.m_listView.TabIndex = 0;
			this.m_listView.UseCompatibleStateImageBehavior = false;
			this.m_listView.View = System.Windows.Forms.View.Details;
			this.m_listView.SelectedIndexChanged += new System.EventHandler(this.OnListView_SelectedIndexChanged);
			this.m_listView.DoubleClick += new System.EventHandler(this.OnListView_DoubleClick);
			// 
			// m_nameHeader
			// 
			this.m_nameHeader.Text = "Name";
			// 
			// m_macHeader
			// 
			this.m_macHeader.Text = "MAC";
			// 
			// m_ipAddressHeader
			// 
			this.m_ipAddressHeader.Text = "IP";
			// 
			// m_subnetMaskHeader
			// 
			this.m_subnetMaskHeader.Text = "Subnet";
			// 
			// imageList
			this.m_imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_imageList.ImageStream")));
			this.m_imageList.TransparentColor = System.Drawing.Color.Transparent;
			this.m_imageList.Images.SetKeyName(0, "network_16x16.ico");
			// 
			// m_searchButton
			// 
			this.m_searchButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.m_searchButton.Location = new System.Drawing.Point(12, 169);
			this.m_searchButton.Name = "m_searchButton";
			this.m_searchButton.Size = new System.Drawing.Size(75, 23);
			this.m_searchButton.TabIndex = 1;
			this.m_searchButton.Text = "&Search";
			this.m_searchButton.UseVisualStyleBackColor = true;
			this.m_searchButton.Click += new System.EventHandler(this.OnSearchButton_Click);
			// 
			// m_stopButton
			// 
			this.m_stopButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.m_stopButton.Location = new System.Drawing.Point(93, 169);
			this.m_stopButton.Name = "m_stopButton";
			this.m_stopButton.Size = new System.Drawing.Size(75, 23);
			this.m_stopButton.TabIndex = 2;
			this.m_stopButton.Text = "S&top";
			this.m_stopButton.UseVisualStyleBackColor = true;
			this.m_stopButton.Click += new System.EventHandler(this.OnStopButton_Click);
			// 
			// m_okButton
			// 
			this.m_okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.m_okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.m_okButton.Location = new System.Drawing.Point(276, 169);
			this.m_okButton.Name = "m_okButton";
			this.m_okButton.Size = new System.Drawing.Size(75, 23);
			this.m_okButton.TabIndex = 3;
			this.m_okButton.Text = "&OK";
			this.m_okButton.UseVisualStyleBackColor = true;
			this.m_okButton.Click += new System.EventHandler(this.OnOkButton_Click);
			// 
			// m_cancelButton
			// 
			this.m_cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.m_cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_cancelButton.Location = new System.Drawing.Point(357, 169);
			this.m_cancelButton.Name = "m_cancelButton";
			this.m_cancelButton.Size = new System.Drawing.Size(75, 23);
			this.m_cancelButton.TabIndex = 4;
			this.m_cancelButton.Text = "&Cancel";
			this.m_cancelButton.UseVisualStyleBackColor = true;
			this.m_cancelButton.Click += new System.EventHandler(this.OnCancelButton_Click);
			// 
			// m_statusStrip
			// 
			this.m_statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.m_statusLabel,
			this.m_statusProgressBar});
			this.m_statusStrip.Location = new System.Drawing.Point(0, 200);
			this.m_statusStrip.Name = "m_statusStrip";
			this.m_statusStrip.Size = new System.Drawing.Size(444, 22);
			this.m_statusStrip.TabIndex = 10;
			this.m_statusStrip.Text = "statusStrip1";
			this.m_statusLabel.Name = "m_statusLabel";
			this.m_statusLabel.Size = new System.Drawing.Size(327, 17);
			this.m_statusLabel.Spring = true;
			this.m_statusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.m_statusProgressBar.Name = "m_statusProgressBar";
			this.m_statusProgressBar.Size = new System.Drawing.Size(100, 16);
			// 
			// DeviceSearchDialog
			// 
			this.AcceptButton = this.m_okButton;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.m_cancelButton;
			this.ClientSize = new System.Drawing.Size(444, 222);
			this.Controls.Add(this.m_statusStrip);
			this.Controls.Add(this.m_cancelButton);
			this.Controls.Add(this.m_okButton);
			this.Controls.Add(this.m_stopButton);
			this.Controls.Add(this.m_searchButton);
			this.Controls.Add(this.m_listView);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(450, 250);
			this.Name = "DeviceSearchDialog";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Select Device";
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.OnForm_FormClosed);
			this.Shown += new System.EventHandler(this.OnForm_Shown);

			this.m_statusStrip.ResumeLayout(false);
			this.m_statusStrip.PerformLayout();

			this.ResumeLayout(false);
			this.PerformLayout();
		}

		/// <summary>
		/// Pairs a search thread with its cancellation source; the constructor throws
		/// ArgumentNullException if either one is null.
		/// </summary>
		private class SearchThreadInfo
		{
			private Thread m_thread;
			private CancellationTokenSource m_cancelTokenSource;

			public SearchThreadInfo(Thread thread, CancellationTokenSource cancelTokenSource)
			{
				if (thread == null) throw new ArgumentNullException();
				if (cancelTokenSource == null) throw new ArgumentNullException();

				m_thread = thread;
				m_cancelTokenSource = cancelTokenSource;
			}

			public Thread Thread
			{
				get { return m_thread; }
			}

			public CancellationTokenSource CancelTokenSource
			{
				get { return m_cancelTokenSource; }
			}
		}
	}
}
