using LORRIRIA.HeatNetOnline.Browser.Properties;

namespace LORRIRIA.HeatNetOnline.Browser
{
    partial class DeviceEditor_Settings_Server
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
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
            this.components = new System.ComponentModel.Container();
            this.m_timeZoneComboBoxEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.m_timeZoneLabel = new DevExpress.XtraEditors.LabelControl();
            this.m_defaultsButton = new DevExpress.XtraEditors.SimpleButton();
            this.m_refreshButton = new DevExpress.XtraEditors.SimpleButton();
            this.m_saveButton = new DevExpress.XtraEditors.SimpleButton();
            this.m_statusDividerLabel = new DevExpress.XtraEditors.LabelControl();
            this.m_progressBar = new System.Windows.Forms.ToolStripProgressBar();
            this.m_statusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.m_statusStrip = new System.Windows.Forms.StatusStrip();
            this.m_timeZonePanel = new DevExpress.XtraEditors.PanelControl();
            this.m_commissionedCheckEdit = new DevExpress.XtraEditors.CheckEdit();
            this.m_commissionedLabel = new DevExpress.XtraEditors.LabelControl();
            this.m_timeZoneEditLabel = new DevExpress.XtraEditors.LabelControl();
            this.m_toolTipController = new DevExpress.Utils.ToolTipController(this.components);
            this.m_settingsPanel = new System.Windows.Forms.Panel();
            this.m_buttonPanel = new DevExpress.XtraEditors.PanelControl();
            this.m_timeZoneEditPanel = new DevExpress.XtraEditors.PanelControl();
            this.m_timeZoneEdit = new LORRIRIA.HeatNetOnline.Browser.TimeZoneEdit();
            ((System.ComponentModel.ISupportInitialize)(this.m_timeZoneComboBoxEdit.Properties)).BeginInit();
            this.m_statusStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_timeZonePanel)).BeginInit();
            this.m_timeZonePanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_commissionedCheckEdit.Properties)).BeginInit();
            this.m_settingsPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_buttonPanel)).BeginInit();
            this.m_buttonPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_timeZoneEditPanel)).BeginInit();
            this.m_timeZoneEditPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_timeZoneComboBoxEdit
            // 
            this.m_timeZoneComboBoxEdit.Location = new System.Drawing.Point(91, 31);
            this.m_timeZoneComboBoxEdit.Name = "m_timeZoneComboBoxEdit";
            this.m_timeZoneComboBoxEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.m_timeZoneComboBoxEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.m_timeZoneComboBoxEdit.Size = new System.Drawing.Size(348, 20);
            this.m_timeZoneComboBoxEdit.TabIndex = 3;
            this.m_timeZoneComboBoxEdit.SelectedIndexChanged += new System.EventHandler(this.OnTimeZoneComboBoxEdit_SelectedIndexChanged);
            this.m_timeZoneComboBoxEdit.SelectedValueChanged += new System.EventHandler(this.OnControl_ValueChanged);
            // 
            // m_timeZoneLabel
            // 
            this.m_timeZoneLabel.Location = new System.Drawing.Point(10, 35);
            this.m_timeZoneLabel.Name = "m_timeZoneLabel";
            this.m_timeZoneLabel.Size = new System.Drawing.Size(53, 13);
            this.m_timeZoneLabel.TabIndex = 2;
            this.m_timeZoneLabel.Text = "Time Zone:";
            // 
            // m_defaultsButton
            // 
            this.m_defaultsButton.Location = new System.Drawing.Point(10, 10);
            this.m_defaultsButton.Name = "m_defaultsButton";
            this.m_defaultsButton.Size = new System.Drawing.Size(75, 23);
            this.m_defaultsButton.TabIndex = 0;
            this.m_defaultsButton.Text = "&Default";
            this.m_defaultsButton.Click += new System.EventHandler(this.OnDefaultsButton_Click);
            // 
            // m_refreshButton
            // 
            this.m_refreshButton.Location = new System.Drawing.Point(91, 10);
            this.m_refreshButton.Name = "m_refreshButton";
            this.m_refreshButton.Size = new System.Drawing.Size(75, 23);
            this.m_refreshButton.TabIndex = 1;
            this.m_refreshButton.Text = "Refresh";
            this.m_refreshButton.Click += new System.EventHandler(this.OnRefreshButton_Click);
            // 
            // m_saveButton
            // 
            this.m_saveButton.Location = new System.Drawing.Point(172, 10);
            this.m_saveButton.Name = "m_saveButton";
            this.m_saveButton.Size = new System.Drawing.Size(75, 23);
            this.m_saveButton.TabIndex = 2;
            this.m_saveButton.Text = "&Save";
            this.m_saveButton.Click += new System.EventHandler(this.OnSaveButton_Click);
            // 
            // m_statusDividerLabel
            // 
            this.m_statusDividerLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.m_statusDividerLabel.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Style3D;
            this.m_statusDividerLabel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.m_statusDividerLabel.LineLocation = DevExpress.XtraEditors.LineLocation.Top;
            this.m_statusDividerLabel.Location = new System.Drawing.Point(0, 346);
            this.m_statusDividerLabel.Name = "m_statusDividerLabel";
            this.m_statusDividerLabel.Size = new System.Drawing.Size(526, 2);
            this.m_statusDividerLabel.TabIndex = 1;
            // 
            // m_progressBar
            // 
            this.m_progressBar.Name = "m_progressBar";
            this.m_progressBar.Size = new System.Drawing.Size(100, 16);
            this.m_progressBar.Visible = false;
            // 
            // m_statusLabel
            // 
            this.m_statusLabel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.m_statusLabel.Name = "m_statusLabel";
            this.m_statusLabel.Size = new System.Drawing.Size(511, 17);
            this.m_statusLabel.Spring = true;
            this.m_statusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_statusStrip
            // 
            this.m_statusStrip.BackColor = System.Drawing.Color.Transparent;
            this.m_statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_statusLabel,
            this.m_progressBar});
            this.m_statusStrip.Location = new System.Drawing.Point(0, 348);
            this.m_statusStrip.Name = "m_statusStrip";
            this.m_statusStrip.Size = new System.Drawing.Size(526, 22);
            this.m_statusStrip.SizingGrip = false;
            this.m_statusStrip.TabIndex = 0;
            // 
            // m_timeZonePanel
            // 
            this.m_timeZonePanel.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.m_timeZonePanel.Appearance.Options.UseBackColor = true;
            this.m_timeZonePanel.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.m_timeZonePanel.Controls.Add(this.m_commissionedCheckEdit);
            this.m_timeZonePanel.Controls.Add(this.m_commissionedLabel);
            this.m_timeZonePanel.Controls.Add(this.m_timeZoneEditLabel);
            this.m_timeZonePanel.Controls.Add(this.m_timeZoneComboBoxEdit);
            this.m_timeZonePanel.Controls.Add(this.m_timeZoneLabel);
            this.m_timeZonePanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_timeZonePanel.Location = new System.Drawing.Point(0, 0);
            this.m_timeZonePanel.Name = "m_timeZonePanel";
            this.m_timeZonePanel.Size = new System.Drawing.Size(526, 55);
            this.m_timeZonePanel.TabIndex = 0;
            // 
            // m_commissionedCheckEdit
            // 
            this.m_commissionedCheckEdit.Location = new System.Drawing.Point(91, 8);
            this.m_commissionedCheckEdit.Name = "m_commissionedCheckEdit";
            this.m_commissionedCheckEdit.Properties.Caption = "";
            this.m_commissionedCheckEdit.Size = new System.Drawing.Size(24, 19);
            this.m_commissionedCheckEdit.TabIndex = 1;
            this.m_commissionedCheckEdit.CheckedChanged += new System.EventHandler(this.OnControl_ValueChanged);
            // 
            // m_commissionedLabel
            // 
            this.m_commissionedLabel.Location = new System.Drawing.Point(10, 10);
            this.m_commissionedLabel.Name = "m_commissionedLabel";
            this.m_commissionedLabel.Size = new System.Drawing.Size(71, 13);
            this.m_commissionedLabel.TabIndex = 0;
            this.m_commissionedLabel.Text = "Commissioned:";
            // 
            // m_timeZoneEditLabel
            // 
            this.m_timeZoneEditLabel.Appearance.Image = global::LORRIRIA.HeatNetOnline.Browser.Properties.Resources.pencil;
            this.m_timeZoneEditLabel.Appearance.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.m_timeZoneEditLabel.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.LeftCenter;
            this.m_timeZoneEditLabel.Location = new System.Drawing.Point(443, 31);
            this.m_timeZoneEditLabel.Name = "m_timeZoneEditLabel";
            this.m_timeZoneEditLabel.Size = new System.Drawing.Size(21, 20);
            this.m_timeZoneEditLabel.TabIndex = 4;
            this.m_timeZoneEditLabel.ToolTipController = this.m_toolTipController;
            this.m_timeZoneEditLabel.Click += new System.EventHandler(this.OnTimeZoneEditLabel_Click);
            // 
            // m_toolTipController
            // 
            this.m_toolTipController.AllowHtmlText = true;
            this.m_toolTipController.AutoPopDelay = 30000;
            // 
            // m_settingsPanel
            // 
            this.m_settingsPanel.Controls.Add(this.m_buttonPanel);
            this.m_settingsPanel.Controls.Add(this.m_timeZoneEditPanel);
            this.m_settingsPanel.Controls.Add(this.m_timeZonePanel);
            this.m_settingsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_settingsPanel.Location = new System.Drawing.Point(0, 0);
            this.m_settingsPanel.Name = "m_settingsPanel";
            this.m_settingsPanel.Size = new System.Drawing.Size(526, 346);
            this.m_settingsPanel.TabIndex = 28;
            // 
            // m_buttonPanel
            // 
            this.m_buttonPanel.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.m_buttonPanel.Appearance.Options.UseBackColor = true;
            this.m_buttonPanel.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.m_buttonPanel.Controls.Add(this.m_defaultsButton);
            this.m_buttonPanel.Controls.Add(this.m_refreshButton);
            this.m_buttonPanel.Controls.Add(this.m_saveButton);
            this.m_buttonPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_buttonPanel.Location = new System.Drawing.Point(0, 255);
            this.m_buttonPanel.Name = "m_buttonPanel";
            this.m_buttonPanel.Size = new System.Drawing.Size(526, 40);
            this.m_buttonPanel.TabIndex = 2;
            // 
            // m_timeZoneEditPanel
            // 
            this.m_timeZoneEditPanel.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.m_timeZoneEditPanel.Appearance.Options.UseBackColor = true;
            this.m_timeZoneEditPanel.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.m_timeZoneEditPanel.Controls.Add(this.m_timeZoneEdit);
            this.m_timeZoneEditPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_timeZoneEditPanel.Location = new System.Drawing.Point(0, 55);
            this.m_timeZoneEditPanel.Name = "m_timeZoneEditPanel";
            this.m_timeZoneEditPanel.Size = new System.Drawing.Size(526, 200);
            this.m_timeZoneEditPanel.TabIndex = 1;
            this.m_timeZoneEditPanel.Visible = false;
            // 
            // m_timeZoneEdit
            // 
            this.m_timeZoneEdit.DSTEndTime = "23:59:59.000";
            this.m_timeZoneEdit.DSTOffset = 0;
            this.m_timeZoneEdit.DSTStartTime = "00:00:00.000";
            this.m_timeZoneEdit.DSTTimeMode = DeviceTimeZoneInfo.DSTTimeMode.None;
            this.m_timeZoneEdit.EditEnabled = false;
            this.m_timeZoneEdit.Location = new System.Drawing.Point(73, 0);
            this.m_timeZoneEdit.Name = "m_timeZoneEdit";
            this.m_timeZoneEdit.Size = new System.Drawing.Size(444, 194);
            this.m_timeZoneEdit.TabIndex = 0;
            this.m_timeZoneEdit.ZoneEnabled = false;
            this.m_timeZoneEdit.ZoneOffset = 0;
            this.m_timeZoneEdit.ValueChanged += new System.EventHandler(this.OnTimeZoneEdit_ValueChanged);
            // 
            // DeviceEditor_Settings_Server
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_settingsPanel);
            this.Controls.Add(this.m_statusDividerLabel);
            this.Controls.Add(this.m_statusStrip);
            this.Name = "DeviceEditor_Settings_Server";
            this.Size = new System.Drawing.Size(526, 370);
            this.VisibleChanged += new System.EventHandler(this.OnUserControl_VisibleChanged);
            ((System.ComponentModel.ISupportInitialize)(this.m_timeZoneComboBoxEdit.Properties)).EndInit();
            this.m_statusStrip.ResumeLayout(false);
            this.m_statusStrip.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_timeZonePanel)).EndInit();
            this.m_timeZonePanel.ResumeLayout(false);
            this.m_timeZonePanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_commissionedCheckEdit.Properties)).EndInit();
            this.m_settingsPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_buttonPanel)).EndInit();
            this.m_buttonPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_timeZoneEditPanel)).EndInit();
            this.m_timeZoneEditPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private DevExpress.XtraEditors.ComboBoxEdit m_timeZoneComboBoxEdit;
        private DevExpress.XtraEditors.LabelControl m_timeZoneLabel;
        private DevExpress.XtraEditors.SimpleButton m_defaultsButton;
        private DevExpress.XtraEditors.SimpleButton m_refreshButton;
        private DevExpress.XtraEditors.SimpleButton m_saveButton;
        private DevExpress.XtraEditors.LabelControl m_statusDividerLabel;
        private System.Windows.Forms.ToolStripProgressBar m_progressBar;
        private System.Windows.Forms.ToolStripStatusLabel m_statusLabel;
        private System.Windows.Forms.StatusStrip m_statusStrip;
        private DevExpress.XtraEditors.PanelControl m_timeZonePanel;
        private System.Windows.Forms.Panel m_settingsPanel;
        private DevExpress.XtraEditors.LabelControl m_timeZoneEditLabel;
        private DevExpress.Utils.ToolTipController m_toolTipController;
        private TimeZoneEdit m_timeZoneEdit;
        private DevExpress.XtraEditors.PanelControl m_timeZoneEditPanel;
        private DevExpress.XtraEditors.PanelControl m_buttonPanel;
        private DevExpress.XtraEditors.LabelControl m_commissionedLabel;
        private DevExpress.XtraEditors.CheckEdit m_commissionedCheckEdit;
    }
}
