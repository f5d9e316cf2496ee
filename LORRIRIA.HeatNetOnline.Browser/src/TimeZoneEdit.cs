/*
 * A DevExpress user control for editing a device time zone: an enabled flag, a zone offset, a DST
 * mode picked from a combo box, a DST offset, and DST start and end times. The start and end times
 * have two editor pairs stacked at the same position: month/day editors for the fixed mode and
 * month/week/weekday editors for the floating mode. UpdateInterface shows the pair for the current
 * mode and sets which editors are enabled from ZoneEnabled and EditEnabled. Every child editor's
 * change event goes through OnEditValueChanged, which refreshes the interface and then raises
 * ValueChanged. DSTStartTime and DSTEndTime read and parse through whichever pair matches the
 * current mode, so DSTTimeMode must be set before them.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace LORRIRIA.HeatNetOnline.Browser
{
    public sealed class TimeZoneEdit : DevExpress.XtraEditors.XtraUserControl
    {
        /// <summary>
        /// Raised after any child editor changes, once the interface has been refreshed; exceptions
        /// from subscribers are swallowed.
        /// </summary>
        public event EventHandler ValueChanged;

        /// <summary>
        /// Starts false, so a new control is view-only and every editor stays disabled until
        /// EditEnabled is set to true.
        /// </summary>
        private bool m_editEnabled;
        private DevExpress.XtraEditors.LabelControl m_zoneEnabledLabel;
        private DevExpress.XtraEditors.CheckEdit m_zoneEnabledEdit;
        private DevExpress.XtraEditors.SpinEdit m_zoneOffsetEdit;
        private DevExpress.XtraEditors.LabelControl m_zoneOffsetLabel;
        private DevExpress.XtraEditors.LabelControl m_dstModeLabel;
        private DevExpress.XtraEditors.LabelControl m_dstStartTimeLabel;
        private DevExpress.XtraEditors.ComboBoxEdit m_dstModeEdit;
        private MonthDayTimeEdit m_fixedStartTimeEdit;
        private MonthDayTimeEdit m_fixedEndTimeEdit;
        private MonthWeekDayTimeEdit m_floatingStartTimeEdit;
        private MonthWeekDayTimeEdit m_floatingEndTimeEdit;
        private DevExpress.XtraEditors.GroupControl m_dstGroupControl;
        private DevExpress.XtraEditors.LabelControl m_dstEndTimeLabel;
        private DevExpress.XtraEditors.LabelControl m_dstOffsetLabel;
        private DevExpress.XtraEditors.SpinEdit m_dstOffsetEdit;
        private System.ComponentModel.IContainer components;

        // Constructors
        public TimeZoneEdit()
        {
            InitializeComponent();

            // Setup defaults
            m_zoneOffsetEdit.Properties.MinValue = -86400m;
            // These ranges are applied after InitializeComponent, so they replace any limits from
            // the designer for both offset spinners.
            m_zoneOffsetEdit.Properties.MaxValue = 86400m;
            m_dstOffsetEdit.Properties.MinValue = -86400m;
            m_dstOffsetEdit.Properties.MaxValue = 86400m;
            // Index 0 is the first combo item, "None (disabled)"; the DSTTimeMode getter casts
            // this index straight to the enum.
            m_dstModeEdit.SelectedIndex = 0;
            // Move floating dst edits on top of fixed dst edits
            m_floatingStartTimeEdit.Visible = false;
            // The floating editors sit over the fixed ones and start hidden; UpdateInterface later
            // makes exactly one pair visible.
            m_floatingStartTimeEdit.Top = m_fixedStartTimeEdit.Top;
            m_floatingEndTimeEdit.Visible = false;
            m_floatingEndTimeEdit.Top = m_fixedEndTimeEdit.Top;
            // Setup group box
            m_dstGroupControl.Width = m_floatingStartTimeEdit.Right + m_dstStartTimeLabel.Left;
            m_dstGroupControl.Height = m_floatingEndTimeEdit.Bottom + 10;

            // Applies the initial enabled state, which disables everything because m_editEnabled
            // is still false.
            UpdateInterface();
        }


        // Implementation
        private string GetDSTEndTime(
            )
        {
            // The switch picks the editor pair for the current mode and returns its value's
            // ToString. None and any undefined mode give an empty string.
            switch (DSTTimeMode)
            {
                case DeviceTimeZoneInfo.DSTTimeMode.None: return String.Empty;
                case DeviceTimeZoneInfo.DSTTimeMode.Fixed: return m_fixedEndTimeEdit.Value.ToString();
                case DeviceTimeZoneInfo.DSTTimeMode.Floating: return m_floatingEndTimeEdit.Value.ToString();
                default: return String.Empty;
            }
        }

        private string GetDSTStartTime(
            )
        {
            switch (DSTTimeMode)
            {
                case DeviceTimeZoneInfo.DSTTimeMode.None: return String.Empty;
                case DeviceTimeZoneInfo.DSTTimeMode.Fixed: return m_fixedStartTimeEdit.Value.ToString();
                case DeviceTimeZoneInfo.DSTTimeMode.Floating: return m_floatingStartTimeEdit.Value.ToString();
                default: return String.Empty;
            }
        }

        /// <summary>
        /// Every resize snaps the control back to the DST group box's right and bottom edges, plus
        /// the border size (the gap between outer and client size). The control cannot be
        /// stretched.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            Width = m_dstGroupControl.Width + (Width - ClientSize.Width);
            Height = m_dstGroupControl.Bottom + (Height - ClientSize.Height);
        }

        private void OnValueChanged(
            )
        {
            try
            {
                // The catch-all means a failing subscriber cannot break the chain of editor events
                // that called this.
                if (ValueChanged != null) ValueChanged(this, new EventArgs());
            }
            catch
            {
            }
        }

        /// <summary>
        /// The interface is refreshed before the event is raised, so subscribers see the new
        /// visibility and enabled states.
        /// </summary>
        private void OnEditValueChanged(
            )
        {
            UpdateInterface();
            OnValueChanged();
        }

        /// <summary>
        /// The eight editor handlers below are wired in InitializeComponent. Each one only forwards
        /// to OnEditValueChanged.
        /// </summary>
        private void OnZoneEnabledEdit_CheckedChanged(object sender, EventArgs e)
        {
            OnEditValueChanged();
        }

        private void OnDSTModeEdit_SelectedIndexChanged(object sender, EventArgs e)
        {
            OnEditValueChanged();
        }

        private void OnZoneOffsetEdit_EditValueChanged(object sender, EventArgs e)
        {
            OnEditValueChanged();
        }

        private void OnDSTOffsetEdit_EditValueChanged(object sender, EventArgs e)
        {
            OnEditValueChanged();
        }

        private void OnFixedStartTimeEdit_ValueChanged(object sender, EventArgs e)
        {
            OnEditValueChanged();
        }

        private void OnFixedEndTimeEdit_ValueChanged(object sender, EventArgs e)
        {
            OnEditValueChanged();
        }

        private void OnFloatingStartTimeEdit_ValueChanged(object sender, EventArgs e)
        {
            OnEditValueChanged();
        }

        private void OnFloatingEndTimeEdit_ValueChanged(object sender, EventArgs e)
        {
            OnEditValueChanged();
        }

        private void SetDSTControlsEnabled(
            bool enabled
            )
        {
            // This covers every non-label child of the group: the mode combo, the DST offset and
            // all four time editors. UpdateInterface then overrides the time editors according to
            // the mode.
            foreach (Control control in m_dstGroupControl.Controls)
            {
                if (control is DevExpress.XtraEditors.LabelControl) continue;
                control.Enabled = enabled;
            }
        }

        /// <summary>
        /// The string is parsed with the type that matches the current mode. If parsing fails, the
        /// editor keeps its old value. In None mode the value is ignored.
        /// </summary>
        private void SetDSTEndTime(
            string value
            )
        {
            switch (DSTTimeMode)
            {
                case DeviceTimeZoneInfo.DSTTimeMode.None: return; 
                case DeviceTimeZoneInfo.DSTTimeMode.Fixed:
                    {
                        MonthDayTime dstEndTime;
                        if (MonthDayTime.TryParse(value, out dstEndTime)) m_fixedEndTimeEdit.Value = dstEndTime;
                        break;
                    }
                case DeviceTimeZoneInfo.DSTTimeMode.Floating:
                    {
                        MonthWeekDayTime dstEndTime;
                        if (MonthWeekDayTime.TryParse(value, out dstEndTime)) m_floatingEndTimeEdit.Value = dstEndTime;
                        break;
                    }
            }
        }

        /// <summary>
        /// Same as SetDSTEndTime, but for the start-time pair.
        /// </summary>
        private void SetDSTStartTime(
            string value
            )
        {
            switch (DSTTimeMode)
            {
                case DeviceTimeZoneInfo.DSTTimeMode.None: return;
                case DeviceTimeZoneInfo.DSTTimeMode.Fixed:
                    {
                        MonthDayTime dstStartTime;
                        if (MonthDayTime.TryParse(value, out dstStartTime)) m_fixedStartTimeEdit.Value = dstStartTime;
                        break;
                    }
                case DeviceTimeZoneInfo.DSTTimeMode.Floating:
                    {
                        MonthWeekDayTime dstStartTime;
                        if (MonthWeekDayTime.TryParse(value, out dstStartTime)) m_floatingStartTimeEdit.Value = dstStartTime;
                        break;
                    }
            }
        }

        private void SetEditEnabled(bool value)
        {
            // Returning early when the value is unchanged skips a needless refresh of the
            // interface.
            if (m_editEnabled == value) return;

            m_editEnabled = value;
            UpdateInterface();
        }

        private void UpdateInterface(
            )
        {
            // Enabled is false if this control is in view only mode
            m_zoneEnabledEdit.Enabled = m_editEnabled;

            // When the zone is off, its offset and the whole DST group are disabled, whatever the
            // edit mode.
            if (!ZoneEnabled)
            {
                m_zoneOffsetEdit.Enabled = false;

                SetDSTControlsEnabled(false);
            }
            else
            {
                // When the zone is on, the offset and the DST controls follow the edit mode. The
                // switch below then narrows this to the time editors for the selected mode.
                m_zoneOffsetEdit.Enabled = m_editEnabled;

                SetDSTControlsEnabled(m_editEnabled);

                switch (DSTTimeMode)
                {
                    // In None mode the fixed pair stays visible but disabled, so the group shows
                    // empty placeholders.
                    case DeviceTimeZoneInfo.DSTTimeMode.None:
                        {
                            // No DST
                            m_floatingStartTimeEdit.Visible = false;
                            m_floatingEndTimeEdit.Visible = false;
                            m_fixedStartTimeEdit.Enabled = false;
                            m_fixedEndTimeEdit.Enabled = false;
                            m_fixedStartTimeEdit.Visible = true;
                            m_fixedEndTimeEdit.Visible = true;
                            break;
                        }
                    case DeviceTimeZoneInfo.DSTTimeMode.Fixed:
                        {
                            // Fixed DST
                            m_floatingStartTimeEdit.Visible = false;
                            m_floatingEndTimeEdit.Visible = false;
                            m_floatingStartTimeEdit.Enabled = false;
                            m_floatingEndTimeEdit.Enabled = false;
                            m_fixedStartTimeEdit.Enabled = m_editEnabled;
                            m_fixedEndTimeEdit.Enabled = m_editEnabled;
                            m_fixedStartTimeEdit.Visible = true;
                            m_fixedEndTimeEdit.Visible = true;
                            break;
                        }
                    case DeviceTimeZoneInfo.DSTTimeMode.Floating:
                        {
                            // Floating DST
                            m_fixedStartTimeEdit.Visible = false;
                            m_fixedEndTimeEdit.Visible = false;
                            m_fixedStartTimeEdit.Enabled = false;
                            m_fixedEndTimeEdit.Enabled = false;
                            m_floatingStartTimeEdit.Enabled = m_editEnabled;
                            m_floatingEndTimeEdit.Enabled = m_editEnabled;
                            m_floatingStartTimeEdit.Visible = true;
                            m_floatingEndTimeEdit.Visible = true;
                            break;
                        }
                }
            }
        }

        // Properties
        public bool ZoneEnabled
        {
            get { return m_zoneEnabledEdit.Checked; }
            set
            {
                m_zoneEnabledEdit.Checked = value;
                // If the checked state really changes, the wired CheckedChanged handler also runs,
                // which raises ValueChanged. UpdateInterface runs here either way.
                UpdateInterface();
            }
        }

        public int ZoneOffset
        {
            // Casting decimal to int truncates toward zero, so 3600.7 reads back as 3600.
            get { return (int)m_zoneOffsetEdit.Value; }
            set { m_zoneOffsetEdit.Value = (decimal)value; }
        }

        public bool DSTEnabled
        {
            // True for any item after the first. No selection (index -1) gives false.
            get { return m_dstModeEdit.SelectedIndex > 0; }
        }

        public DeviceTimeZoneInfo.DSTTimeMode DSTTimeMode
        {
            // The mapping depends on the combo items being in the same order as the enum values.
            get { return (DeviceTimeZoneInfo.DSTTimeMode)(byte)m_dstModeEdit.SelectedIndex; }
            set
            {
                // Values that are not defined in the enum throw. A valid value selects the item at
                // that index, and a real change raises SelectedIndexChanged.
                if (!Enum.IsDefined(typeof(DeviceTimeZoneInfo.DSTTimeMode), value)) throw new ArgumentException();
                m_dstModeEdit.SelectedIndex = (int)value;
            }
        }

        public int DSTOffset
        {
            get { return (int)m_dstOffsetEdit.Value; }
            set { m_dstOffsetEdit.Value = (decimal)value; }
        }

        /// <summary>
        /// The result depends on DSTTimeMode at the moment of the call. After the mode changes, a
        /// previously set time is read from the other editor pair.
        /// </summary>
        public string DSTEndTime
        {
            get { return GetDSTEndTime(); }
            set { SetDSTEndTime(value); }
        }

        public string DSTStartTime
        {
            get { return GetDSTStartTime(); }
            set { SetDSTStartTime(value); }
        }

        /// <summary>
        /// Setting this refreshes the interface but does not raise ValueChanged.
        /// </summary>
        public bool EditEnabled
        {
            get { return m_editEnabled; }
            set { SetEditEnabled(value); }
        }

        public string Value
        {
            // With the zone on, offset 3600, mode None and DST offset 0, this gives
            // "True,3600,None,0,,". The last two fields are empty because no DST times apply in
            // None mode.
            get { return String.Format("{0},{1},{2},{3},{4},{5}", ZoneEnabled, ZoneOffset, DSTTimeMode, DSTOffset, DSTStartTime, DSTEndTime); }
        }

        // Overridden methods
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer's component container before the base class disposes the
            // controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            MonthWeekDayTime monthWeekDayTime1 = new MonthWeekDayTime();
            MonthWeekDayTime monthWeekDayTime2 = new MonthWeekDayTime();
            MonthWeekDayTime monthWeekDayTime3 = new MonthWeekDayTime();
            MonthWeekDayTime monthWeekDayTime4 = new MonthWeekDayTime();
            MonthDayTime monthDayTime1 = new MonthDayTime();
            MonthDayTime monthDayTime2 = new MonthDayTime();
            MonthDayTime monthDayTime3 = new MonthDayTime();
            MonthDayTime monthDayTime4 = new MonthDayTime();
            this.m_zoneEnabledLabel = new DevExpress.XtraEditors.LabelControl();
            this.m_zoneEnabledEdit = new DevExpress.XtraEditors.CheckEdit();
            this.m_zoneOffsetEdit = new DevExpress.XtraEditors.SpinEdit();
            this.m_zoneOffsetLabel = new DevExpress.XtraEditors.LabelControl();
            this.m_dstModeLabel = new DevExpress.XtraEditors.LabelControl();
            this.m_dstStartTimeLabel = new DevExpress.XtraEditors.LabelControl();
            this.m_dstModeEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.m_dstGroupControl = new DevExpress.XtraEditors.GroupControl();
            this.m_dstOffsetLabel = new DevExpress.XtraEditors.LabelControl();
            this.m_dstOffsetEdit = new DevExpress.XtraEditors.SpinEdit();
            this.m_dstEndTimeLabel = new DevExpress.XtraEditors.LabelControl();
            this.m_floatingEndTimeEdit = new MonthWeekDayTimeEdit();
            this.m_floatingStartTimeEdit = new MonthWeekDayTimeEdit();
            this.m_fixedEndTimeEdit = new MonthDayTimeEdit();
            this.m_fixedStartTimeEdit = new MonthDayTimeEdit();
            ((System.ComponentModel.ISupportInitialize)(this.m_zoneEnabledEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_zoneOffsetEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_dstModeEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_dstGroupControl)).BeginInit();
            this.m_dstGroupControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_dstOffsetEdit.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // m_zoneEnabledLabel
            // 
            this.m_zoneEnabledLabel.Location = new System.Drawing.Point(0, 9);
            this.m_zoneEnabledLabel.Name = "m_zoneEnabledLabel";
            this.m_zoneEnabledLabel.Size = new System.Drawing.Size(42, 13);
            this.m_zoneEnabledLabel.TabIndex = 0;
            this.m_zoneEnabledLabel.Text = "Enabled:";
            // 
            // m_zoneEnabledEdit
            // 
            this.m_zoneEnabledEdit.Location = new System.Drawing.Point(54, 6);
            this.m_zoneEnabledEdit.Name = "m_zoneEnabledEdit";
            this.m_zoneEnabledEdit.Properties.Caption = "";
            this.m_zoneEnabledEdit.Size = new System.Drawing.Size(22, 19);
            this.m_zoneEnabledEdit.TabIndex = 1;
            this.m_zoneEnabledEdit.CheckedChanged += new System.EventHandler(this.OnZoneEnabledEdit_CheckedChanged);
            // 
            // m_zoneOffsetEdit
            // 
            this.m_zoneOffsetEdit.EditValue = new decimal(new int[] {
            86400,
            0,
            0,
            0});
            this.m_zoneOffsetEdit.Location = new System.Drawing.Point(56, 31);
            this.m_zoneOffsetEdit.Name = "m_zoneOffsetEdit";
            this.m_zoneOffsetEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.m_zoneOffsetEdit.Properties.DisplayFormat.FormatString = "#####0";
            this.m_zoneOffsetEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.m_zoneOffsetEdit.Properties.EditFormat.FormatString = "#####0";
            this.m_zoneOffsetEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.m_zoneOffsetEdit.Properties.Mask.EditMask = "\\d{0,6}";
            this.m_zoneOffsetEdit.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Simple;
            this.m_zoneOffsetEdit.Size = new System.Drawing.Size(61, 20);
            this.m_zoneOffsetEdit.TabIndex = 3;
            this.m_zoneOffsetEdit.EditValueChanged += new System.EventHandler(this.OnZoneOffsetEdit_EditValueChanged);
            // 
            // m_zoneOffsetLabel
            // 
            this.m_zoneOffsetLabel.Location = new System.Drawing.Point(0, 34);
            this.m_zoneOffsetLabel.Name = "m_zoneOffsetLabel";
            this.m_zoneOffsetLabel.Size = new System.Drawing.Size(35, 13);
            this.m_zoneOffsetLabel.TabIndex = 2;
            this.m_zoneOffsetLabel.Text = "Offset:";
            // 
            // m_dstModeLabel
            // 
            this.m_dstModeLabel.Location = new System.Drawing.Point(12, 33);
            this.m_dstModeLabel.Name = "m_dstModeLabel";
            this.m_dstModeLabel.Size = new System.Drawing.Size(30, 13);
            this.m_dstModeLabel.TabIndex = 0;
            this.m_dstModeLabel.Text = "Mode:";
            // 
            // m_dstStartTimeLabel
            // 
            this.m_dstStartTimeLabel.Location = new System.Drawing.Point(12, 85);
            this.m_dstStartTimeLabel.Name = "m_dstStartTimeLabel";
            this.m_dstStartTimeLabel.Size = new System.Drawing.Size(53, 13);
            this.m_dstStartTimeLabel.TabIndex = 4;
            this.m_dstStartTimeLabel.Text = "Start Time:";
            // 
            // m_dstModeEdit
            // 
            this.m_dstModeEdit.EditValue = "None (disabled)";
            this.m_dstModeEdit.Location = new System.Drawing.Point(90, 29);
            this.m_dstModeEdit.Name = "m_dstModeEdit";
            this.m_dstModeEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.m_dstModeEdit.Properties.Items.AddRange(new object[] {
            "None (disabled)",
            "Fixed Date",
            "Floating Date"});
            this.m_dstModeEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.m_dstModeEdit.Size = new System.Drawing.Size(127, 20);
            this.m_dstModeEdit.TabIndex = 1;
            this.m_dstModeEdit.SelectedIndexChanged += new System.EventHandler(this.OnDSTModeEdit_SelectedIndexChanged);
            // 
            // m_dstGroupControl
            // 
            this.m_dstGroupControl.Controls.Add(this.m_dstOffsetLabel);
            this.m_dstGroupControl.Controls.Add(this.m_dstOffsetEdit);
            this.m_dstGroupControl.Controls.Add(this.m_dstEndTimeLabel);
            this.m_dstGroupControl.Controls.Add(this.m_dstModeEdit);
            this.m_dstGroupControl.Controls.Add(this.m_floatingEndTimeEdit);
            this.m_dstGroupControl.Controls.Add(this.m_dstModeLabel);
            this.m_dstGroupControl.Controls.Add(this.m_floatingStartTimeEdit);
            this.m_dstGroupControl.Controls.Add(this.m_dstStartTimeLabel);
            this.m_dstGroupControl.Controls.Add(this.m_fixedEndTimeEdit);
            this.m_dstGroupControl.Controls.Add(this.m_fixedStartTimeEdit);
            this.m_dstGroupControl.Location = new System.Drawing.Point(0, 57);
            this.m_dstGroupControl.Name = "m_dstGroupControl";
            this.m_dstGroupControl.Size = new System.Drawing.Size(442, 192);
            this.m_dstGroupControl.TabIndex = 4;
            this.m_dstGroupControl.Text = "Daylight Savings";
            // 
            // m_dstOffsetLabel
            // 
            this.m_dstOffsetLabel.Location = new System.Drawing.Point(12, 59);
            this.m_dstOffsetLabel.Name = "m_dstOffsetLabel";
            this.m_dstOffsetLabel.Size = new System.Drawing.Size(35, 13);
            this.m_dstOffsetLabel.TabIndex = 2;
            this.m_dstOffsetLabel.Text = "Offset:";
            // 
            // m_dstOffsetEdit
            // 
            this.m_dstOffsetEdit.EditValue = new decimal(new int[] {
            86400,
            0,
            0,
            0});
            this.m_dstOffsetEdit.Location = new System.Drawing.Point(90, 55);
            this.m_dstOffsetEdit.Name = "m_dstOffsetEdit";
            this.m_dstOffsetEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.m_dstOffsetEdit.Properties.DisplayFormat.FormatString = "#####0";
            this.m_dstOffsetEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.m_dstOffsetEdit.Properties.EditFormat.FormatString = "#####0";
            this.m_dstOffsetEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.m_dstOffsetEdit.Properties.Mask.EditMask = "\\d{0,6}";
            this.m_dstOffsetEdit.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Simple;
            this.m_dstOffsetEdit.Size = new System.Drawing.Size(80, 20);
            this.m_dstOffsetEdit.TabIndex = 3;
            this.m_dstOffsetEdit.EditValueChanged += new System.EventHandler(this.OnDSTOffsetEdit_EditValueChanged);
            // 
            // m_dstEndTimeLabel
            // 
            this.m_dstEndTimeLabel.Location = new System.Drawing.Point(12, 111);
            this.m_dstEndTimeLabel.Name = "m_dstEndTimeLabel";
            this.m_dstEndTimeLabel.Size = new System.Drawing.Size(47, 13);
            this.m_dstEndTimeLabel.TabIndex = 6;
            this.m_dstEndTimeLabel.Text = "End Time:";
            // 
            // m_floatingEndTimeEdit
            // 
            monthWeekDayTime1.Hour = ((byte)(0));
            monthWeekDayTime1.Minute = ((byte)(0));
            monthWeekDayTime1.Month = ((byte)(1));
            monthWeekDayTime1.Second = ((byte)(0));
            monthWeekDayTime1.Week = ((byte)(1));
            monthWeekDayTime1.WeekDay = ((byte)(0));
            this.m_floatingEndTimeEdit.EditValue = monthWeekDayTime1;
            this.m_floatingEndTimeEdit.Location = new System.Drawing.Point(90, 159);
            this.m_floatingEndTimeEdit.Name = "m_floatingEndTimeEdit";
            this.m_floatingEndTimeEdit.Size = new System.Drawing.Size(342, 20);
            this.m_floatingEndTimeEdit.TabIndex = 9;
            monthWeekDayTime2.Hour = ((byte)(0));
            monthWeekDayTime2.Minute = ((byte)(0));
            monthWeekDayTime2.Month = ((byte)(1));
            monthWeekDayTime2.Second = ((byte)(0));
            monthWeekDayTime2.Week = ((byte)(1));
            monthWeekDayTime2.WeekDay = ((byte)(0));
            this.m_floatingEndTimeEdit.Value = monthWeekDayTime2;
            this.m_floatingEndTimeEdit.ValueChanged += new System.EventHandler(this.OnFloatingEndTimeEdit_ValueChanged);
            // 
            // m_floatingStartTimeEdit
            // 
            monthWeekDayTime3.Hour = ((byte)(0));
            monthWeekDayTime3.Minute = ((byte)(0));
            monthWeekDayTime3.Month = ((byte)(1));
            monthWeekDayTime3.Second = ((byte)(0));
            monthWeekDayTime3.Week = ((byte)(1));
            monthWeekDayTime3.WeekDay = ((byte)(0));
            this.m_floatingStartTimeEdit.EditValue = monthWeekDayTime3;
            this.m_floatingStartTimeEdit.Location = new System.Drawing.Point(90, 133);
            this.m_floatingStartTimeEdit.Name = "m_floatingStartTimeEdit";
            this.m_floatingStartTimeEdit.Size = new System.Drawing.Size(342, 20);
            this.m_floatingStartTimeEdit.TabIndex = 8;
            monthWeekDayTime4.Hour = ((byte)(0));
            monthWeekDayTime4.Minute = ((byte)(0));
            monthWeekDayTime4.Month = ((byte)(1));
            monthWeekDayTime4.Second = ((byte)(0));
            monthWeekDayTime4.Week = ((byte)(1));
            monthWeekDayTime4.WeekDay = ((byte)(0));
            this.m_floatingStartTimeEdit.Value = monthWeekDayTime4;
            this.m_floatingStartTimeEdit.ValueChanged += new System.EventHandler(this.OnFloatingStartTimeEdit_ValueChanged);
            // 
            // m_fixedEndTimeEdit
            // 
            monthDayTime1.Day = ((byte)(1));
            monthDayTime1.Hour = ((byte)(0));
            monthDayTime1.Minute = ((byte)(0));
            monthDayTime1.Month = ((byte)(1));
            monthDayTime1.Second = ((byte)(0));
            this.m_fixedEndTimeEdit.EditValue = monthDayTime1;
            this.m_fixedEndTimeEdit.Location = new System.Drawing.Point(90, 107);
            this.m_fixedEndTimeEdit.Name = "m_fixedEndTimeEdit";
            this.m_fixedEndTimeEdit.Size = new System.Drawing.Size(235, 20);
            this.m_fixedEndTimeEdit.TabIndex = 7;
            monthDayTime2.Day = ((byte)(1));
            monthDayTime2.Hour = ((byte)(0));
            monthDayTime2.Minute = ((byte)(0));
            monthDayTime2.Month = ((byte)(1));
            monthDayTime2.Second = ((byte)(0));
            this.m_fixedEndTimeEdit.Value = monthDayTime2;
            this.m_fixedEndTimeEdit.ValueChanged += new System.EventHandler(this.OnFixedEndTimeEdit_ValueChanged);
            // 
            // m_fixedStartTimeEdit
            // 
            monthDayTime3.Day = ((byte)(1));
            monthDayTime3.Hour = ((byte)(0));
            monthDayTime3.Minute = ((byte)(0));
            monthDayTime3.Month = ((byte)(1));
            monthDayTime3.Second = ((byte)(0));
            this.m_fixedStartTimeEdit.EditValue = monthDayTime3;
            this.m_fixedStartTimeEdit.Location = new System.Drawing.Point(90, 81);
            this.m_fixedStartTimeEdit.Name = "m_fixedStartTimeEdit";
            this.m_fixedStartTimeEdit.Size = new System.Drawing.Size(235, 20);
            this.m_fixedStartTimeEdit.TabIndex = 5;
            monthDayTime4.Day = ((byte)(1));
            monthDayTime4.Hour = ((byte)(0));
            monthDayTime4.Minute = ((byte)(0));
            monthDayTime4.Month = ((byte)(1));
            monthDayTime4.Second = ((byte)(0));
            this.m_fixedStartTimeEdit.Value = monthDayTime4;
            this.m_fixedStartTimeEdit.ValueChanged += new System.EventHandler(this.OnFixedStartTimeEdit_ValueChanged);
            // 
            // TimeZoneEdit
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_dstGroupControl);
            this.Controls.Add(this.m_zoneOffsetLabel);
            this.Controls.Add(this.m_zoneOffsetEdit);
            this.Controls.Add(this.m_zoneEnabledEdit);
            this.Controls.Add(this.m_zoneEnabledLabel);
            this.Name = "TimeZoneEdit";
            this.Size = new System.Drawing.Size(445, 255);
            ((System.ComponentModel.ISupportInitialize)(this.m_zoneEnabledEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_zoneOffsetEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_dstModeEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_dstGroupControl)).EndInit();
            this.m_dstGroupControl.ResumeLayout(false);
            this.m_dstGroupControl.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_dstOffsetEdit.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
