// Stand-in for the DevExpress WinForms suite (not served by any registry): only the members the
// program calls, each built on the matching Windows Forms control. Skins and look-and-feel do
// nothing visible.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;

namespace DevExpress.Skins
{
  public sealed class SkinManager
  {
    public static readonly SkinManager Default = new SkinManager();

    /// <summary>
    /// Does nothing in this stub; in DevExpress this turns on skinned title bars and borders for
    /// XtraForm windows.
    /// </summary>
    public static void EnableFormSkins() { }

    public void RegisterAssembly(Assembly assembly) { }
  }
}

namespace DevExpress.UserSkins
{
  public sealed class BonusSkins
  {
    public static void Register() { }
  }

  public sealed class OfficeSkins { }
}

namespace DevExpress.LookAndFeel
{
  public sealed class UserLookAndFeel
  {
    public static readonly UserLookAndFeel Default = new UserLookAndFeel();

    public string SkinName { get; set; }

    /// <summary>
    /// Only records the name in this stub; in DevExpress setting the skin style also repaints every
    /// control that uses this look-and-feel in the new skin.
    /// </summary>
    public void SetSkinStyle(string skinName) { SkinName = skinName; }
  }

  public class DefaultLookAndFeel : Component
  {
    private readonly UserLookAndFeel m_lookAndFeel = new UserLookAndFeel();

    public DefaultLookAndFeel(IContainer container) { container.Add(this); }

    public UserLookAndFeel LookAndFeel { get { return m_lookAndFeel; } }
  }
}

namespace DevExpress.Utils
{
  public enum HorzAlignment { Default, Center }

  public enum VertAlignment { Default, Center }

  public enum FormatType { None, Numeric }

  public class FormatInfo
  {
    public string FormatString { get; set; }
    public FormatType FormatType { get; set; }
  }

  public class TextOptions
  {
    private readonly AppearanceObject m_owner;
    private HorzAlignment m_hAlignment;
    private VertAlignment m_vAlignment;

    internal TextOptions(AppearanceObject owner) { m_owner = owner; }

    public HorzAlignment HAlignment { get { return m_hAlignment; } set { m_hAlignment = value; m_owner.OnChanged(); } }
    public VertAlignment VAlignment { get { return m_vAlignment; } set { m_vAlignment = value; m_owner.OnChanged(); } }
  }

  public class AppearanceOptions
  {
    private readonly AppearanceObject m_owner;
    private bool m_useBackColor;

    internal AppearanceOptions(AppearanceObject owner) { m_owner = owner; }

    public bool UseBackColor { get { return m_useBackColor; } set { m_useBackColor = value; m_owner.OnChanged(); } }
  }

  /// <summary>
  /// Colours, image and alignment of a control; its owner applies them when they change.
  /// </summary>
  public class AppearanceObject
  {
    private readonly Action m_changed;
    private Color m_backColor = Color.Empty;
    private Image m_image;
    private ContentAlignment m_imageAlign = ContentAlignment.MiddleLeft;

    public AppearanceObject(Action changed)
    {
      m_changed = changed;
      TextOptions = new TextOptions(this);
      Options = new AppearanceOptions(this);
    }

    internal void OnChanged() { if (m_changed != null) m_changed(); }

    public Color BackColor { get { return m_backColor; } set { m_backColor = value; OnChanged(); } }
    public Image Image { get { return m_image; } set { m_image = value; OnChanged(); } }
    public ContentAlignment ImageAlign { get { return m_imageAlign; } set { m_imageAlign = value; OnChanged(); } }
    public TextOptions TextOptions { get; private set; }
    public AppearanceOptions Options { get; private set; }
  }

  public class ToolTipController : Component
  {
    public ToolTipController(IContainer container) { container.Add(this); }

    /// <summary>
    /// Both properties are only stored in this stub; nothing here ever shows a tooltip.
    /// </summary>
    public bool AllowHtmlText { get; set; }
    public int AutoPopDelay { get; set; }
  }
}

namespace DevExpress.Utils.Menu
{
  public class DXMenuItem
  {
    public DXMenuItem(string caption, EventHandler click)
    {
      Caption = caption;
      if (click != null) Click += click;
    }

    public string Caption { get; set; }

    public event EventHandler Click;

    internal void OnClick()
    {
      if (Click != null) Click(this, EventArgs.Empty);
    }
  }

  public class DXPopupMenu
  {
    private readonly List<DXMenuItem> m_items = new List<DXMenuItem>();

    public List<DXMenuItem> Items { get { return m_items; } }
  }
}
