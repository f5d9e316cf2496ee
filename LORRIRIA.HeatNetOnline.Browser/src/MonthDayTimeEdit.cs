/*
 * Edits a month, a day of month and a time of day as one MonthDayTime value, using a month combo
 * box, a day spin editor and a time editor laid out in a row. The constructor builds the child
 * editors and fills the month list from HeatNetCultureInfo. Each child's change handler goes
 * through OnValueChanged to raise ValueChanged. Value and EditValue read by building a new
 * MonthDayTime from the editors and write by loading a MonthDayTime's fields back into them.
 * OnResize places the children and then sizes the control to fit them.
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
    /// User control for editing MOnthDayTime, represented as MonthDayTime class in .NET
    /// </summary>
    public class MonthDayTimeEdit : DevExpress.XtraEditors.XtraUserControl
    {
        /// <summary>
        /// Dispose releases this container only when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraEditors.ComboBoxEdit m_monthEdit;
        private DevExpress.XtraEditors.SpinEdit m_dayEdit;
        private DevExpress.XtraEditors.TimeEdit m_timeEdit;
        private DevExpress.XtraEditors.LabelControl m_atLabel;

        /// <summary>
        /// Notifies when edit value has been changed
        /// </summary>
        public event EventHandler ValueChanged = null;

        /// <summary>
        /// Initializes new instance of the class
        /// </summary>
        public MonthDayTimeEdit()
        {
            // InitializeComponent must run first, because PopulateMonths works on m_monthEdit,
            // which is created there.
            InitializeComponent();
            PopulateMonths();
        }

        /// <summary>
        /// Raises ValueChanged event
        /// </summary>
        private void OnValueChanged()
        {
            try
            {
                // The empty catch discards any exception from a subscriber, so a failing handler
                // cannot break the editing control. Subscribers after the one that threw are not
                // called.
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
        /// Handles day of month changed event
        /// </summary>
        private void OnDayEdit_EditValueChanged(object sender, EventArgs e)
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
            // Month names come from HeatNetCultureInfo rather than the thread's current culture,
            // so the list follows that culture's language.
            DateTimeFormatInfo cultureFormatInfo = HeatNetCultureInfo.DateTimeFormatInfo;

            m_monthEdit.Properties.BeginUpdate();
            // With the text editor disabled, the user can only pick from the list, so
            // SelectedIndex always points at a real month.
            m_monthEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // Clearing first keeps a repeated population from adding duplicate names.
            m_monthEdit.Properties.Items.Clear();

            // The .NET MonthNames array has 13 entries, and the last one is empty for 12-month
            // calendars. Skipping empty names leaves 12 items, so item i stands for month i + 1.
            for (uint i = 0; i < cultureFormatInfo.MonthNames.Length; i++)
            {
                if(!String.IsNullOrEmpty(cultureFormatInfo.MonthNames[i]))
                    m_monthEdit.Properties.Items.Add(cultureFormatInfo.MonthNames[i]);

            }

            // Selecting the first month keeps SelectedIndex from starting at -1, which GetValue
            // would turn into month 0.
            if (m_monthEdit.Properties.Items.Count > 0)
                m_monthEdit.SelectedIndex = 0;

            m_monthEdit.Properties.EndUpdate();
        }

        #region Windows Forms Designer generated code

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.UserControl.Resize"/> event.
        /// </summary>
        /// <param name="e">An <see cref="T:System.EventArgs"/> that contains the event data.</param>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            // Each child is placed 2 pixels to the right of the one before it, in the order month,
            // day, label, time.
            m_monthEdit.Top = 0;
            m_monthEdit.Left = 0;

            m_dayEdit.Top = 0;
            m_dayEdit.Left = m_monthEdit.Right + 2;

            // The label is centred vertically against the day editor. For example, a height of 20
            // and a label height of 13 give a top of (20 - 13) / 2 = 3 with integer division.
            m_atLabel.Top = (m_dayEdit.Height - m_atLabel.Height) / 2;
            m_atLabel.Left = m_dayEdit.Right + 2;

            m_timeEdit.Top = 0;
            m_timeEdit.Left = m_atLabel.Right + 2;

            // The control ends up exactly as wide as the row and as tall as the time editor,
            // whatever size the caller set.
            Width = m_timeEdit.Right;
            Height = m_timeEdit.Height;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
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
            m_monthEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            m_dayEdit = new DevExpress.XtraEditors.SpinEdit();
            m_timeEdit = new DevExpress.XtraEditors.TimeEdit();
            m_atLabel = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(m_monthEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(m_dayEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(m_timeEdit.Properties)).BeginInit();
            SuspendLayout();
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
            // m_dayEdit
            // 
            m_dayEdit.EditValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            m_dayEdit.Location = new System.Drawing.Point(81, 0);
            m_dayEdit.Name = "m_dayEdit";
            m_dayEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            m_dayEdit.Properties.Mask.EditMask = "\\d{0,2}";
            m_dayEdit.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            m_dayEdit.Properties.Mask.ShowPlaceHolders = false;
            m_dayEdit.Properties.Mask.UseMaskAsDisplayFormat = true;
            m_dayEdit.Properties.MaxValue = new decimal(new int[] {
            31,
            0,
            0,
            0});
            m_dayEdit.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            m_dayEdit.Size = new System.Drawing.Size(45, 20);
            m_dayEdit.TabIndex = 1;
            m_dayEdit.EditValueChanged += new System.EventHandler(OnDayEdit_EditValueChanged);
            // 
            // m_timeEdit
            // 
            m_timeEdit.EditValue = new System.DateTime(2012, 10, 11, 0, 0, 0, 0);
            m_timeEdit.Location = new System.Drawing.Point(152, 0);
            m_timeEdit.Name = "m_timeEdit";
            m_timeEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            m_timeEdit.Size = new System.Drawing.Size(88, 20);
            m_timeEdit.TabIndex = 3;
            m_timeEdit.EditValueChanged += new System.EventHandler(OnTimeEdit_EditValueChanged);
            // 
            // m_atLabel
            // 
            m_atLabel.Location = new System.Drawing.Point(132, 4);
            m_atLabel.Name = "m_atLabel";
            m_atLabel.Size = new System.Drawing.Size(16, 13);
            m_atLabel.TabIndex = 2;
            m_atLabel.Text = " at ";
            // 
            // MonthDayTimeEdit
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(m_atLabel);
            Controls.Add(m_timeEdit);
            Controls.Add(m_dayEdit);
            Controls.Add(m_monthEdit);
            Name = "MonthDayTimeEdit";
            Size = new System.Drawing.Size(326, 35);
            ((System.ComponentModel.ISupportInitialize)(m_monthEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(m_dayEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(m_timeEdit.Properties)).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion

        /// <summary>
        /// Loads the value.
        /// </summary>
        private void SetValue(MonthDayTime value)
        {
            // A null argument throws ArgumentNullException without a parameter name.
            if (value == null)
                throw new ArgumentNullException();

            // Month is 1-based and the list index is 0-based, so month 3 selects index 2. This
            // relies on the 12-item list built by PopulateMonths.
            m_monthEdit.SelectedIndex = value.Month - 1;
            // The spin editor is limited to 1 through 31 by the MinValue and MaxValue set in
            // InitializeComponent.
            m_dayEdit.Value = value.Day;
            // Only the hour, minute and second carry meaning. The date is fixed at 1 January of
            // year 1 because GetValue reads only the time fields.
            m_timeEdit.Time = new DateTime(1, 1, 1, value.Hour, value.Minute, value.Second);
        }

        /// <summary>
        /// Loads the value.
        /// </summary>
        private void SetValue(object value)
        {
            // The as cast gives null both for null and for any other type, so both cases throw
            // ArgumentException.
            MonthDayTime monthDay = value as MonthDayTime;

            if (monthDay == null)
                throw new ArgumentException();

            SetValue(monthDay);
        }

        /// <summary>
        /// Unloads the value.
        /// </summary>
        private MonthDayTime GetValue()
        {
            // The 0-based index becomes a 1-based month, so index 0 gives month 1.
            byte month = (byte)(m_monthEdit.SelectedIndex + 1);
            // The spin editor's decimal value is cast to byte. It fits because the editor's range
            // is 1 through 31.
            byte day = (byte)m_dayEdit.Value;
            DateTime time = m_timeEdit.Time;

            // Each call builds a new object, so changing the returned value does not change the
            // editors; assign it back through Value to apply it.
            return new MonthDayTime(month, day, (byte)time.Hour, (byte)time.Minute, (byte)time.Second);
            
        }

        /// <summary>
        /// Gets or sets value.
        /// </summary>
        public object EditValue
        {
            // This is the untyped form of Value. It reads the same result, but a set only accepts
            // a MonthDayTime instance.
            get { return GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Gets or sets value.
        /// </summary>
        public MonthDayTime Value
        {
            get { return GetValue(); }
            set { SetValue(value); }
        }
    }
}
