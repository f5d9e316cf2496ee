// Stand-in for the DevExpress WinForms editors: each editor is the matching Windows Forms control
// with the DevExpress members the program calls (EditValue, EditValueChanged, Properties).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;

namespace DevExpress.XtraEditors.Controls
{
  public enum ButtonPredefines { Combo }

  public enum TextEditStyles { Standard, DisableTextEditor }

  public enum BorderStyles { Default, NoBorder, Style3D }

  public class EditorButton
  {
    public EditorButton() { }

    /// <summary>
    /// The kind is ignored here, so the button is a plain one, unlike DevExpress, where the kind
    /// selects a predefined button such as the combo arrow.
    /// </summary>
    public EditorButton(ButtonPredefines kind) { }
  }
}

namespace DevExpress.XtraEditors.Mask
{
  public enum MaskType { None, Simple, RegEx }

  /// <summary>
  /// Mask settings are only stored here; no editor reads them, so input is not restricted, unlike
  /// DevExpress, where MaskType and EditMask limit what can be typed.
  /// </summary>
  public class MaskProperties
  {
    public string EditMask { get; set; }
    public MaskType MaskType { get; set; }
    public bool IgnoreMaskBlank { get; set; }
    public bool SaveLiteral { get; set; }
    public bool ShowPlaceHolders { get; set; }
    public bool UseMaskAsDisplayFormat { get; set; }
  }
}

namespace DevExpress.XtraEditors.Repository
{
  /// <summary>
  /// The settings of an editor; the owner applies those that change what it shows.
  /// </summary>
  public class RepositoryItem : ISupportInitialize
  {
    private readonly List<EditorButton> m_buttons = new List<EditorButton>();
    protected readonly Control m_owner;

    public RepositoryItem(Control owner)
    {
      m_owner = owner;
      Mask = new MaskProperties();
      DisplayFormat = new FormatInfo();
      EditFormat = new FormatInfo();
      Appearance = new AppearanceObject(ApplyAppearance);
    }

    private void ApplyAppearance()
    {
      if (Appearance.Options.UseBackColor) m_owner.BackColor = Appearance.BackColor;
    }

    public List<EditorButton> Buttons { get { return m_buttons; } }
    public MaskProperties Mask { get; private set; }
    public FormatInfo DisplayFormat { get; private set; }
    public FormatInfo EditFormat { get; private set; }
    public AppearanceObject Appearance { get; private set; }

    /// <summary>
    /// These four do nothing here, so each change takes effect at once, unlike DevExpress, which
    /// holds updates until the matching EndInit or EndUpdate.
    /// </summary>
    public void BeginInit() { }
    public void EndInit() { }
    public void BeginUpdate() { }
    public void EndUpdate() { }
  }

  public class RepositoryItemTextEdit : RepositoryItem
  {
    public RepositoryItemTextEdit(TextBox owner) : base(owner) { }

    public int MaxLength { get { return ((TextBox)m_owner).MaxLength; } set { ((TextBox)m_owner).MaxLength = value; } }
    public bool ReadOnly { get { return ((TextBox)m_owner).ReadOnly; } set { ((TextBox)m_owner).ReadOnly = value; } }
  }

  public class RepositoryItemCheckEdit : RepositoryItem
  {
    public RepositoryItemCheckEdit(CheckBox owner) : base(owner) { }

    public string Caption { get { return m_owner.Text; } set { m_owner.Text = value; } }
  }

  public class RepositoryItemComboBox : RepositoryItem
  {
    public RepositoryItemComboBox(ComboBox owner) : base(owner) { }

    public ComboBox.ObjectCollection Items { get { return ((ComboBox)m_owner).Items; } }

    public TextEditStyles TextEditStyle
    {
      get { return ((ComboBox)m_owner).DropDownStyle == ComboBoxStyle.DropDownList ? TextEditStyles.DisableTextEditor : TextEditStyles.Standard; }
      set { ((ComboBox)m_owner).DropDownStyle = (value == TextEditStyles.Standard) ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList; }
    }
  }

  public class RepositoryItemSpinEdit : RepositoryItem
  {
    public RepositoryItemSpinEdit(NumericUpDown owner) : base(owner) { }

    public decimal MinValue { get { return ((NumericUpDown)m_owner).Minimum; } set { ((NumericUpDown)m_owner).Minimum = value; } }
    public decimal MaxValue { get { return ((NumericUpDown)m_owner).Maximum; } set { ((NumericUpDown)m_owner).Maximum = value; } }
  }

  public class RepositoryItemTimeEdit : RepositoryItem
  {
    public RepositoryItemTimeEdit(DateTimePicker owner) : base(owner) { }
  }
}

namespace DevExpress.XtraEditors
{
  using DevExpress.XtraEditors.Repository;

  public enum LabelAutoSizeMode { Default, None, Horizontal, Vertical }

  public enum ImageAlignToText { None, LeftCenter }

  public enum LineLocation { Default, Top }

  public enum ImageLocation { Default, MiddleCenter }

  public class XtraForm : Form { }

  public class XtraUserControl : UserControl { }

  public static class XtraMessageBox
  {
    public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
    {
      return MessageBox.Show(text, caption, buttons, icon);
    }

    public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons,
      MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
    {
      return MessageBox.Show(owner, text, caption, buttons, icon, defaultButton);
    }
  }

  public class LabelControl : Label
  {
    private LabelAutoSizeMode m_autoSizeMode = LabelAutoSizeMode.Default;
    private BorderStyles m_borderStyle = BorderStyles.Default;

    public LabelControl()
    {
      AutoSize = true;
      Appearance = new AppearanceObject(ApplyAppearance);
    }

    private void ApplyAppearance()
    {
      Image = Appearance.Image;
      ImageAlign = Appearance.ImageAlign;
      if (Appearance.Options.UseBackColor) BackColor = Appearance.BackColor;
      if (Image != null && ImageAlignToText == ImageAlignToText.LeftCenter)
        Padding = new Padding(Image.Width + 4, Padding.Top, Padding.Right, Padding.Bottom);
      bool center = Appearance.TextOptions.HAlignment == HorzAlignment.Center;
      bool middle = Appearance.TextOptions.VAlignment == VertAlignment.Center || Image != null;
      TextAlign = center ? (middle ? ContentAlignment.MiddleCenter : ContentAlignment.TopCenter)
                         : (middle ? ContentAlignment.MiddleLeft : ContentAlignment.TopLeft);
      FitHeight();
    }

    private void FitHeight()
    {
      if (m_autoSizeMode != LabelAutoSizeMode.Vertical || Width <= 0) return;
      Size size = TextRenderer.MeasureText(Text, Font, new Size(Width - Padding.Horizontal, 0), TextFormatFlags.WordBreak);
      Height = Math.Max(size.Height, Image == null ? 0 : Image.Height) + Padding.Vertical;
    }

    protected override void OnTextChanged(EventArgs e) { base.OnTextChanged(e); FitHeight(); }

    protected override void OnSizeChanged(EventArgs e) { base.OnSizeChanged(e); FitHeight(); }

    public AppearanceObject Appearance { get; private set; }

    public ImageAlignToText ImageAlignToText { get; set; }

    /// <summary>
    /// Stored but ignored here, so tags are shown as plain text, unlike DevExpress, which formats
    /// HTML-like tags when this is true.
    /// </summary>
    public bool AllowHtmlString { get; set; }

    public LineLocation LineLocation { get; set; }

    public ToolTipController ToolTipController { get; set; }

    public LabelAutoSizeMode AutoSizeMode
    {
      get { return m_autoSizeMode; }
      set
      {
        m_autoSizeMode = value;
        AutoSize = (value == LabelAutoSizeMode.Default || value == LabelAutoSizeMode.Horizontal);
        FitHeight();
      }
    }

    public new BorderStyles BorderStyle
    {
      get { return m_borderStyle; }
      set
      {
        m_borderStyle = value;
        base.BorderStyle = (value == BorderStyles.NoBorder || value == BorderStyles.Default) ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.Fixed3D;
      }
    }
  }

  public class SimpleButton : Button
  {
    /// <summary>
    /// Stored but ignored here; the image is placed by the inherited Button alignment, unlike
    /// DevExpress, where this sets where the image sits.
    /// </summary>
    public ImageLocation ImageLocation { get; set; }
  }

  /// <summary>
  /// A button whose right-hand arrow drops down the items of its DXPopupMenu; a click elsewhere
  /// is a plain Click.
  /// </summary>
  public class DropDownButton : SimpleButton
  {
    private const int ArrowWidth = 16;
    private DXPopupMenu m_dropDownControl;

    public DXPopupMenu DropDownControl
    {
      get { return m_dropDownControl; }
      set
      {
        m_dropDownControl = value;
        ContextMenuStrip menu = new ContextMenuStrip();
        if (value != null)
        {
          foreach (DXMenuItem item in value.Items)
          {
            DXMenuItem menuItem = item;
            menu.Items.Add(item.Caption, null, delegate { menuItem.OnClick(); });
          }
        }
        ContextMenuStrip = menu;
      }
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
      if (e.Button == MouseButtons.Left && e.X >= Width - ArrowWidth && ContextMenuStrip != null)
      {
        ContextMenuStrip.Show(this, new Point(0, Height));
        return;
      }
      base.OnMouseUp(e);
    }

    protected override void OnClick(EventArgs e)
    {
      Point point = PointToClient(Cursor.Position);
      if (MouseButtons == MouseButtons.None || point.X < Width - ArrowWidth) base.OnClick(e);
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      base.OnPaint(e);
      int x = Width - ArrowWidth, y = Height / 2 - 2;
      e.Graphics.DrawLine(SystemPens.ControlDark, x, 4, x, Height - 5);
      e.Graphics.FillPolygon(SystemBrushes.ControlText, new[] { new Point(x + 4, y), new Point(x + 12, y), new Point(x + 8, y + 4) });
    }
  }

  public class PanelControl : Panel, ISupportInitialize
  {
    private BorderStyles m_borderStyle = BorderStyles.Default;

    public PanelControl()
    {
      base.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      Appearance = new AppearanceObject(delegate { if (Appearance.Options.UseBackColor) BackColor = Appearance.BackColor; });
    }

    public AppearanceObject Appearance { get; private set; }

    public new BorderStyles BorderStyle
    {
      get { return m_borderStyle; }
      set
      {
        m_borderStyle = value;
        base.BorderStyle = (value == BorderStyles.NoBorder) ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle;
      }
    }

    public void BeginInit() { }
    public void EndInit() { }
  }

  public class GroupControl : GroupBox, ISupportInitialize
  {
    public void BeginInit() { }
    public void EndInit() { }
  }

  public class SplitContainerControl : SplitContainer, ISupportInitialize
  {
    public int SplitterPosition { get { return SplitterDistance; } set { SplitterDistance = value; } }

    void ISupportInitialize.BeginInit() { }
    void ISupportInitialize.EndInit() { }
  }

  public class TextEdit : TextBox
  {
    public TextEdit()
    {
      Properties = new RepositoryItemTextEdit(this);
      TextChanged += delegate { if (EditValueChanged != null) EditValueChanged(this, EventArgs.Empty); };
    }

    public event EventHandler EditValueChanged;

    public RepositoryItemTextEdit Properties { get; private set; }

    public object EditValue
    {
      get { return Text; }
      set { Text = (value == null) ? string.Empty : value.ToString(); }
    }
  }

  public class MemoEdit : TextEdit
  {
    public MemoEdit()
    {
      Multiline = true;
      ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
    }
  }

  public class CheckEdit : CheckBox
  {
    public CheckEdit()
    {
      AutoSize = true;
      Properties = new RepositoryItemCheckEdit(this);
      CheckedChanged += delegate { if (EditValueChanged != null) EditValueChanged(this, EventArgs.Empty); };
    }

    public event EventHandler EditValueChanged;

    public RepositoryItemCheckEdit Properties { get; private set; }

    public object EditValue
    {
      get { return Checked; }
      set { Checked = Convert.ToBoolean(value); }
    }
  }

  public class ComboBoxEdit : ComboBox
  {
    public ComboBoxEdit()
    {
      Properties = new RepositoryItemComboBox(this);
    }

    public RepositoryItemComboBox Properties { get; private set; }

    public object EditValue
    {
      get { return SelectedIndex >= 0 ? SelectedItem : Text; }
      set
      {
        int index = Items.IndexOf(value);
        if (index >= 0) SelectedIndex = index;
        else if (DropDownStyle != ComboBoxStyle.DropDownList) Text = (value == null) ? string.Empty : value.ToString();
      }
    }
  }

  /// <summary>
  /// A number editor; with no limits set it takes any value, as its callers set limits after the
  /// first value.
  /// </summary>
  public class SpinEdit : NumericUpDown
  {
    public SpinEdit()
    {
      // With no limits set, the range here is plus or minus one billion, and setting MinValue and
      // MaxValue both to 0 fixes the value at 0. In DevExpress, MinValue and MaxValue both 0 mean
      // no limits.
      Minimum = -1000000000m;
      Maximum = 1000000000m;
      Properties = new RepositoryItemSpinEdit(this);
      ValueChanged += delegate { if (EditValueChanged != null) EditValueChanged(this, EventArgs.Empty); };
    }

    public event EventHandler EditValueChanged;

    public RepositoryItemSpinEdit Properties { get; private set; }

    public object EditValue
    {
      get { return Value; }
      set { Value = Math.Min(Maximum, Math.Max(Minimum, Convert.ToDecimal(value))); }
    }
  }

  /// <summary>
  /// A time-of-day editor; only the time part of a value is kept.
  /// </summary>
  public class TimeEdit : DateTimePicker
  {
    private static readonly DateTime BaseDate = new DateTime(2000, 1, 1);

    public TimeEdit()
    {
      Format = DateTimePickerFormat.Time;
      ShowUpDown = true;
      Value = BaseDate;
      Properties = new RepositoryItemTimeEdit(this);
      ValueChanged += delegate { if (EditValueChanged != null) EditValueChanged(this, EventArgs.Empty); };
    }

    public event EventHandler EditValueChanged;

    public RepositoryItemTimeEdit Properties { get; private set; }

    public DateTime Time
    {
      get { return Value; }
      set { Value = BaseDate + value.TimeOfDay; }
    }

    public object EditValue
    {
      get { return Time; }
      set { Time = Convert.ToDateTime(value); }
    }
  }
}

namespace DevExpress.XtraTab
{
  public class XtraTabPage : TabPage { }

  /// <summary>
  /// This carries no Page or PrevPage, unlike the DevExpress arguments, which give both. A handler
  /// here must read the page being left from SelectedTabPage.
  /// </summary>
  public class TabPageChangingEventArgs : CancelEventArgs { }

  public delegate void TabPageChangingEventHandler(object sender, TabPageChangingEventArgs e);

  /// <summary>
  /// Tab control that asks before a page is left; a cancelled change keeps the current page.
  /// </summary>
  public class XtraTabControl : TabControl, ISupportInitialize
  {
    private XtraTabPage m_leaving;

    public event TabPageChangingEventHandler SelectedPageChanging;

    /// <summary>
    /// While a change is asked about, this is still the page being left.
    /// </summary>
    public XtraTabPage SelectedTabPage
    {
      get { return m_leaving ?? (SelectedTab as XtraTabPage); }
      set { SelectedTab = value; }
    }

    protected override void OnDeselecting(TabControlCancelEventArgs e)
    {
      base.OnDeselecting(e);
      m_leaving = e.TabPage as XtraTabPage;
    }

    protected override void OnSelecting(TabControlCancelEventArgs e)
    {
      base.OnSelecting(e);
      try
      {
        if (e.Cancel || SelectedPageChanging == null || m_leaving == null || m_leaving == e.TabPage) return;
        TabPageChangingEventArgs args = new TabPageChangingEventArgs();
        SelectedPageChanging(this, args);
        e.Cancel = args.Cancel;
      }
      finally
      {
        m_leaving = null;
      }
    }

    public void BeginInit() { }
    public void EndInit() { }
  }
}
