/*
 * Lets the user view and edit a device's name and network settings (DHCP, IP address, mask,
 * gateway, two DNS and two SNTP servers) through the device's HTTP service. Connect records the
 * endpoint and calls ReadData. ReadData fetches GetUserSettings.xml on a background thread, making
 * up to three attempts, and hands the XML to ProcessGetResponse on the control, which fills the
 * editors and snapshots them into m_values. UpdateInterface compares a fresh snapshot with
 * m_values to enable Save. WriteData sends only the fields that differ to SetUserSettings.xml,
 * after which SaveData re-reads. The flags m_reading, m_connected and m_dataValid are shared
 * between the worker thread and the UI, and they decide which controls are enabled.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;

namespace LORRIRIA.HeatNetOnline.Browser
{
	///<summary>
	/// User interface for displaying and modifying device user settings.
	///</summary>
	internal class DeviceEditor_Settings_Network : DeviceEditor_Settings_Page
	{
		/// <summary>
		/// The device being edited; Connect and SetDevice take its IPAddress to build
		/// m_deviceEndPoint.
		/// </summary>
		private Device m_device;
		/// <summary>
		/// Address and port of the device's HTTP service; set only by Connect, and by SetDevice
		/// while connected.
		/// </summary>
		private IPEndPoint m_deviceEndPoint;
		private ThreadSafeFlag m_connected = new ThreadSafeFlag(false);
		/// <summary>
		/// Snapshot of editor values taken right after a successful read. Edits count as changed
		/// against this baseline, and WriteData picks the fields to send by comparing with it.
		/// </summary>
		private EditValueList m_values = new EditValueList();
		/// <summary>
		/// True when the last response carried an sntp1Name element; the primary server is then
		/// edited and written by host name instead of by address.
		/// </summary>
		private bool m_hasSntp1Name;
		private bool m_hasSntp2Name;
		/// <summary>
		/// True while ReadDataThread runs. GetSettingsChanged reports no change meanwhile, so the
		/// editor updates made by ProcessGetResponse don't enable Save.
		/// </summary>
		private ThreadSafeFlag m_reading = new ThreadSafeFlag(false);
		/// <summary>
		/// Set only after a response was parsed completely; while it is false the data panel is
		/// disabled and Save stays off.
		/// </summary>
		private ThreadSafeFlag m_dataValid = new ThreadSafeFlag(false);

		///<summary>
		/// Creates a new <see cref="DeviceEditor_Settings_Network"/>.
		///</summary>
		public DeviceEditor_Settings_Network()
		{
			InitializeComponent();

			// Attaches the defaults menu before the first UpdateInterface, which disables the
			// panel until data has been read.
			PopulateDefaultsDropDownButton();

			UpdateInterface();
		}

		#region XML
		/// <summary>
		/// Element names of the settings XML. WriteData reuses the network names as
		/// "network.&lt;name&gt;" query keys, so renaming one changes both reading and writing.
		/// </summary>
		private static class Xml
		{
			//-----------------------------------------------------------------------
			public static class UserSettings
			{
				public const string Name = "name";

				//-------------------------------------------------------------------
				public static class Network
				{
					public const string DhcpEnabled = "dhcpEnabled";
					public const string IPAddress = "ipAddress";
					public const string SubnetMask = "subnetMask";
					public const string DefaultGateway = "defaultGateway";
					public const string Dns1 = "dns1";
					public const string Dns2 = "dns2";
					public const string Sntp1 = "sntp1";
					public const string Sntp2 = "sntp2";
					public const string Sntp1Name = "sntp1Name";
					public const string Sntp2Name = "sntp2Name";
					public const string InternalPort = "internalPort";
					public const string ExternalPort = "externalPort";
				}
			}
		}
		#endregion

		#region Private Methods

		/// <summary>
		/// Clears the list and refills it from the eleven editors. Both the baseline in m_values
		/// and the comparison copy in GetSettingsChanged come from here, so an editor not listed
		/// here never counts as a change.
		/// </summary>
		private void CacheValues(EditValueList values)
		{
			values.Clear();
			values[m_nameTextEdit.Name] = m_nameTextEdit.EditValue;
			values[m_dhcpCheckEdit.Name] = m_dhcpCheckEdit.EditValue;
			values[m_ipEdit.Name] = m_ipEdit.EditValue;
			values[m_subnetEdit] = m_subnetEdit.EditValue;
			values[m_gatewayEdit] = m_gatewayEdit.EditValue;
			values[m_dns1Edit] = m_dns1Edit.EditValue;
			values[m_dns2Edit] = m_dns2Edit.EditValue;
			values[m_sntp1Edit] = m_sntp1Edit.EditValue;
			values[m_sntp2Edit] = m_sntp2Edit.EditValue;
			values[m_sntp1NameTextEdit.Name] = m_sntp1NameTextEdit.EditValue;
			values[m_sntp2NameTextEdit.Name] = m_sntp2NameTextEdit.EditValue;
		}

		///<summary>
		/// Gets whether the user settings have changed since they were last read or saved.
		///</summary>
		private bool GetSettingsChanged()
		{
			// All three conditions must hold. For example, a page that is disconnected or whose
			// read failed reports no change even if the editors were typed into.
			if (!m_reading && m_connected && m_dataValid)
			{
				EditValueList values = new EditValueList();
				CacheValues(values);

				return (!m_values.Equals(values));
			}
			else
			{
				return false;
			}
		}

		///<summary>
		/// Processes the response to getting the device's network settings.
		///</summary>
		private void ProcessGetResponse(string xml)
		{
			try
			{
				StringReader reader = new StringReader(xml);
				XmlDocument document = new XmlDocument();
				// With no resolver, external DTDs and entities named in the response are not
				// fetched.
				document.XmlResolver = null;
				document.Load(reader);

				XmlNode documentElement = document.DocumentElement;
				XmlNamespaceManager nameSpaceManager = new XmlNamespaceManager(document.NameTable);
				nameSpaceManager.AddNamespace("ns", "http://www.maker.example/heatnet");

				// The settings sit in a userSettings element under the document element, with the
				// network values in a nested network element; both are looked up in the namespace
				// mapped to the ns prefix.
				XmlNode userSettingsElement = documentElement.SelectSingleNode("ns:userSettings", nameSpaceManager);

				m_nameTextEdit.Text = XmlHelper.GetValue(userSettingsElement[Xml.UserSettings.Name], "");

				XmlNode networkElement = userSettingsElement.SelectSingleNode("ns:network", nameSpaceManager);

				m_dhcpCheckEdit.Checked = XmlHelper.GetValue(networkElement[Xml.UserSettings.Network.DhcpEnabled], false);
				m_ipEdit.Value          = XmlHelper.GetValue(networkElement[Xml.UserSettings.Network.IPAddress], IPAddress.Any);
				m_subnetEdit.Value      = XmlHelper.GetValue(networkElement[Xml.UserSettings.Network.SubnetMask], IPAddress.Any);
				m_gatewayEdit.Value     = XmlHelper.GetValue(networkElement[Xml.UserSettings.Network.DefaultGateway], IPAddress.Any);
				m_dns1Edit.Value        = XmlHelper.GetValue(networkElement[Xml.UserSettings.Network.Dns1], IPAddress.Any);
				m_dns2Edit.Value        = XmlHelper.GetValue(networkElement[Xml.UserSettings.Network.Dns2], IPAddress.Any);

				XmlElement sntp1NameElement = networkElement[Xml.UserSettings.Network.Sntp1Name];
				XmlElement sntp2NameElement = networkElement[Xml.UserSettings.Network.Sntp2Name];
				// Whether the device reports SNTP servers by name decides which editor
				// UpdateInterface shows and which key WriteData sends, until the next read.
				m_hasSntp1Name = (sntp1NameElement != null);
				m_hasSntp2Name = (sntp2NameElement != null);

				m_sntp1NameTextEdit.Text = XmlHelper.GetValue(sntp1NameElement, "");
				m_sntp2NameTextEdit.Text = XmlHelper.GetValue(sntp2NameElement, "");

				IPAddress sntp1Address = XmlHelper.GetValue(networkElement[Xml.UserSettings.Network.Sntp1], IPAddress.Any);
				IPAddress sntp2Address = XmlHelper.GetValue(networkElement[Xml.UserSettings.Network.Sntp2], IPAddress.Any);

				m_sntp1Edit.Value = sntp1Address;
				m_sntp2Edit.Value = sntp2Address;

				// Set before the snapshot is taken; this flag ends the retry loop in
				// ReadDataThread. If any step above throws, it stays false and the loop retries.
				m_dataValid.Value = true;

				// The baseline is taken after all editors are filled, so values loaded from the
				// device don't count as user edits.
				CacheValues(m_values);

				SetStatusText("");
				SetErrorText("");
			}
			catch (Exception ex)
			{
				// Only the message is shown. The editors may hold a partly loaded response, but
				// m_dataValid stays false, so the panel and Save remain disabled.
				SetErrorText(ex.Message);
			}
		}

		///<summary>
		/// Reads the device's network settings.
		///</summary>
		private void ReadData(byte attempt = 0)
		{
			// Reads only when the page is visible and connected; a hidden page loads when
			// VisibleChanged fires again.
			if (Visible)
			{
				if (m_connected)
				{
					// Each call starts its own background thread. Refresh and Defaults are
					// disabled while m_reading is set, which limits overlapping reads started from
					// the UI.
					ThreadStart method = new ThreadStart(ReadDataThread);
					Thread thread = new Thread(method);
					thread.IsBackground = true;
					thread.Start();
				}
			}
		}

		private void ReadDataThread()
		{
			// Delegates to the control's methods, so every UI update from this worker thread goes
			// through ControlHelper.TryInvoke instead of touching controls directly.
			Action<Cursor> invokeSetCursor = SetCursor;
			Action<string> invokeSetStatusText = SetStatusText;
			Action<string> invokeSetErrorText = SetErrorText;
			Action<bool, ProgressBarStyle, int> invokeSetProgress = SetProgress;
			Action<string> invokeProcessGetResponse = ProcessGetResponse;
			Action invokeUpdateInterface = UpdateInterface;

			// Cleared before the request so the panel disables and the loop below can tell whether
			// this round's parse succeeded.
			m_dataValid.Value = false;
			m_reading.Value = true;
			ControlHelper.TryInvoke(this, invokeUpdateInterface);
			ControlHelper.TryInvoke(this, invokeSetStatusText, "Reading Data...");
			ControlHelper.TryInvoke(this, invokeSetProgress, true, ProgressBarStyle.Marquee, 100);

			try
			{
				ControlHelper.TryInvoke(this, invokeSetCursor, Cursors.WaitCursor);

				string responseXml;
				string error;
				int attemptCount;

				// Example: two failures followed by a success show "retry #1" and then "retry #2",
				// sleep about two seconds in total, and break with m_dataValid true.
				for (attemptCount = 1;
					 attemptCount <= 3;
					 ++attemptCount)
				{
					if (DeviceWebServerHelper.ReadXml(m_deviceEndPoint, "GetUserSettings.xml", "", DeviceWebServer.UserCredential, out responseXml, out error))
					{
						ControlHelper.TryInvoke(this, invokeProcessGetResponse, responseXml);
					}
					else
					{
						ControlHelper.TryInvoke(this, invokeSetErrorText, error);
					}

					// m_dataValid is set only by ProcessGetResponse after a complete parse. A
					// failed request or parse therefore retries, up to 3 attempts in all with a
					// one-second pause between them; the last failure's error stays shown.
					if (m_dataValid.Value)
					{
						break;
					}
					else if (attemptCount < 3)
					{
						ControlHelper.TryInvoke(this, invokeSetStatusText, String.Format("Reading Data (retry #{0})...", attemptCount));
						Thread.Sleep(1000);
					}
				}
			}
			finally
			{
				// Restores the default cursor even if an invoke inside the loop throws.
				ControlHelper.TryInvoke(this, invokeSetCursor, Cursors.Default);
			}

			// m_reading is cleared before UpdateInterface so that GetSettingsChanged works again
			// and Refresh and Defaults are re-enabled.
			m_reading.Value = false;
			ControlHelper.TryInvoke(this, invokeUpdateInterface);
			ControlHelper.TryInvoke(this, invokeSetProgress, false, ProgressBarStyle.Marquee, 0);
		}

		///<summary>
		/// Saves the device's network settings.
		///</summary>
		private bool SaveData()
		{
			// Runs on the calling thread: WriteData blocks until the device answers.
			try
			{
				if (!WriteData())
					return false;

				// The re-read refreshes m_values from the device after a write. It runs in the
				// background, so true is returned before it finishes.
				ReadData();

				return true;
			}
			catch (Exception ex)
			{
				// Exceptions are reported in a message box here, whereas WriteData's own failures
				// appear in the status bar.
				Program.MessageBox.ShowError(ex.Message);
				return false;
			}
		}

		private void SetCursor(Cursor cursor)
		{
			Cursor = cursor;
		}

		private void SetDevice(Device value)
		{
			if (m_device != value)
			{
				// Compared before m_device is replaced, because NetworkChanged needs both the old
				// and the new device.
				bool changed = DeviceHelper.NetworkChanged(m_device, value);
				m_device = value;

				if (m_device == null)
				{
					Disconnect();
				}
				else
				{
					// Re-reads only when the network identity changed, so assigning an equivalent
					// device keeps the user's unsaved edits. A connected page then talks to the new
					// address.
					if (changed)
					{
						if (m_connected)
							m_deviceEndPoint = new IPEndPoint(m_device.IPAddress, m_deviceEndPoint.Port);
						ReadData();
					}
				}

				UpdateInterface();
			}
		}

		/// <summary>
		/// A null or empty error clears both the icon and the text, so SetErrorText("") also resets
		/// the status.
		/// </summary>
		private void SetErrorText(string error)
		{
			if (String.IsNullOrEmpty(error))
			{
				m_statusLabel.Image = null;
			}
			else
			{
				m_statusLabel.Image = Properties.Resources.error;
			}

			m_statusLabel.Text = error;

			// Repaints the strip at once, which matters while the UI thread is busy in the
			// synchronous WriteData.
			m_statusStrip.Refresh();
		}

		private void SetProgress(bool visible, ProgressBarStyle style, int value)
		{
			m_progressBar.Style = style;

			// Clamped because ProgressBar rejects out-of-range values; with Minimum 0 and Maximum
			// 100, a value of 150 becomes 100 and -5 becomes 0.
			value = Math.Max(m_progressBar.Minimum, value);
			value = Math.Min(m_progressBar.Maximum, value);
			m_progressBar.Value = value;

			m_progressBar.Visible = visible;

			m_progressBar.ProgressBar.Refresh();
		}

		private void SetStatusText(string status)
		{
			m_statusLabel.Image = null;
			m_statusLabel.Text = status;
			m_statusStrip.Refresh();
		}

		///<summary>
		/// Writes the user settings; true when the device took them.
		///</summary>
		private bool WriteData()
		{
			// Stays false unless the device accepted the request; an exception or an error reply
			// leaves it false, with the message in the status bar.
			bool success = false;
			try
			{
				SetStatusText("Writing Data...");
				SetProgress(true, ProgressBarStyle.Marquee, 100);

				using (AutoWaitCursor autoCursor = new AutoWaitCursor(this))
				{
					// 1000 is max length of a URI to some browsers
					StringBuilder parameters = new StringBuilder(1000);

					// just to make sure that the parameter string can't
					// be duplicative, even if no net settings changed
					parameters.AppendFormat("ts={0}", DateTime.Now.Ticks % 10000);

					if (!m_values[m_nameTextEdit].Equals(m_nameTextEdit.EditValue))
					{
						parameters.AppendFormat("&name={0}", m_nameTextEdit.EditValue);
					}

					if (!m_values[m_dhcpCheckEdit].Equals(m_dhcpCheckEdit.EditValue))
					{
						// DHCP is sent as 1 or 0 rather than as the editor's boolean value.
						parameters.AppendFormat("&network.{0}={1}", Xml.UserSettings.Network.DhcpEnabled, (m_dhcpCheckEdit.Checked ? 1 : 0));
					}

					if (!m_values[m_ipEdit].Equals(m_ipEdit.EditValue))
					{
						parameters.AppendFormat("&network.{0}={1}", Xml.UserSettings.Network.IPAddress, m_ipEdit.Value);
					}

					if (!m_values[m_subnetEdit].Equals(m_subnetEdit.EditValue))
					{
						parameters.AppendFormat("&network.{0}={1}", Xml.UserSettings.Network.SubnetMask, m_subnetEdit.Value);
					}

					if (!m_values[m_gatewayEdit].Equals(m_gatewayEdit.EditValue))
					{
						parameters.AppendFormat("&network.{0}={1}", Xml.UserSettings.Network.DefaultGateway, m_gatewayEdit.Value);
					}

					if (!m_values[m_dns1Edit].Equals(m_dns1Edit.EditValue))
					{
						parameters.AppendFormat("&network.{0}={1}", Xml.UserSettings.Network.Dns1, m_dns1Edit.Value);
					}

					if (!m_values[m_dns2Edit].Equals(m_dns2Edit.EditValue))
					{
						parameters.AppendFormat("&network.{0}={1}", Xml.UserSettings.Network.Dns2, m_dns2Edit.Value);
					}

					// For each SNTP slot, only the form the device reported is compared and sent:
					// the host name when the name element was present, otherwise the address.
					if (m_hasSntp1Name)
					{
						if (!m_values[m_sntp1NameTextEdit].Equals(m_sntp1NameTextEdit.EditValue))
						{
							parameters.AppendFormat("&network.{0}={1}", Xml.UserSettings.Network.Sntp1Name, m_sntp1NameTextEdit.EditValue);
						}
					}
					else
					{
						if (!m_values[m_sntp1Edit].Equals(m_sntp1Edit.EditValue))
						{
							parameters.AppendFormat("&network.{0}={1}", Xml.UserSettings.Network.Sntp1, m_sntp1Edit.Value);
						}
					}

					if (m_hasSntp2Name)
					{
						if (!m_values[m_sntp2NameTextEdit].Equals(m_sntp2NameTextEdit.EditValue))
						{
							parameters.AppendFormat("&network.{0}={1}", Xml.UserSettings.Network.Sntp2Name, m_sntp2NameTextEdit.EditValue);
						}
					}
					else
					{
						if (!m_values[m_sntp2Edit].Equals(m_sntp2Edit.EditValue))
						{
							parameters.AppendFormat("&network.{0}={1}", Xml.UserSettings.Network.Sntp2, m_sntp2Edit.Value);
						}
					}

					string parameterString = parameters.ToString();

					string responseXml;
					string error;

					// Uses the same ReadXml call as reading, with the change list as parameters;
					// only the success flag is checked, not the response body.
					if (DeviceWebServerHelper.ReadXml(m_deviceEndPoint, "SetUserSettings.xml", parameterString, DeviceWebServer.UserCredential, out responseXml, out error))
					{
						SetStatusText("");
						success = true;
					}
					else
					{
						SetErrorText(error);
					}
				}
			}
			catch (Exception ex)
			{
				SetErrorText(ex.Message);
			}

			// Hides the progress bar on every path, including failures.
			SetProgress(false, ProgressBarStyle.Marquee, 0);
			return success;
		}

		///<summary>
		/// Updates the user interface.
		///</summary>
		/// 
		private void UpdateInterface()
		{
			bool reading = m_reading.Value;

			// The two SNTP addresses that DeviceWebServer marks as dead; either one triggers the
			// obsolete warning.
			List<IPAddress> deadAddresses = new List<IPAddress>(10); // some arbitrary value
			deadAddresses.Add(DeviceWebServer.DeadSntpAddress1);
			deadAddresses.Add(DeviceWebServer.DeadSntpAddress2);

			// Checked only for a slot edited by address; a slot shown by host name always has its
			// warning cleared.
			if (!m_hasSntp1Name && deadAddresses.Contains(m_sntp1Edit.Value))
			{
				m_errorProvider.SetError(m_sntp1Edit, "This address is obsolete.");
			}
			else
			{
				m_errorProvider.SetError(m_sntp1Edit, null);
			}

			if (!m_hasSntp2Name && deadAddresses.Contains(m_sntp2Edit.Value))
			{
				m_errorProvider.SetError(m_sntp2Edit, "This address is obsolete.");
			}
			else
			{
				m_errorProvider.SetError(m_sntp2Edit, null);
			}

			m_sntp1Edit.Visible = !m_hasSntp1Name;
			m_sntp1NameTextEdit.Visible = m_hasSntp1Name;
			// The name editor takes the address editor's left edge, so whichever one is visible
			// sits in the same place.
			m_sntp1NameTextEdit.Left = m_sntp1Edit.Left;

			m_sntp2Edit.Visible = !m_hasSntp2Name;
			m_sntp2NameTextEdit.Visible = m_hasSntp2Name;
			m_sntp2NameTextEdit.Left = m_sntp2Edit.Left;

			// Editing is blocked until a read succeeds, and again on each new read or on
			// disconnect.
			m_dataPanel.Enabled = m_dataValid;

			m_defaultsButton.Enabled = !reading;
			m_refreshButton.Enabled = !reading;
			// Save is enabled only when GetSettingsChanged finds a difference from the snapshot.
			m_saveButton.Enabled = GetSettingsChanged();
		}

		/// <summary>
		/// Wired to every editor's change event, so each edit rechecks the SNTP warnings and the
		/// Save button.
		/// </summary>
		private void OnControl_ValueChanged(object sender, EventArgs e)
		{
			UpdateInterface();
		}

		/// <summary>
		/// Sets the same values as LoadAllDefaults except the SNTP host names, which this handler
		/// leaves unchanged.
		/// </summary>
		private void OnDefaultsButton_Click(object sender, EventArgs e)
		{
			m_dhcpCheckEdit.Checked = false;
			m_ipEdit.Value = DeviceWebServer.DefaultIPAddress;
			m_subnetEdit.Value = DeviceWebServer.DefaultSubnetMask;
			m_gatewayEdit.Value = DeviceWebServer.DefaultGatewayAddress;
			m_dns1Edit.Value = IPAddress.Any;
			m_dns2Edit.Value = IPAddress.Any;
			m_sntp1Edit.Value = DeviceWebServer.DefaultSntp1Address;
			m_sntp2Edit.Value = DeviceWebServer.DefaultSntp2Address;
		}

		private void OnRefreshButton_Click(object sender, EventArgs e)
		{
			ReadData();
		}

		private void OnSaveButton_Click(object sender, EventArgs e)
		{
			SaveData();
		}

		#endregion
		#region Public Methods

		///<summary>
		/// Connects the user settings page to the specified device HTTP service.
		///</summary>
		public void Connect(ushort port)
		{
			// The parameter is unsigned, so this check rejects only port 0.
			if (port < 1)
				throw new ArgumentException();

			m_connected.Value = true;
			// m_device must already be set; its address is combined with the given port.
			m_deviceEndPoint = new IPEndPoint(m_device.IPAddress, port);
			m_dataValid.Value = false;
			UpdateInterface();

			// Repaints the disabled panel before the background read starts.
			Refresh();

			ReadData();
		}

		///<summary>
		/// Disconnects the network page.
		///</summary>
		public void Disconnect()
		{
			// This does not stop a read already in progress.
			m_connected.Value = false;

			m_dataValid.Value = false;
			UpdateInterface();
		}

		#endregion
		#region Public Properties

		///<summary>
		/// Gets or sets the device to edit.
		///</summary>
		[Browsable(false)]
		public Device Device
		{
			get { return m_device; }
			set
			{
				SetDevice(value);
			}
		}

		#region Defaults

		private void LoadIpDefaults()
		{
			m_dhcpCheckEdit.Checked = false;
			m_ipEdit.Value = DeviceWebServer.DefaultIPAddress;
			m_subnetEdit.Value = DeviceWebServer.DefaultSubnetMask;
			m_gatewayEdit.Value = DeviceWebServer.DefaultGatewayAddress;
		}

		private void LoadDnsDefaults()
		{
			m_dns1Edit.Value = IPAddress.Any;
			m_dns2Edit.Value = IPAddress.Any;
		}

		private void LoadSntpDefaults()
		{
			m_sntp1Edit.Value = DeviceWebServer.DefaultSntp1Address;
			m_sntp2Edit.Value = DeviceWebServer.DefaultSntp2Address;
			// Both the addresses and the names are set, so the defaults apply whichever editor is
			// shown for each slot.
			m_sntp1NameTextEdit.Text = DeviceWebServer.DefaultSntp1Name;
			m_sntp2NameTextEdit.Text = DeviceWebServer.DefaultSntp2Name;
		}

		private void LoadAllDefaults()
		{
			LoadIpDefaults();
			LoadDnsDefaults();
			LoadSntpDefaults();
		}

		#endregion

		private void PopulateDefaultsDropDownButton()
		{
			DevExpress.Utils.Menu.DXPopupMenu itemPopup = new DevExpress.Utils.Menu.DXPopupMenu();

			// Four menu entries, each loading one group of defaults into the editors without
			// saving; the resulting edits can then enable Save.
			DevExpress.Utils.Menu.DXMenuItem menuItem = new DevExpress.Utils.Menu.DXMenuItem(Strings.DeviceNetworkDefaultsAll, OnDefaultsAllMenuItem_Click);
			itemPopup.Items.Add(menuItem);

			menuItem = new DevExpress.Utils.Menu.DXMenuItem(Strings.DeviceNetworkDefaultsIP, OnDefaultsIPMenuItem_Click);
			itemPopup.Items.Add(menuItem);

			menuItem = new DevExpress.Utils.Menu.DXMenuItem(Strings.DeviceNetworkDefaultsDnsGoogle, OnDefaultsDnsGoogleMenuItem_Click);
			itemPopup.Items.Add(menuItem);

			menuItem = new DevExpress.Utils.Menu.DXMenuItem(Strings.DeviceNetworkDefaultsSntp, OnDefaultsSntpMenuItem_Click);
			itemPopup.Items.Add(menuItem);
			
			m_defaultsButton.DropDownControl = itemPopup;
		}

		private void OnDefaultsAllMenuItem_Click(object sender, EventArgs e)
		{
			LoadAllDefaults();
		}

		private void OnDefaultsIPMenuItem_Click(object sender, EventArgs e)
		{
			LoadIpDefaults();
		}

		private void OnDefaultsDnsGoogleMenuItem_Click(object sender, EventArgs e)
		{
			// Writes fixed public resolver addresses into both DNS editors.
			m_dns1Edit.Value = IPAddress.Parse("8.8.8.8");
			m_dns2Edit.Value = IPAddress.Parse("8.8.4.4");
		}

		private void OnDefaultsSntpMenuItem_Click(object sender, EventArgs e)
		{
			LoadSntpDefaults();
		}

		/// <summary>
		/// Fires on both showing and hiding; ReadData ignores the hidden case, so each time the
		/// page is shown it re-reads and replaces the editor contents.
		/// </summary>
		private void OnUserControl_VisibleChanged(object sender, EventArgs e)
		{
			ReadData();
		}

		#endregion

		#region DeviceEditor_Settings_Page Members

		/// <summary>
		/// Lets the hosting editor ask whether this page has unsaved edits, using the same
		/// conditions as the Save button.
		/// </summary>
		public override bool SettingsChanged
		{
			get { return GetSettingsChanged(); }
		}

		/// <summary>
		/// Returns false when the write fails or throws.
		/// </summary>
		public override bool Save()
		{
			return SaveData();
		}

		#endregion

		#region IDisposable Members

		///<summary>
		/// Releases, releases-resources, or resets-unmanaged-resources.
		///</summary>
		protected override void Dispose(bool disposing)
		{
			// components holds the error provider, so disposing it here releases the provider too.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion

		#region Designer
		#region Private Fields

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.StatusStrip m_statusStrip;
		private DevExpress.XtraEditors.LabelControl m_statusDividerLabel;
		private System.Windows.Forms.Panel m_settingsPanel;
		private IPv4AddressEdit m_sntp2Edit;
		private DevExpress.XtraEditors.LabelControl labelControl10;
		private IPv4AddressEdit m_sntp1Edit;
		private DevExpress.XtraEditors.LabelControl labelControl9;
		private IPv4AddressEdit m_dns2Edit;
		private DevExpress.XtraEditors.LabelControl labelControl8;
		private IPv4AddressEdit m_dns1Edit;
		private DevExpress.XtraEditors.LabelControl labelControl7;
		private IPv4AddressEdit m_gatewayEdit;
		private DevExpress.XtraEditors.LabelControl labelControl6;
		private IPv4AddressEdit m_subnetEdit;
		private DevExpress.XtraEditors.LabelControl labelControl5;
		private IPv4AddressEdit m_ipEdit;
		private DevExpress.XtraEditors.LabelControl labelControl4;
		private DevExpress.XtraEditors.CheckEdit m_dhcpCheckEdit;
		private DevExpress.XtraEditors.LabelControl labelControl3;
		private DevExpress.XtraEditors.TextEdit m_nameTextEdit;
		private DevExpress.XtraEditors.LabelControl labelControl1;
		private ToolStripStatusLabel m_statusLabel;
		private ToolStripProgressBar m_progressBar;
		private DevExpress.XtraEditors.SimpleButton m_refreshButton;
		private DevExpress.XtraEditors.SimpleButton m_saveButton;
		private DevExpress.XtraEditors.PanelControl m_dataPanel;
		private DevExpress.XtraEditors.LabelControl labelControl13;
		private DevExpress.XtraEditors.DropDownButton m_defaultsButton;
		private System.Windows.Forms.ErrorProvider m_errorProvider;
		/// <summary>
		/// The two name editors share positions with m_sntp1Edit and m_sntp2Edit; UpdateInterface
		/// shows only one editor of each pair.
		/// </summary>
		private DevExpress.XtraEditors.TextEdit m_sntp2NameTextEdit;
		private DevExpress.XtraEditors.TextEdit m_sntp1NameTextEdit;
		#endregion

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DeviceEditor_Settings_Network));
			this.m_statusStrip = new System.Windows.Forms.StatusStrip();
			this.m_statusLabel = new System.Windows.Forms.ToolStripStatusLabel();
			this.m_progressBar = new System.Windows.Forms.ToolStripProgressBar();
			this.m_statusDividerLabel = new DevExpress.XtraEditors.LabelControl();
			this.m_settingsPanel = new System.Windows.Forms.Panel();
			this.m_defaultsButton = new DevExpress.XtraEditors.DropDownButton();
			this.labelControl13 = new DevExpress.XtraEditors.LabelControl();
			this.m_dataPanel = new DevExpress.XtraEditors.PanelControl();
			this.m_sntp2NameTextEdit = new DevExpress.XtraEditors.TextEdit();
			this.m_sntp1NameTextEdit = new DevExpress.XtraEditors.TextEdit();
			this.m_nameTextEdit = new DevExpress.XtraEditors.TextEdit();
			this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
			this.m_dhcpCheckEdit = new DevExpress.XtraEditors.CheckEdit();
			this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
			this.m_ipEdit = new IPv4AddressEdit();
			this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
			this.m_sntp2Edit = new IPv4AddressEdit();
			this.m_subnetEdit = new IPv4AddressEdit();
			this.labelControl10 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl6 = new DevExpress.XtraEditors.LabelControl();
			this.m_sntp1Edit = new IPv4AddressEdit();
			this.m_gatewayEdit = new IPv4AddressEdit();
			this.labelControl9 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl7 = new DevExpress.XtraEditors.LabelControl();
			this.m_dns2Edit = new IPv4AddressEdit();
			this.m_dns1Edit = new IPv4AddressEdit();
			this.labelControl8 = new DevExpress.XtraEditors.LabelControl();
			this.m_refreshButton = new DevExpress.XtraEditors.SimpleButton();
			this.m_saveButton = new DevExpress.XtraEditors.SimpleButton();
			this.m_errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			this.m_statusStrip.SuspendLayout();
			this.m_settingsPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_dataPanel)).BeginInit();
			this.m_dataPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_sntp2NameTextEdit.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_sntp1NameTextEdit.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_nameTextEdit.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_dhcpCheckEdit.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_errorProvider)).BeginInit();
			this.SuspendLayout();
			// 
			// m_statusStrip
			// 
			this.m_statusStrip.BackColor = System.Drawing.Color.Transparent;
			this.m_statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_statusLabel,
            this.m_progressBar});
			this.m_statusStrip.Location = new System.Drawing.Point(0, 383);
			this.m_statusStrip.Name = "m_statusStrip";
			this.m_statusStrip.Size = new System.Drawing.Size(550, 22);
			this.m_statusStrip.SizingGrip = false;
			this.m_statusStrip.TabIndex = 4;
			// 
			// m_statusLabel
			// 
			this.m_statusLabel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.m_statusLabel.Name = "m_statusLabel";
			this.m_statusLabel.Size = new System.Drawing.Size(535, 17);
			this.m_statusLabel.Spring = true;
			this.m_statusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_progressBar
			// 
			this.m_progressBar.Name = "m_progressBar";
			this.m_progressBar.Size = new System.Drawing.Size(100, 16);
			this.m_progressBar.Visible = false;
			// 
			// m_statusDividerLabel
			// 
			this.m_statusDividerLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
			this.m_statusDividerLabel.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Style3D;
			this.m_statusDividerLabel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.m_statusDividerLabel.LineLocation = DevExpress.XtraEditors.LineLocation.Top;
			this.m_statusDividerLabel.Location = new System.Drawing.Point(0, 381);
			this.m_statusDividerLabel.Name = "m_statusDividerLabel";
			this.m_statusDividerLabel.Size = new System.Drawing.Size(550, 2);
			this.m_statusDividerLabel.TabIndex = 0;
			// 
			// m_settingsPanel
			// 
			this.m_settingsPanel.Controls.Add(this.m_defaultsButton);
			this.m_settingsPanel.Controls.Add(this.labelControl13);
			this.m_settingsPanel.Controls.Add(this.m_dataPanel);
			this.m_settingsPanel.Controls.Add(this.m_refreshButton);
			this.m_settingsPanel.Controls.Add(this.m_saveButton);
			this.m_settingsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_settingsPanel.Location = new System.Drawing.Point(0, 0);
			this.m_settingsPanel.Name = "m_settingsPanel";
			this.m_settingsPanel.Size = new System.Drawing.Size(550, 381);
			this.m_settingsPanel.TabIndex = 0;
			// 
			// m_defaultsButton
			// 
			this.m_defaultsButton.Location = new System.Drawing.Point(10, 274);
			this.m_defaultsButton.Name = "m_defaultsButton";
			this.m_defaultsButton.Size = new System.Drawing.Size(75, 23);
			this.m_defaultsButton.TabIndex = 1;
			this.m_defaultsButton.Text = "Defaults";
			this.m_defaultsButton.Click += new System.EventHandler(this.OnDefaultsButton_Click);
			// 
			// labelControl13
			// 
			this.labelControl13.Appearance.Image = Properties.Resources.info;
			this.labelControl13.Appearance.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.labelControl13.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.LeftCenter;
			this.labelControl13.Location = new System.Drawing.Point(10, 305);
			this.labelControl13.Name = "labelControl13";
			this.labelControl13.Size = new System.Drawing.Size(433, 20);
			this.labelControl13.TabIndex = 4;
			this.labelControl13.Text = "Device must be reset or power cycled for and network setting changes to take effe" +
    "ct.";
			// 
			// m_dataPanel
			// 
			this.m_dataPanel.Appearance.BackColor = System.Drawing.Color.Transparent;
			this.m_dataPanel.Appearance.Options.UseBackColor = true;
			this.m_dataPanel.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.m_dataPanel.Controls.Add(this.m_sntp2NameTextEdit);
			this.m_dataPanel.Controls.Add(this.m_sntp1NameTextEdit);
			this.m_dataPanel.Controls.Add(this.m_nameTextEdit);
			this.m_dataPanel.Controls.Add(this.labelControl1);
			this.m_dataPanel.Controls.Add(this.labelControl3);
			this.m_dataPanel.Controls.Add(this.m_dhcpCheckEdit);
			this.m_dataPanel.Controls.Add(this.labelControl4);
			this.m_dataPanel.Controls.Add(this.m_ipEdit);
			this.m_dataPanel.Controls.Add(this.labelControl5);
			this.m_dataPanel.Controls.Add(this.m_sntp2Edit);
			this.m_dataPanel.Controls.Add(this.m_subnetEdit);
			this.m_dataPanel.Controls.Add(this.labelControl10);
			this.m_dataPanel.Controls.Add(this.labelControl6);
			this.m_dataPanel.Controls.Add(this.m_sntp1Edit);
			this.m_dataPanel.Controls.Add(this.m_gatewayEdit);
			this.m_dataPanel.Controls.Add(this.labelControl9);
			this.m_dataPanel.Controls.Add(this.labelControl7);
			this.m_dataPanel.Controls.Add(this.m_dns2Edit);
			this.m_dataPanel.Controls.Add(this.m_dns1Edit);
			this.m_dataPanel.Controls.Add(this.labelControl8);
			this.m_dataPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_dataPanel.Location = new System.Drawing.Point(0, 0);
			this.m_dataPanel.Name = "m_dataPanel";
			this.m_dataPanel.Size = new System.Drawing.Size(550, 268);
			this.m_dataPanel.TabIndex = 0;
			// 
			// m_sntp2NameTextEdit
			// 
			this.m_sntp2NameTextEdit.Location = new System.Drawing.Point(269, 235);
			this.m_sntp2NameTextEdit.Name = "m_sntp2NameTextEdit";
			this.m_sntp2NameTextEdit.Properties.Mask.EditMask = "[A-Za-z0-9\\.\\_\\-]{0,50}";
			this.m_sntp2NameTextEdit.Properties.Mask.IgnoreMaskBlank = false;
			this.m_sntp2NameTextEdit.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
			this.m_sntp2NameTextEdit.Properties.Mask.SaveLiteral = false;
			this.m_sntp2NameTextEdit.Properties.Mask.ShowPlaceHolders = false;
			this.m_sntp2NameTextEdit.Properties.MaxLength = 50;
			this.m_sntp2NameTextEdit.Size = new System.Drawing.Size(232, 20);
			this.m_sntp2NameTextEdit.TabIndex = 19;
			this.m_sntp2NameTextEdit.EditValueChanged += new System.EventHandler(this.OnControl_ValueChanged);
			// 
			// m_sntp1NameTextEdit
			// 
			this.m_sntp1NameTextEdit.Location = new System.Drawing.Point(269, 209);
			this.m_sntp1NameTextEdit.Name = "m_sntp1NameTextEdit";
			this.m_sntp1NameTextEdit.Properties.Mask.EditMask = "[A-Za-z0-9\\.\\_\\-]{0,50}";
			this.m_sntp1NameTextEdit.Properties.Mask.IgnoreMaskBlank = false;
			this.m_sntp1NameTextEdit.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
			this.m_sntp1NameTextEdit.Properties.Mask.SaveLiteral = false;
			this.m_sntp1NameTextEdit.Properties.Mask.ShowPlaceHolders = false;
			this.m_sntp1NameTextEdit.Properties.MaxLength = 50;
			this.m_sntp1NameTextEdit.Size = new System.Drawing.Size(232, 20);
			this.m_sntp1NameTextEdit.TabIndex = 16;
			this.m_sntp1NameTextEdit.EditValueChanged += new System.EventHandler(this.OnControl_ValueChanged);
			// 
			// m_nameTextEdit
			// 
			this.m_nameTextEdit.Location = new System.Drawing.Point(138, 5);
			this.m_nameTextEdit.Name = "m_nameTextEdit";
			this.m_nameTextEdit.Properties.Mask.EditMask = "[A-Za-z0-9 _-]{0,50}";
			this.m_nameTextEdit.Properties.Mask.IgnoreMaskBlank = false;
			this.m_nameTextEdit.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
			this.m_nameTextEdit.Properties.Mask.SaveLiteral = false;
			this.m_nameTextEdit.Properties.Mask.ShowPlaceHolders = false;
			this.m_nameTextEdit.Properties.MaxLength = 50;
			this.m_nameTextEdit.Size = new System.Drawing.Size(363, 20);
			this.m_nameTextEdit.TabIndex = 1;
			this.m_nameTextEdit.EditValueChanged += new System.EventHandler(this.OnControl_ValueChanged);
			// 
			// labelControl1
			// 
			this.labelControl1.Location = new System.Drawing.Point(10, 8);
			this.labelControl1.Name = "labelControl1";
			this.labelControl1.Size = new System.Drawing.Size(31, 13);
			this.labelControl1.TabIndex = 0;
			this.labelControl1.Text = "Name:";
			// 
			// labelControl3
			// 
			this.labelControl3.Location = new System.Drawing.Point(10, 45);
			this.labelControl3.Name = "labelControl3";
			this.labelControl3.Size = new System.Drawing.Size(67, 13);
			this.labelControl3.TabIndex = 2;
			this.labelControl3.Text = "DHCP (client):";
			// 
			// m_dhcpCheckEdit
			// 
			this.m_dhcpCheckEdit.Location = new System.Drawing.Point(136, 43);
			this.m_dhcpCheckEdit.Name = "m_dhcpCheckEdit";
			this.m_dhcpCheckEdit.Properties.Caption = Properties.Resources.String1;
			this.m_dhcpCheckEdit.Size = new System.Drawing.Size(24, 19);
			this.m_dhcpCheckEdit.TabIndex = 3;
			this.m_dhcpCheckEdit.EditValueChanged += new System.EventHandler(this.OnControl_ValueChanged);
			// 
			// labelControl4
			// 
			this.labelControl4.Location = new System.Drawing.Point(10, 79);
			this.labelControl4.Name = "labelControl4";
			this.labelControl4.Size = new System.Drawing.Size(56, 13);
			this.labelControl4.TabIndex = 4;
			this.labelControl4.Text = "IP Address:";
			// 
			// m_ipEdit
			// 
			this.m_ipEdit.EditValue = ((object)(resources.GetObject("m_ipEdit.EditValue")));
			this.m_ipEdit.Location = new System.Drawing.Point(136, 79);
			this.m_ipEdit.MaximumSize = new System.Drawing.Size(127, 20);
			this.m_ipEdit.MinimumSize = new System.Drawing.Size(127, 20);
			this.m_ipEdit.Name = "m_ipEdit";
			this.m_ipEdit.Size = new System.Drawing.Size(127, 20);
			this.m_ipEdit.TabIndex = 5;
			this.m_ipEdit.Value = ((System.Net.IPAddress)(resources.GetObject("m_ipEdit.Value")));
			this.m_ipEdit.ValueChanged += new System.EventHandler(this.OnControl_ValueChanged);
			// 
			// labelControl5
			// 
			this.labelControl5.Location = new System.Drawing.Point(10, 105);
			this.labelControl5.Name = "labelControl5";
			this.labelControl5.Size = new System.Drawing.Size(65, 13);
			this.labelControl5.TabIndex = 6;
			this.labelControl5.Text = "Subnet Mask:";
			// 
			// m_sntp2Edit
			// 
			this.m_sntp2Edit.EditValue = ((object)(resources.GetObject("m_sntp2Edit.EditValue")));
			this.m_errorProvider.SetIconPadding(this.m_sntp2Edit, 5);
			this.m_sntp2Edit.Location = new System.Drawing.Point(136, 235);
			this.m_sntp2Edit.MaximumSize = new System.Drawing.Size(127, 20);
			this.m_sntp2Edit.MinimumSize = new System.Drawing.Size(127, 20);
			this.m_sntp2Edit.Name = "m_sntp2Edit";
			this.m_sntp2Edit.Size = new System.Drawing.Size(127, 20);
			this.m_sntp2Edit.TabIndex = 18;
			this.m_sntp2Edit.Value = ((System.Net.IPAddress)(resources.GetObject("m_sntp2Edit.Value")));
			this.m_sntp2Edit.ValueChanged += new System.EventHandler(this.OnControl_ValueChanged);
			// 
			// m_subnetEdit
			// 
			this.m_subnetEdit.EditValue = ((object)(resources.GetObject("m_subnetEdit.EditValue")));
			this.m_subnetEdit.Location = new System.Drawing.Point(136, 105);
			this.m_subnetEdit.MaximumSize = new System.Drawing.Size(127, 20);
			this.m_subnetEdit.MinimumSize = new System.Drawing.Size(127, 20);
			this.m_subnetEdit.Name = "m_subnetEdit";
			this.m_subnetEdit.Size = new System.Drawing.Size(127, 20);
			this.m_subnetEdit.TabIndex = 7;
			this.m_subnetEdit.Value = ((System.Net.IPAddress)(resources.GetObject("m_subnetEdit.Value")));
			this.m_subnetEdit.ValueChanged += new System.EventHandler(this.OnControl_ValueChanged);
			// 
			// labelControl10
			// 
			this.labelControl10.Location = new System.Drawing.Point(10, 235);
			this.labelControl10.Name = "labelControl10";
			this.labelControl10.Size = new System.Drawing.Size(118, 13);
			this.labelControl10.TabIndex = 17;
			this.labelControl10.Text = "Secondary SNTP Server:";
			// 
			// labelControl6
			// 
			this.labelControl6.Location = new System.Drawing.Point(10, 131);
			this.labelControl6.Name = "labelControl6";
			this.labelControl6.Size = new System.Drawing.Size(85, 13);
			this.labelControl6.TabIndex = 8;
			this.labelControl6.Text = "Default Gateway:";
			// 
			// m_sntp1Edit
			// 
			this.m_sntp1Edit.EditValue = ((object)(resources.GetObject("m_sntp1Edit.EditValue")));
			this.m_errorProvider.SetIconPadding(this.m_sntp1Edit, 5);
			this.m_sntp1Edit.Location = new System.Drawing.Point(136, 209);
			this.m_sntp1Edit.MaximumSize = new System.Drawing.Size(127, 20);
			this.m_sntp1Edit.MinimumSize = new System.Drawing.Size(127, 20);
			this.m_sntp1Edit.Name = "m_sntp1Edit";
			this.m_sntp1Edit.Size = new System.Drawing.Size(127, 20);
			this.m_sntp1Edit.TabIndex = 15;
			this.m_sntp1Edit.Value = ((System.Net.IPAddress)(resources.GetObject("m_sntp1Edit.Value")));
			this.m_sntp1Edit.ValueChanged += new System.EventHandler(this.OnControl_ValueChanged);
			// 
			// m_gatewayEdit
			// 
			this.m_gatewayEdit.EditValue = ((object)(resources.GetObject("m_gatewayEdit.EditValue")));
			this.m_gatewayEdit.Location = new System.Drawing.Point(136, 131);
			this.m_gatewayEdit.MaximumSize = new System.Drawing.Size(127, 20);
			this.m_gatewayEdit.MinimumSize = new System.Drawing.Size(127, 20);
			this.m_gatewayEdit.Name = "m_gatewayEdit";
			this.m_gatewayEdit.Size = new System.Drawing.Size(127, 20);
			this.m_gatewayEdit.TabIndex = 9;
			this.m_gatewayEdit.Value = ((System.Net.IPAddress)(resources.GetObject("m_gatewayEdit.Value")));
			this.m_gatewayEdit.ValueChanged += new System.EventHandler(this.OnControl_ValueChanged);
			// 
			// labelControl9
			// 
			this.labelControl9.Location = new System.Drawing.Point(10, 209);
			this.labelControl9.Name = "labelControl9";
			this.labelControl9.Size = new System.Drawing.Size(103, 13);
			this.labelControl9.TabIndex = 14;
			this.labelControl9.Text = "Primary SNTP Server:";
			// 
			// labelControl7
			// 
			this.labelControl7.Location = new System.Drawing.Point(10, 157);
			this.labelControl7.Name = "labelControl7";
			this.labelControl7.Size = new System.Drawing.Size(94, 13);
			this.labelControl7.TabIndex = 10;
			this.labelControl7.Text = "Primary DNS Server:";
			// 
			// m_dns2Edit
			// 
			this.m_dns2Edit.EditValue = ((object)(resources.GetObject("m_dns2Edit.EditValue")));
			this.m_dns2Edit.Location = new System.Drawing.Point(136, 183);
			this.m_dns2Edit.MaximumSize = new System.Drawing.Size(127, 20);
			this.m_dns2Edit.MinimumSize = new System.Drawing.Size(127, 20);
			this.m_dns2Edit.Name = "m_dns2Edit";
			this.m_dns2Edit.Size = new System.Drawing.Size(127, 20);
			this.m_dns2Edit.TabIndex = 13;
			this.m_dns2Edit.Value = ((System.Net.IPAddress)(resources.GetObject("m_dns2Edit.Value")));
			this.m_dns2Edit.ValueChanged += new System.EventHandler(this.OnControl_ValueChanged);
			// 
			// m_dns1Edit
			// 
			this.m_dns1Edit.EditValue = ((object)(resources.GetObject("m_dns1Edit.EditValue")));
			this.m_dns1Edit.Location = new System.Drawing.Point(136, 157);
			this.m_dns1Edit.MaximumSize = new System.Drawing.Size(127, 20);
			this.m_dns1Edit.MinimumSize = new System.Drawing.Size(127, 20);
			this.m_dns1Edit.Name = "m_dns1Edit";
			this.m_dns1Edit.Size = new System.Drawing.Size(127, 20);
			this.m_dns1Edit.TabIndex = 11;
			this.m_dns1Edit.Value = ((System.Net.IPAddress)(resources.GetObject("m_dns1Edit.Value")));
			this.m_dns1Edit.ValueChanged += new System.EventHandler(this.OnControl_ValueChanged);
			// 
			// labelControl8
			// 
			this.labelControl8.Location = new System.Drawing.Point(10, 183);
			this.labelControl8.Name = "labelControl8";
			this.labelControl8.Size = new System.Drawing.Size(113, 13);
			this.labelControl8.TabIndex = 12;
			this.labelControl8.Text = "Secondary DNS Server:";
			// 
			// m_refreshButton
			// 
			this.m_refreshButton.Location = new System.Drawing.Point(91, 274);
			this.m_refreshButton.Name = "m_refreshButton";
			this.m_refreshButton.Size = new System.Drawing.Size(75, 23);
			this.m_refreshButton.TabIndex = 2;
			this.m_refreshButton.Text = "Refresh";
			this.m_refreshButton.Click += new System.EventHandler(this.OnRefreshButton_Click);
			// 
			// m_saveButton
			// 
			this.m_saveButton.Location = new System.Drawing.Point(172, 274);
			this.m_saveButton.Name = "m_saveButton";
			this.m_saveButton.Size = new System.Drawing.Size(75, 23);
			this.m_saveButton.TabIndex = 3;
			this.m_saveButton.Text = "&Save";
			this.m_saveButton.Click += new System.EventHandler(this.OnSaveButton_Click);
			// 
			// m_errorProvider
			// 
			this.m_errorProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
			this.m_errorProvider.ContainerControl = this;
			// 
			// DeviceEditor_Settings_Network
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.m_settingsPanel);
			this.Controls.Add(this.m_statusDividerLabel);
			this.Controls.Add(this.m_statusStrip);
			this.Name = "DeviceEditor_Settings_Network";
			this.Size = new System.Drawing.Size(550, 405);
			this.VisibleChanged += new System.EventHandler(this.OnUserControl_VisibleChanged);
			this.m_statusStrip.ResumeLayout(false);
			this.m_statusStrip.PerformLayout();
			this.m_settingsPanel.ResumeLayout(false);
			this.m_settingsPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_dataPanel)).EndInit();
			this.m_dataPanel.ResumeLayout(false);
			this.m_dataPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_sntp2NameTextEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_sntp1NameTextEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_nameTextEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_dhcpCheckEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_errorProvider)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		#endregion
	}
}
