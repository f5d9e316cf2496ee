using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using LORRIRIA.HeatNetOnline.Browser.Properties;

namespace LORRIRIA.HeatNetOnline.Browser
{
    internal partial class DeviceEditor_Settings_Server : DeviceEditor_Settings_Page
    {
        // PRIVATE CLASSES
        //
        // The TimeZoneComboItem class implements item objects that are add to the time zone
        // combo box.  Items can represent available system timezones, the "none" option, or
        // the "custom" option.  The display value of each item is determined by its
        // ToString() method.

        private class TimeZoneComboItem
        {
            // Represents the kind of time zone that this item contains.
            public enum ZoneKind
            {
                None        = 0,
                Standard    = 1,
                Custom      = 2,
            };

            private TimeZoneComboItem()
            {
            }

            public TimeZoneComboItem( int id, DeviceTimeZoneInfo info )
            {
                // A Standard item must carry zone data. Only None and Custom items, built through
                // the private constructor, have a null Info.
                if ( info == null ) throw ( new ArgumentNullException() );

                m_kind = ZoneKind.Standard;
                m_id = id;
                m_info = info;
            }

            public static TimeZoneComboItem None( int id )
            {
                return ( new TimeZoneComboItem() { m_id = id, m_kind = ZoneKind.None } );
            }

            public static TimeZoneComboItem Custom( int id )
            {
                return ( new TimeZoneComboItem() { m_id = id, m_kind = ZoneKind.Custom } );
            }

            public ZoneKind Kind { get { return ( m_kind ); } }

            public int ID { get { return ( m_id ); } }

            public DeviceTimeZoneInfo Info { get { return ( m_info ); } }

            public override string ToString()
            {
                switch ( m_kind )
                {
                    case ZoneKind.None:
                        return ( "(None)" );

                    case ZoneKind.Standard:
                        // Standard items show the zone's own name. The other kinds show fixed
                        // captions.
                        return ( m_info.Name );

                    case ZoneKind.Custom:
                        return ( "Custom" );

                    default:
                        return ( "---" );
                }
            }


            private ZoneKind m_kind;
            /// <summary>
            /// Items from the private constructor always get their ID set through the factory
            /// methods. -1 is never used as a combo index.
            /// </summary>
            private int m_id = -1;
            private DeviceTimeZoneInfo m_info;
        };

        // PUBLIC METHODS
        //
        // Initialize the page.

        public DeviceEditor_Settings_Server()
        {
            InitializeComponent();

            PopulateTimeZones();
            UpdateInterface();
        }

        // PUBLIC PROPERTIES
        //
        // Get/set the Device object referenced by this page.

        public Device Device
        {
            get { return ( m_device ); }

            set { SetDevice( value ); }
        }

        // Connect or disconnect from the device.

        public void Connect( ushort port )
        {
            // Port 0 is rejected. m_device must already be set, because its IPAddress is read
            // here.
            if ( port < 1 ) throw ( new ArgumentException() );

            m_connected = true;
            m_deviceEndPoint = new IPEndPoint( m_device.IPAddress, port );

            // Data is marked invalid until the new endpoint has been read successfully.
            m_dataValid.Value = false;
            UpdateInterface();

            // Refresh repaints the now-disabled panel before the asynchronous read begins.
            Refresh();

            ReadData();
        }

        public void Disconnect()
        {
            // Clearing m_dataValid disables the settings panel and makes GetSettingsChanged return
            // false until the next successful read.
            m_connected = false;
            m_dataValid.Value = false;
            UpdateInterface();
        }


        // DeviceEditor_Settings_Page Overrides
        //
        // Determine if the current settings have unsaved changes.

        public override bool SettingsChanged
        {
            get { return ( GetSettingsChanged() ); }
        }

        // Save the current settings.

        public override bool Save()
        {
            // Save the settings.

            return ( SaveData() );
        }


        // PRIVATE METHODS
        //
        // Store the current edit values for later comparison.

        private void CacheValues( EditValueList values )
        {
            values.Clear();
            // Entries are keyed by control Name. CacheValues and the WriteData lookup must use the
            // same keys.
            values[m_commissionedCheckEdit.Name] = m_commissionedCheckEdit.EditValue;
            values[m_timeZoneComboBoxEdit.Name] = m_timeZoneComboBoxEdit.EditValue;
            values[m_timeZoneEdit.Name] = m_timeZoneEdit.Value;
        }


        // Test for changes in settings.

        private bool GetSettingsChanged()
        {
            // Changes are reported only once a read has completed against a connected device.
            // Before that, m_values holds nothing meaningful to compare against.
            if ( !m_reading.Value && m_connected && m_dataValid.Value )
            {
                EditValueList values = new EditValueList();
                CacheValues( values );
                // Equality is checked per control name against the snapshot taken right after the
                // last successful read.
                return ( !m_values.Equals( values ) );
            }
            return ( false );
        }


        // Update the timezone combo box editor with a list of available system timezone names.

        private void PopulateTimeZones()
        {
            ReadOnlyCollection<TimeZoneInfo> timeZones = TimeZoneInfo.GetSystemTimeZones();

            int id = 0;
            m_timeZoneComboBoxEdit.Properties.Items.Add( TimeZoneComboItem.None( id++ ) );
            foreach ( TimeZoneInfo info in timeZones )
            {
                // Each system zone is converted to the device's representation, and its Key is
                // what ProcessGetResponse matches against.
                DeviceTimeZoneInfo deviceInfo = new DeviceTimeZoneInfo( info );
                m_timeZoneComboBoxEdit.Properties.Items.Add( new TimeZoneComboItem( id++, deviceInfo ) );
            }
            m_timeZoneComboBoxEdit.Properties.Items.Add( TimeZoneComboItem.Custom( id++ ) );

            // PopulateTimeZones always adds at least "(None)" and "Custom", so this selection
            // always happens and starts the page on "(None)".
            if ( m_timeZoneComboBoxEdit.Properties.Items.Count > 0 )
                m_timeZoneComboBoxEdit.SelectedIndex = 0;
        }


        // Process the server settings xml response.

        private void ProcessGetResponse( string xml )
        {
            try
            {
                StringReader stringReader = new StringReader( xml );
                XmlDocument doc = new XmlDocument();
                // With no resolver, the document loads without fetching any external DTD or
                // entity.
                doc.XmlResolver = null;
                doc.Load( stringReader );

                XmlNode wrapperElement = doc.DocumentElement;
                XmlNamespaceManager nsmgr = new XmlNamespaceManager( doc.NameTable );
                nsmgr.AddNamespace( "ns", "http://www.maker.example/heatnet" );
                // If any expected element is missing, the null node makes a later access throw.
                // The catch below shows the message, and m_dataValid stays false.
                XmlNode serverSettingsElement = wrapperElement.SelectSingleNode( "ns:serverSettings", nsmgr );
                XmlNode timeElement = serverSettingsElement.SelectSingleNode( "ns:time", nsmgr );
                XmlNode zoneElement = timeElement.SelectSingleNode( "ns:zone", nsmgr );
                XmlNode dstElement = timeElement.SelectSingleNode( "ns:dst", nsmgr );

                int commissioned = XmlHelper.GetValue( serverSettingsElement["commissioned"], 0 );
                // Any nonzero value counts as enabled.
                bool commissionedEnabled = ( ( commissioned == 0 ) ? false : true );
                m_commissionedCheckEdit.Checked = commissionedEnabled;

                int zoneEnabled = XmlHelper.GetValue( zoneElement["enabled"], 0 );
                bool zoneEnable = ( ( zoneEnabled == 0 ) ? false : true );
                Int32 zoneOffset = XmlHelper.GetValue( zoneElement["offset"], 0 );

                int dstEnabled = XmlHelper.GetValue( dstElement["enabled"], 0 );
                bool dstEnable = ( ( dstEnabled == 0 ) ? false : true );
                // The raw integer is cast into the enum without range checking. A missing element
                // yields mode 0.
                DeviceTimeZoneInfo.DSTTimeMode dstMode = (DeviceTimeZoneInfo.DSTTimeMode)( XmlHelper.GetValue( dstElement["mode"], 0 ) );
                Int32 dstOffset = XmlHelper.GetValue( dstElement["offset"], 0 );
                string dstStart = XmlHelper.GetValue( dstElement["start"], string.Empty );
                string dstEnd = XmlHelper.GetValue( dstElement["end"], string.Empty );

                // The key is built from the same fields as DeviceTimeZoneInfo.Key, so a device
                // setting can be matched to a system zone by value.
                string key = DeviceTimeZoneInfo.GenerateKey( zoneEnable, zoneOffset,
                    dstEnable, dstMode, dstOffset, dstStart, dstEnd );

                // Look for the selected time zone in our list and select the item if it exists.  Note
                // that we only select the first item that has this exact configuration (there might be
                // others).

                int firstIndex = -1;
                int matchCount = 0;
                int count = m_timeZoneComboBoxEdit.Properties.Items.Count;
                for ( int i = 0; i < count; ++i )
                {
                    TimeZoneComboItem timeZoneItem = ( m_timeZoneComboBoxEdit.Properties.Items[i] as TimeZoneComboItem );
                    // "(None)" and "Custom" items carry no Info and so are never matched. Only
                    // system zones take part in the key comparison.
                    if ( ( timeZoneItem != null ) && ( timeZoneItem.Info != null ) &&
                        timeZoneItem.Info.Key.Equals( key ) )
                    {
                        // matchCount tallies every zone sharing this configuration, but only the
                        // first one found is selected.
                        ++matchCount;

                        if ( firstIndex < 0 )
                            firstIndex = timeZoneItem.ID;
                    }
                }

                // If we don't have an exact match for the time zone configuration then select the
                // "none" option if the zone is disabled or otherwise select the "custom" option and
                // populate the edit values.

                if ( firstIndex < 0 )
                {
                    if ( !zoneEnable )
                    {
                        // Index 0 is always the "(None)" item, added first in PopulateTimeZones.
                        m_timeZoneComboBoxEdit.SelectedIndex = 0;
                        m_timeZoneEditPanel.Visible = false;
                    }
                    else
                    {
                        // The "Custom" item is always added last by PopulateTimeZones, so count -
                        // 1 selects it. If items are ever inserted after it, this index and the
                        // one in OnTimeZoneEditLabel_Click go wrong together.
                        m_timeZoneComboBoxEdit.SelectedIndex = count - 1;
                        m_timeZoneEditPanel.Visible = true;
                        // Custom values read from the device are shown read-only until the user
                        // edits them.
                        m_timeZoneEdit.EditEnabled = false;
                        m_timeZoneEdit.ZoneEnabled = zoneEnable;
                        m_timeZoneEdit.ZoneOffset = zoneOffset;
                        m_timeZoneEdit.DSTTimeMode = dstMode;
                        m_timeZoneEdit.DSTOffset = dstOffset;
                        m_timeZoneEdit.DSTStartTime = dstStart;
                        m_timeZoneEdit.DSTEndTime = dstEnd;
                    }
                }

                // Otherwise select the first matching item from the list.  Cache the time zone
                // details in the form.

                else
                {
                    // firstIndex holds the item's ID rather than its loop index. This works
                    // because PopulateTimeZones hands out IDs 0, 1, 2… in the same order it adds
                    // items, so each ID equals its combo index.
                    m_timeZoneComboBoxEdit.SelectedIndex = firstIndex;
                    m_timeZoneEditPanel.Visible = true;
                    m_timeZoneEdit.EditEnabled = false;
                }
                // This is the only place m_dataValid becomes true. Setting it ends the retry loop
                // in ReadDataThread. If parsing throws, the flag stays false and another attempt
                // is made.
                m_dataValid.Value = true;

                // Cache the new values for later comparison.

                CacheValues( m_values );

                // An empty status clears any error icon left by an earlier failed attempt.
                SetStatusText( "" );
            }
            catch ( Exception ex )
            {
                // Parse failures are reported in the status strip instead of being thrown, because
                // this runs as a marshalled call from the read thread.
                SetErrorText( ex.Message );
            }
        }


        // Read device data.

        private void ReadData()
        {
            // Reads are skipped while the page is hidden. OnUserControl_VisibleChanged calls
            // ReadData again when the page is shown.
            if ( !Visible )
                return;
            if ( !m_connected )
                return;

            // Create a thread to read the data so as not to tie up the UI thread.  The
            //thread must be marked to background so that it doesn't prevent the main application
            // from shutting down, if the application should terminate while the device is not connected.
            ThreadStart del = new ThreadStart( ReadDataThread );
            // IsBackground lets the process exit even while this thread is still retrying or
            // sleeping.
            new Thread( del ) { IsBackground = true }.Start();
        }


        // Create a local task/thread for reading the device data.

        private void ReadDataThread()
        {
            // Marshall access to SetCursor() through the user interface thread.

            Action<Cursor> setCursorDel = SetCursor;

            // Marshall access to SetStatusText() through the user interface thread.

            Action<string> setStatusTextDel = SetStatusText;

            // Marshall access to SetProgress() through the user interface thread.

            Action<bool, ProgressBarStyle, int> setProgressDel = SetProgress;

            // Marshall access to SetErrorText() through the user interface thread.

            Action<string> setErrorTextDel = SetErrorText;

            // Marshall access to ProcessGetResponse() through the user interface thread.

            Action<string> processGetResponseDel = ProcessGetResponse;

            // Marshall access to UpdateInterface() through the user interface thread.

            Action updateInterfaceDel = UpdateInterface;

            // Both flags are set before UpdateInterface runs. This disables the settings panel and
            // makes GetSettingsChanged return false while the read is in flight, so Save stays
            // disabled.
            m_dataValid.Value = false;
            m_reading.Value = true;
            // Every UI change from this worker thread goes through ControlHelper.TryInvoke so that
            // it runs on the control's thread.
            ControlHelper.TryInvoke( this, updateInterfaceDel );

            ControlHelper.TryInvoke( this, setStatusTextDel, "Reading Data..." );
            ControlHelper.TryInvoke( this, setProgressDel, true, ProgressBarStyle.Marquee, 100 );

            try
            {
                ControlHelper.TryInvoke( this, setCursorDel, Cursors.WaitCursor );

                // Make up to 3 attempts to read the device values.  Stop trying as soon
                // as we get a valid response.

                for ( int retry = 1; retry <= 3; ++retry )
                {
                    string xmlFile, errorText;
                    if ( DeviceWebServerHelper.ReadXml( m_deviceEndPoint, "GetServerSettings.xml", string.Empty,
                        DeviceWebServer.ServerCredential, out xmlFile, out errorText ) )
                    {
                        ControlHelper.TryInvoke( this, processGetResponseDel, xmlFile );
                    }
                    else
                    {
                        ControlHelper.TryInvoke( this, setErrorTextDel, errorText );
                    }

                    // A failed read, or a response that could not be parsed, leaves m_dataValid
                    // false and triggers the next retry. After three failures the loop ends with
                    // the data still invalid and the last error shown.
                    if ( m_dataValid.Value || retry == 3 )
                        break;
                    ControlHelper.TryInvoke( this, setStatusTextDel, string.Format( "Reading Data (retry #{0})...", retry ) );
                    Thread.Sleep( 1000 );
                }
            }
            finally
            {
                // The cursor is reset in finally so an exception inside the loop cannot leave the
                // wait cursor showing.
                ControlHelper.TryInvoke( this, setCursorDel, Cursors.Default );
            }

            // Refresh the interface.

            m_reading.Value = false;
            ControlHelper.TryInvoke( this, updateInterfaceDel );
            ControlHelper.TryInvoke( this, setProgressDel, false, ProgressBarStyle.Marquee, 0 );
        }


        // Save the current device settings.

        private bool SaveData()
        {
            // ReadData returns at once and reads on a worker thread, so the form is updated some
            // time after this method returns.
            try
            {
                // Write the data.

                if ( !WriteData() )
                    return ( false );

                // Read it back so that the form gets updated.

                ReadData();

                // Success!

                return ( true );
            }
            catch ( Exception ex )
            {
                Program.MessageBox.ShowError( ex.Message );
                return ( false );
            }
        }


        // Update the user interface cursor.

        private void SetCursor( Cursor cursor )
        {
            Cursor = cursor;
        }


        // Set the Device object referenced by this page.

        private void SetDevice( Device value )
        {
            // Assigning the same device does nothing. A null device disconnects the page.
            // Otherwise a new read starts only when DeviceHelper reports a network change, from
            // the new address when the page is connected.
            if ( m_device == value ) return;
            bool connectionChanged = DeviceHelper.NetworkChanged( m_device, value );
            m_device = value;
            if ( m_device == null ) Disconnect();
            else if ( connectionChanged )
            {
                if ( m_connected ) m_deviceEndPoint = new IPEndPoint( m_device.IPAddress, m_deviceEndPoint.Port );
                ReadData();
            }

            UpdateInterface();
        }


        // Set the displayed error text.

        private void SetErrorText( string error )
        {
            // A null or empty error clears both the icon and the text, which is how the error
            // display gets reset.
            if ( string.IsNullOrEmpty( error ) )
                m_statusLabel.Image = null;
            else
                m_statusLabel.Image = Resources.error;

            m_statusLabel.Text = error;
            m_statusStrip.Refresh();
        }

        // Update the progress bar control.

        private void SetProgress( bool visible, ProgressBarStyle style, int value )
        {
            m_progressBar.Style = style;
            // The value is clamped into the bar's range before assignment. With Minimum 0 and
            // Maximum 100, a request of 150 becomes 100 and -5 becomes 0.
            value = Math.Max( m_progressBar.Minimum, value );
            value = Math.Min( m_progressBar.Maximum, value );
            m_progressBar.Value = value;
            m_progressBar.Visible = visible;
            m_progressBar.ProgressBar.Refresh();
        }


        // Set the displayed status text.

        private void SetStatusText( string status )
        {
            m_statusLabel.Image = null;
            m_statusLabel.Text = status;
            m_statusStrip.Refresh();
        }


        // Enable control accordingly.

        private void UpdateInterface()
        {
            bool reading = m_reading.Value;

            // The settings stay disabled until a read has succeeded, so the user cannot edit
            // values that did not come from the device.
            m_timeZonePanel.Enabled = m_dataValid.Value;
            m_defaultsButton.Enabled = !reading;
            m_refreshButton.Enabled = !reading;
            // Save is enabled only when a completed read exists and the current values differ from
            // it.
            m_saveButton.Enabled = GetSettingsChanged();
        }


        // Write all of the settings to the device; true when the device took them.

        private bool WriteData()
        {
            bool success = false;
            try
            {
                SetStatusText( "Writing Data..." );
                SetProgress( true, ProgressBarStyle.Marquee, 100 );
                using ( new AutoWaitCursor( this ) )
                {
                    // Build the query string.

                    StringBuilder queryString = new StringBuilder( 1000 );
                    // ts is the last four decimal digits of the current tick count, in the range
                    // 0..9999. For example, Ticks ending in ...45231234 give "ts=1234", so the
                    // query changes from one write to the next.
                    queryString.AppendFormat( "ts={0}", DateTime.Now.Ticks % 10000L );
                    queryString.AppendFormat( "&commissioned={0}", m_commissionedCheckEdit.Checked ? 1 : 0 );

                    // Determine if the time zone settings have changed.

                    if ( !m_values[m_timeZoneComboBoxEdit.Name].Equals( m_timeZoneComboBoxEdit.EditValue ) ||
                        !m_values[m_timeZoneEdit.Name].Equals( m_timeZoneEdit.Value ) )
                    {
                        // Set the time zone value.

                        DeviceTimeZoneInfo timeZone = null;
                        // Time zone fields are added to the query only when the combo value or the
                        // editor's values differ from those cached at the last read. Otherwise the
                        // device receives just ts and commissioned.
                        TimeZoneComboItem timeZoneItem = ( m_timeZoneComboBoxEdit.SelectedItem as TimeZoneComboItem );
                        if ( timeZoneItem != null ) timeZone = timeZoneItem.Info;
                        // "Custom" writes what the editor holds. "(None)" has a null Info and
                        // writes a disabled zone with zero offsets and empty DST start and end
                        // times.
                        if ( ( timeZoneItem != null ) && ( timeZoneItem.Kind == TimeZoneComboItem.ZoneKind.Custom ) )
                        {
                            queryString.AppendFormat( @"&time.zone.enabled={0}", m_timeZoneEdit.ZoneEnabled ? 1 : 0 );
                            queryString.AppendFormat( @"&time.zone.offset={0}", m_timeZoneEdit.ZoneOffset );
                            queryString.AppendFormat( @"&time.dst.enabled={0}", m_timeZoneEdit.DSTEnabled ? 1 : 0 );
                            queryString.AppendFormat( @"&time.dst.mode={0}", (byte)m_timeZoneEdit.DSTTimeMode );
                            queryString.AppendFormat( @"&time.dst.offset={0}", m_timeZoneEdit.DSTOffset );
                            queryString.AppendFormat( @"&time.dst.start={0}", m_timeZoneEdit.DSTStartTime );
                            queryString.AppendFormat( @"&time.dst.end={0}", m_timeZoneEdit.DSTEndTime );
                        }
                        else if ( timeZone == null )
                        {
                            queryString.Append( @"&time.zone.enabled=0" );
                            queryString.AppendFormat( @"&time.zone.offset=0" );
                            queryString.AppendFormat( @"&time.dst.enabled=0" );
                            queryString.AppendFormat( @"&time.dst.mode=0" );
                            queryString.AppendFormat( @"&time.dst.offset=0" );
                            queryString.AppendFormat( @"&time.dst.start=" );
                            queryString.AppendFormat( @"&time.dst.end=" );
                        }
                        else
                        {
                            queryString.AppendFormat( @"&time.zone.enabled={0}", timeZone.ZoneEnabled ? 1 : 0 );
                            queryString.AppendFormat( @"&time.zone.offset={0}", timeZone.ZoneOffset );
                            queryString.AppendFormat( @"&time.dst.enabled={0}", timeZone.DSTEnabled ? 1 : 0 );
                            // DSTMode is sent as its numeric byte value, matching the integer that
                            // ProcessGetResponse casts back into the enum.
                            queryString.AppendFormat( @"&time.dst.mode={0}", (byte)timeZone.DSTMode );
                            queryString.AppendFormat( @"&time.dst.offset={0}", timeZone.DSTOffset );
                            queryString.AppendFormat( @"&time.dst.start={0}", timeZone.DSTStartTime.Value );
                            queryString.AppendFormat( @"&time.dst.end={0}", timeZone.DSTEndTime.Value );
                        }
                    }

                    // Write server settings file to the device.

                    string query = queryString.ToString();
                    string xmlFile, errorText;
                    if ( DeviceWebServerHelper.ReadXml( m_deviceEndPoint, "SetServerSettings.xml", query,
                        DeviceWebServer.ServerCredential, out xmlFile, out errorText ) )
                    {
                        SetStatusText( "" );
                        success = true;
                    }
                    else
                    {
                        SetErrorText( errorText );
                    }
                }
            }
            catch ( Exception ex )
            {
                SetErrorText( ex.Message );
            }
            SetProgress( false, ProgressBarStyle.Marquee, 0 );
            return ( success );
        }


        // Control value has changed.

        private void OnControl_ValueChanged( object sender, EventArgs e )
        {
            UpdateInterface();
        }


        // Restore default values.

        private void OnDefaultsButton_Click( object sender, EventArgs e )
        {
            // Index 0 is the "(None)" item. Selecting it fires SelectedIndexChanged, which hides
            // the edit panel and pencil label.
            m_timeZoneComboBoxEdit.SelectedIndex = 0;   // None.
        }


        // Refresh button was clicked.

        private void OnRefreshButton_Click( object sender, EventArgs e )
        {
            ReadData();
        }


        // Save button was clicked.

        private void OnSaveButton_Click( object sender, EventArgs e )
        {
            SaveData();
        }


        // Edit control value has changed.

        private void OnTimeZoneEdit_ValueChanged( object sender, EventArgs e )
        {
            UpdateInterface();
        }


        // Time zone selection has changed.

        private void OnTimeZoneComboBoxEdit_SelectedIndexChanged( object sender, EventArgs e )
        {
            if ( m_timeZoneComboBoxEdit.SelectedIndex < 0 ) return;
            TimeZoneComboItem timeZoneItem = ( m_timeZoneComboBoxEdit.SelectedItem as TimeZoneComboItem );
            if ( timeZoneItem == null ) return;

            switch ( timeZoneItem.Kind )
            {
                default:
                    break;

                // Nothing:
                //
                // Hide the edit field and edit label.

                case TimeZoneComboItem.ZoneKind.None:
                    m_timeZoneEditPanel.Visible = false;
                    m_timeZoneEditLabel.Visible = false;
                    break;

                // Standard:
                //
                // Show the edit field but disable editing fields.  Show the edit pencil
                // label for editing the field.

                case TimeZoneComboItem.ZoneKind.Standard:
                    // Standard zones are shown read-only. Clicking the pencil label switches to
                    // Custom, keeping the values just loaded into the editor.
                    m_timeZoneEditPanel.Visible = false;
                    m_timeZoneEditPanel.Visible = true;
                    m_timeZoneEdit.EditEnabled = false;

                    DeviceTimeZoneInfo info = timeZoneItem.Info;
                    m_timeZoneEdit.ZoneEnabled = info.ZoneEnabled;
                    m_timeZoneEdit.ZoneOffset = info.ZoneOffset;
                    m_timeZoneEdit.DSTOffset = info.DSTOffset;
                    m_timeZoneEdit.DSTTimeMode = info.DSTMode;
                    m_timeZoneEdit.DSTStartTime = info.DSTStartTime.ToString();
                    m_timeZoneEdit.DSTEndTime = info.DSTEndTime.ToString();
                    m_timeZoneEditLabel.Visible = true;
                    break;

                // Custom:
                //
                // Show the edit field and enable editing fields.  Hide the edit pencil label
                // so the fields aren't accidentally reset to the standard values.

                case TimeZoneComboItem.ZoneKind.Custom:
                    // Custom keeps whatever values are already in the editor, so the fields of the
                    // zone selected before become the starting point for editing.
                    m_timeZoneEditPanel.Visible = true;
                    m_timeZoneEdit.EditEnabled = true;
                    m_timeZoneEditLabel.Visible = false;
                    break;
            }
        }


        // The visibility of control has changed.

        private void OnUserControl_VisibleChanged( object sender, EventArgs e )
        {
            // Refresh the data if control is visible.

            ReadData();
        }

        // The time zone edit pencil image was clicked.
        
        private void OnTimeZoneEditLabel_Click( object sender, EventArgs e )
        {
            // The "Custom" item is the last entry added by PopulateTimeZones. With N system zones
            // there are N + 2 items, so index N + 1 is Custom.
            int index = m_timeZoneComboBoxEdit.Properties.Items.Count;
            m_timeZoneComboBoxEdit.SelectedIndex = ( index - 1 );         // "Custom"
        }


        private ThreadSafeFlag m_reading = new ThreadSafeFlag( false );
        private ThreadSafeFlag m_dataValid = new ThreadSafeFlag( false );

        private EditValueList m_values = new EditValueList();

        private bool m_connected = false;
        private IPEndPoint m_deviceEndPoint = null;

        private Device m_device = null;
    }
}
