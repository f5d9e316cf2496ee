/*
 * Edits a month, a week of the month, a day of the week and a time of day as one MonthWeekDayTime
 * value, shown as "month on week weekday at time". The constructor builds the editors, then fills
 * the month and weekday lists from HeatNetCultureInfo. The week list is fixed to "1st" through
 * "5th" in InitializeComponent. Each of the four editors' change events goes through
 * OnValueChanged to raise ValueChanged. Value and EditValue convert between these selections and a
 * new MonthWeekDayTime, and OnResize arranges the six children in one row.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace LORRIRIA.HeatNetOnline.Browser
{
    /// <summary>
    /// User control for editing MOnthWeekDayTime, represented as MonthWeekDayTime class in .NET
    /// </summary>
    public class MonthWeekDayTimeEdit : DevExpress.XtraEditors.XtraUserControl
    {
        /// <summary>
        /// Dispose releases this container only when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraEditors.TimeEdit  m_timeEdit;
        private DevExpress.XtraEditors.ComboBoxEdit m_monthEdit;
        private DevExpress.XtraEditors.ComboBoxEdit m_weekdayEdit;
        private DevExpress.XtraEditors.ComboBoxEdit m_weekEdit;
        private DevExpress.XtraEditors.LabelControl m_atLabel;
        private DevExpress.XtraEditors.LabelControl m_onLabel;

        /// <summary>
        /// Notifies when edit value has been changed
        /// </summary>
        public event EventHandler ValueChanged = null;

        /// <summary>
        /// Initializes new instance of the class
        /// </summary>
        public MonthWeekDayTimeEdit()
        {
            // InitializeComponent must run first, because both populate methods use combo boxes
            // that are created there.
            InitializeComponent();

            PopulateMonths();
            PopulateWeekDays();
        }

        /// <summary>
        /// Raises ValueChanged event
        /// </summary>
        private void OnValueChanged()
        {
            try
            {
                // The empty catch swallows exceptions from subscribers, and any subscriber after
                // the one that threw is skipped.
                if (ValueChanged != null) ValueChanged(this, new EventArgs());
            }
            catch
            {
            }
        }

        /// <summary>
        /// Handles month changed event
        /// </summary>
        private void OnMonthEdit_SelectedIndexChanged(object sender, EventArgs e)
        {
            OnValueChanged();
        }

        /// <summary>
        /// Handles week number changed event
        /// </summary>
        private void OnWeekEdit_SelectedIndexChanged(object sender, EventArgs e)
        {
            OnValueChanged();
        }

        /// <summary>
        /// Handles day of week changed event
        /// </summary>
        private void OnWeekdayEdit_SelectedIndexChanged(object sender, EventArgs e)
        {
            OnValueChanged();
        }

        /// <summary>
        /// Handles time changed event
        /// </summary>
        private void OnTimeEdit_EditValueChanged(object sender, EventArgs e)
        {
            OnValueChanged();
        }

        /// <summary>
        /// Populates month list
        /// </summary>
        private void PopulateMonths()
        {
            // The culture comes from HeatNetCultureInfo, so the month names follow that culture
            // rather than the thread's culture.
            DateTimeFormatInfo cultureFormatInfo = HeatNetCultureInfo.DateTimeFormatInfo;

            m_monthEdit.Properties.BeginUpdate();
            // A read-only text box limits input to list items, so SelectedIndex stays a valid
            // month position.
            m_monthEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            m_monthEdit.Properties.Items.Clear();

            // The empty 13th entry of MonthNames is skipped, which leaves 12 items where index i
            // means month i + 1.
            for (uint i = 0; i < cultureFormatInfo.MonthNames.Length; i++)
            {
                if (!String.IsNullOrEmpty(cultureFormatInfo.MonthNames[i]))
                    m_monthEdit.Properties.Items.Add(cultureFormatInfo.MonthNames[i]);

            }

            // Starting on the first month avoids index -1, which GetValue would turn into month 0.
            if (m_monthEdit.Properties.Items.Count > 0)
                m_monthEdit.SelectedIndex = 0;

            m_monthEdit.Properties.EndUpdate();
        }

        /// <summary>
        /// Populates day of week list
        /// </summary>
        private void PopulateWeekDays()
        {
            // In .NET, DayNames holds seven names starting with Sunday, so list index i matches
            // DayOfWeek value i while no name is skipped.
            DateTimeFormatInfo cultureFormatInfo = HeatNetCultureInfo.DateTimeFormatInfo;

            m_weekdayEdit.Properties.BeginUpdate();
            // Disabling typing keeps the selection tied to a list position, which GetValue uses as
            // the weekday number.
            m_weekdayEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            m_weekdayEdit.Properties.Items.Clear();

            for (uint i = 0; i < cultureFormatInfo.DayNames.Length; i++)
            {
                if(!String.IsNullOrEmpty(cultureFormatInfo.DayNames[i]))
                    m_weekdayEdit.Properties.Items.Add(cultureFormatInfo.DayNames[i]);
            }

            // Starting on the first weekday avoids index -1, which GetValue would pass on as the
            // byte 255.
            if (m_weekdayEdit.Properties.Items.Count > 0)
                m_weekdayEdit.SelectedIndex = 0;

            m_weekdayEdit.Properties.EndUpdate();
        }

        /// <summary>
        /// Loads the value.
        /// </summary>
        private void SetValue(MonthWeekDayTime value)
        {
            // A null argument throws ArgumentNullException without a parameter name.
            if (value == null)
                throw new ArgumentNullException();

            // Month and Week are 1-based and are shifted down by one. For example, month 3 in week
            // 2 selects indices 2 and 1.
            m_monthEdit.SelectedIndex = value.Month - 1;
            m_weekEdit.SelectedIndex = value.Week - 1;
            // WeekDay is used as the index with no shift, so weekday 0 selects the first DayNames
            // entry.
            m_weekdayEdit.SelectedIndex = (int)value.WeekDay;
            // Only the time fields matter, because GetValue ignores the date part.
            m_timeEdit.Time = new DateTime(1, 1, 1, value.Hour, value.Minute, value.Second);
        }

        /// <summary>
        /// Loads the value.
        /// </summary>
        private void SetValue(object value)
        {
            // Null and objects of any other type both fail the as cast and throw
            // ArgumentException.
            MonthWeekDayTime monthDay = value as MonthWeekDayTime;

            if (monthDay == null)
                throw new ArgumentException();

            SetValue(monthDay);
        }

        /// <summary>
        /// Unloads the value.
        /// </summary>
        private MonthWeekDayTime GetValue()
        {
            // This reverses SetValue. For example, indices 2, 1 and 1 give month 3, week 2 and
            // weekday 1, and week index 4 ("5th") gives week 5.
            byte month = (byte)(m_monthEdit.SelectedIndex + 1);
            byte week = (byte)(m_weekEdit.SelectedIndex + 1);
            // Unlike month and week, the weekday stays 0-based.
            byte weekday = (byte)(m_weekdayEdit.SelectedIndex);
            DateTime time = m_timeEdit.Time;

            // A new object is returned on every read, so edits to it only take effect after being
            // assigned back.
            return new MonthWeekDayTime(month, week, weekday, (byte)time.Hour, (byte)time.Minute, (byte)time.Second);
        }

        /// <summary>
        /// Gets or sets value.
        /// </summary>
        public object EditValue
        {
            // This is the untyped form of Value, and a set accepts only a MonthWeekDayTime.
            get { return GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Gets or sets value.
        /// </summary>
        public MonthWeekDayTime Value
        {
            get { return GetValue(); }
            set { SetValue(value); }
        }

        #region Windows Forms Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Dispose releases the components container only when it is not null.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            m_timeEdit = new DevExpress.XtraEditors.TimeEdit();
            m_monthEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            m_weekdayEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            m_weekEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            m_atLabel = new DevExpress.XtraEditors.LabelControl();
            m_onLabel = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(m_timeEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(m_monthEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(m_weekdayEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(m_weekEdit.Properties)).BeginInit();
            SuspendLayout();
            // 
            // m_timeEdit
            // 
            m_timeEdit.EditValue = new System.DateTime(2012, 10, 11, 0, 0, 0, 0);
            m_timeEdit.Location = new System.Drawing.Point(261, 0);
            m_timeEdit.Name = "m_timeEdit";
            m_timeEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            m_timeEdit.Size = new System.Drawing.Size(88, 20);
            m_timeEdit.TabIndex = 5;
            m_timeEdit.EditValueChanged += new System.EventHandler(OnTimeEdit_EditValueChanged);
            // 
            // m_monthEdit
            // 
            m_monthEdit.Location = new System.Drawing.Point(0, 0);
            m_monthEdit.Name = "m_monthEdit";
            m_monthEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            m_monthEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            m_monthEdit.Size = new System.Drawing.Size(80, 20);
            m_monthEdit.TabIndex = 0;
            m_monthEdit.SelectedIndexChanged += new System.EventHandler(OnMonthEdit_SelectedIndexChanged);
            // 
            // m_weekdayEdit
            // 
            m_weekdayEdit.Location = new System.Drawing.Point(152, 0);
            m_weekdayEdit.Name = "m_weekdayEdit";
            m_weekdayEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            m_weekdayEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            m_weekdayEdit.Size = new System.Drawing.Size(85, 20);
            m_weekdayEdit.TabIndex = 3;
            m_weekdayEdit.SelectedIndexChanged += new System.EventHandler(OnWeekdayEdit_SelectedIndexChanged);
            // 
            // m_weekEdit
            // 
            m_weekEdit.EditValue = "1st";
            m_weekEdit.Location = new System.Drawing.Point(106, 0);
            m_weekEdit.Name = "m_weekEdit";
            m_weekEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            m_weekEdit.Properties.Items.AddRange(new object[] {
            "1st",
            "2nd",
            "3rd",
            "4th",
            "5th"});
            m_weekEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            m_weekEdit.Size = new System.Drawing.Size(45, 20);
            m_weekEdit.TabIndex = 2;
            m_weekEdit.SelectedIndexChanged += new System.EventHandler(OnWeekEdit_SelectedIndexChanged);
            // 
            // m_atLabel
            // 
            m_atLabel.Location = new System.Drawing.Point(241, 3);
            m_atLabel.Name = "m_atLabel";
            m_atLabel.Size = new System.Drawing.Size(16, 13);
            m_atLabel.TabIndex = 4;
            m_atLabel.Text = " at ";
            // 
            // m_onLabel
            // 
            m_onLabel.Location = new System.Drawing.Point(84, 3);
            m_onLabel.Name = "m_onLabel";
            m_onLabel.Size = new System.Drawing.Size(18, 13);
            m_onLabel.TabIndex = 1;
            m_onLabel.Text = " on ";
            // 
            // MonthWeekDayTimeEdit
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(m_onLabel);
            Controls.Add(m_atLabel);
            Controls.Add(m_weekEdit);
            Controls.Add(m_weekdayEdit);
            Controls.Add(m_timeEdit);
            Controls.Add(m_monthEdit);
            Name = "MonthWeekDayTimeEdit";
            Size = new System.Drawing.Size(360, 29);
            ((System.ComponentModel.ISupportInitialize)(m_timeEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(m_monthEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(m_weekdayEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(m_weekEdit.Properties)).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.UserControl.Resize"/> event.
        /// </summary>
        /// <param name="e">An <see cref="T:System.EventArgs"/> that contains the event data.</param>
        protected override void OnResize(EventArgs e)
        {
            // Children are placed left to right with 2-pixel gaps, in the order month, "on", week,
            // weekday, "at", time.
            base.OnResize(e);

            m_monthEdit.Top = 0;
            m_monthEdit.Left = 0;

            // Each label is centred vertically against the editor before it. For example, (20 -
            // 13) / 2 = 3.
            m_onLabel.Top = (m_monthEdit.Height - m_onLabel.Height) / 2;
            m_onLabel.Left = m_monthEdit.Right + 2;

            m_weekEdit.Top = 0;
            m_weekEdit.Left = m_onLabel.Right + 2;

            m_weekdayEdit.Top = 0;
            m_weekdayEdit.Left = m_weekEdit.Right + 2;

            m_atLabel.Top = (m_weekdayEdit.Height - m_atLabel.Height) / 2;
            m_atLabel.Left = m_weekdayEdit.Right + 2;

            m_timeEdit.Top = 0;
            m_timeEdit.Left = m_atLabel.Right + 2;

            // The control is resized to end at the time editor's right edge and to match its
            // height, which overrides any size the caller set.
            Width = m_timeEdit.Right;
            Height = m_timeEdit.Height;
        }

        #endregion
    }
}
