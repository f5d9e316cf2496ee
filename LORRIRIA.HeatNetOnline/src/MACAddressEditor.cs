using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace LORRIRIA.HeatNetOnline
{
  /// <summary>
  /// Edits a six-byte hardware address as six two-digit hex text boxes separated by colon labels;
  /// m_bytes mirrors the text boxes and is the source of Value.
  /// </summary>
  public sealed class MACAddressEditor: Control
  {
    private const string DefaultBackColorName = "Window";
    private const bool DefaultReadOnly = false;
    private readonly Label[] m_labels;
    /// <summary>
    /// Always six entries, indexed by each text box's Tag; SetValue copies into this array rather
    /// than replacing it.
    /// </summary>
    private byte[] m_bytes = new byte[MACAddress.Length];
    /// <summary>
    /// Stays false until every child exists, so overrides raised by base-class setup during
    /// construction skip touching the arrays.
    /// </summary>
    private bool m_controlsCreated = false;
    private readonly TextBox[] m_textboxes;
    private BorderStyle m_borderStyle = BorderStyle.Fixed3D;
    private bool m_readOnly = DefaultReadOnly;
    public event EventHandler ValueChanged;

    /// <summary>
    /// Children are created before BackColor and styles are set so the overrides that walk the
    /// arrays find them filled.
    /// </summary>
    public MACAddressEditor()
    {
      // allocate the arrays
      m_textboxes = new TextBox[MACAddress.Length];
      m_labels = new Label[5];

      // allocate the text boxes and labels
      int tabIndex = 1;
      // Tab indexes alternate box, label, box, so Tab moves through the six boxes in address
      // order.
      m_textboxes[0] = CreateTextBox(0, tabIndex++);
      m_labels[0] = CreateLabel(tabIndex++);
      m_textboxes[1] = CreateTextBox(1, tabIndex++);
      m_labels[1] = CreateLabel(tabIndex++);
      m_textboxes[2] = CreateTextBox(2, tabIndex++);
      m_labels[2] = CreateLabel(tabIndex++);
      m_textboxes[3] = CreateTextBox(3, tabIndex++);
      m_labels[3] = CreateLabel(tabIndex++);
      m_textboxes[4] = CreateTextBox(4, tabIndex++);
      m_labels[4] = CreateLabel(tabIndex++);
      m_textboxes[5] = CreateTextBox(5, tabIndex++);

      // flag the controls as created
      m_controlsCreated = true;

      // set the default values
      BackColor = Color.FromName(DefaultBackColorName);

      // setup the style for the control
      SetStyle(ControlStyles.FixedHeight, true);
      SetStyle(ControlStyles.FixedWidth, true);

      // set the readonly value
      SetReadOnly(DefaultReadOnly);

      // update the display
      UpdateText();
    }

    protected override void Dispose(bool disposing)
    {
      base.Dispose(disposing);
    }

    private void OnValueChanged()
    {
      // Make a temporary copy of the event to avoid possibility of
      // a race condition if the last subscriber unsubscribes
      // immediately after the null check and before the event is raised.
      EventHandler handler = ValueChanged;

      // Invoke the event only if there are any callers
      if (handler != null) handler(this, new EventArgs());
    }

    /// <summary>
    /// Each box holds one byte: two upper-case hex characters, sized from the width of "MM" in the
    /// control's font.
    /// </summary>
    private TextBox CreateTextBox(byte index, int tabIndex)
    {
      TextBox textbox = new TextBox();

      // create the graphics device context
      using (Graphics graphics = CreateGraphics())
      {
        // measure the size of a text box
        SizeF size = graphics.MeasureString("MM", Font);

        // initialize the control
        textbox.BorderStyle = BorderStyle.None;
        textbox.Dock = DockStyle.Left;
        textbox.MaxLength = 2;
        textbox.Width = (int)size.Width;
        // The tag holds the byte position; GetTextBoxIndex converts it back to index m_bytes.
        textbox.Tag = index.ToString();
        textbox.TabIndex = tabIndex;
        textbox.Text = string.Empty;
        textbox.TextAlign = HorizontalAlignment.Center;
        textbox.CharacterCasing = CharacterCasing.Upper;

        // set the events
        textbox.Enter += new EventHandler(OnTextBox_Enter);
        textbox.Leave += new EventHandler(OnTextBox_Leave);
        textbox.KeyPress += new KeyPressEventHandler(OnTextBox_KeyPress);
        textbox.TextChanged += new EventHandler(OnTextBox_TextChanged);
        textbox.Validating += new System.ComponentModel.CancelEventHandler(OnTextBox_Validating);

        // add the control
        Controls.Add(textbox);
        // With Dock Left, controls docked later sit further left unless brought to front; this
        // keeps byte 0 leftmost.
        textbox.BringToFront();
      }

      return textbox;
    }

    private Label CreateLabel(int tabIndex)
    {
      Label label = new Label();

      // set the control's values
      label.AutoSize = true;
      label.BackColor = Color.Transparent;
      label.Dock = DockStyle.Left;
      label.TabIndex = tabIndex;
      label.Text = ":";
      label.TextAlign = ContentAlignment.MiddleCenter;

      // add the control
      Controls.Add(label);
      label.BringToFront();

      return label;
    }

    [Browsable(true)]
    [DefaultValue(BorderStyle.Fixed3D)]
    [EditorBrowsable(EditorBrowsableState.Always)]
    public BorderStyle BorderStyle
    {
      get { return m_borderStyle; }
      set
      {
        if (m_borderStyle != value)
        {
          m_borderStyle = value;
          UpdateSize();
          Refresh();
        }
      }
    }

    /// <summary>
    /// Space taken by the drawn border: one pixel with visual styles or a single line, the system
    /// 3D border size otherwise, none for BorderStyle.None.
    /// </summary>
    private Padding BorderPadding
    {
      get
      {
        switch (m_borderStyle)
        {
          case BorderStyle.Fixed3D:
            if (Application.RenderWithVisualStyles) return new Padding(1);
            else
            {
              Size size = SystemInformation.Border3DSize;
              return new Padding(size.Width, size.Height, size.Width, size.Height);
            }
          case BorderStyle.FixedSingle:
            return new Padding(1);
          default:
            return new Padding(0);
        }
      }
    }

    private Padding ExtraPadding
    { get { return new Padding(2); } }

    /// <summary>
    /// Example: zero Padding, visual-style 3D border (1) and ExtraPadding (2) give 3 pixels on each
    /// side, 6 in total each way.
    /// </summary>
    private Padding TotalPadding
    { get { return Padding + BorderPadding + ExtraPadding; } }

    /// <summary>
    /// Shrinks the client area by TotalPadding so docked children sit inside the painted border.
    /// </summary>
    public override Rectangle DisplayRectangle
    {
      get
      {
        // get the base class display rectangle
        Rectangle displayRectangle = base.DisplayRectangle;

        // get the total padding
        Padding padding = TotalPadding;

        // calculate the new values
        int x = displayRectangle.Left + padding.Left;
        int y = displayRectangle.Top + padding.Top;
        int width = displayRectangle.Width - padding.Horizontal;
        int height = displayRectangle.Height - padding.Vertical;

        return new Rectangle(x, y, width, height);
      }
    }

    /// <summary>
    /// Height is the tallest child plus vertical padding; before the children exist the current
    /// height is kept.
    /// </summary>
    private int CalculateHeight()
    {
      // initialize the result with the current height
      int result = this.Height;

      // are the controls created?
      if (m_controlsCreated)
      {
        // start from a scratch
        result = 0;

        // iterate the labels
        foreach (Label label in m_labels)
          result = Math.Max(result, label.Height);

        // iterate the textboxes
        foreach (TextBox textbox in m_textboxes)
          result = Math.Max(result, textbox.Height);

        // add the padding
        result += TotalPadding.Vertical;
      }

      return result;
    }

    /// <summary>
    /// Width is the sum of all eleven children plus horizontal padding, so the control exactly fits
    /// its contents.
    /// </summary>
    private int CalculateWidth()
    {
      // initialize the result with the current width
      int result = this.Width;

      // are the controls created?
      if (m_controlsCreated)
      {
        // start from a scratch
        result = 0;

        // iterate the labels
        foreach (Label label in m_labels)
          result += label.Width;

        // iterate the textboxes
        foreach (TextBox textbox in m_textboxes)
          result += textbox.Width;

        // add the padding
        result += TotalPadding.Horizontal;
      }

      return result;
    }

    private Size CalculateSize()
    { return new Size(CalculateWidth(), CalculateHeight()); }

    /// <summary>
    /// Labels are stretched to the full height so their middle-centred colon lines up with the text
    /// boxes.
    /// </summary>
    private void UpdateSize()
    {
      // return if the controls are not created
      if (!m_controlsCreated) return;

      // get the size
      Size size = CalculateSize();

      // set the size
      if (!this.Size.Equals(size))
        this.Size = size;

      // update all the labels
      foreach (Label label in m_labels)
        label.Height = size.Height;
    }

    protected override void OnBackColorChanged(System.EventArgs e)
    {
      // process the event normally
      base.OnBackColorChanged(e);

      // return if the controls are not created
      if (!m_controlsCreated) return;

      // update the back color in all the textboxes
      foreach (TextBox textbox in m_textboxes)
        textbox.BackColor = BackColor;
    }

    protected override void OnClientSizeChanged(EventArgs e)
    {
      // process the event normally
      base.OnClientSizeChanged(e);

      // update the size
      UpdateSize();
    }

    /// <summary>
    /// Disabled boxes show the control colour regardless of BackColor.
    /// </summary>
    protected override void OnEnabledChanged(EventArgs e)
    {
      // process the event normally
      base.OnEnabledChanged(e);

      // update all the textboxes
      Color color = Enabled ? BackColor : SystemColors.Control;
      foreach (TextBox textbox in m_textboxes)
        textbox.BackColor = color;
    }

    protected override void OnEnter(EventArgs e)
    {
      // process the event normally
      base.OnEnter(e);

      // pass the event onto the first textbox, unless the user entered through another one
      if (!m_textboxes.Any(textbox => textbox.Focused)) m_textboxes[0].Focus();
    }

    protected override void OnPaddingChanged(EventArgs e)
    {
      // process the event normally
      base.OnPaddingChanged(e);

      // update the size
      UpdateSize();
    }

    /// <summary>
    /// The background is filled before the border so the border is not painted over; a non-default
    /// BackColor is kept even when disabled.
    /// </summary>
    protected override void OnPaint(PaintEventArgs e)
    {
      // paint normally
      base.OnPaint(e);

      // create the brush
      Color backColor = Enabled || (BackColor.Name != DefaultBackColorName) ? BackColor : SystemColors.Control;
      using (Brush brush = new SolidBrush(backColor))
      {
        Rectangle rect;
        switch (m_borderStyle)
        {
          case BorderStyle.FixedSingle:
            rect = new Rectangle(new Point(0, 0), new Size(Width, Height));
            e.Graphics.FillRectangle(brush, rect);
            ControlPaint.DrawBorder(e.Graphics, rect, SystemColors.WindowFrame, ButtonBorderStyle.Solid);
            break;
          case BorderStyle.Fixed3D:
            // Width and Height are reduced by one because DrawRectangle's outline reaches one
            // pixel past the rectangle's size.
            rect = new Rectangle(new Point(0, 0), new Size(Width - 1, Height - 1));
            e.Graphics.FillRectangle(brush, rect);

            // is the visual rendering enabled?
            if (Application.RenderWithVisualStyles)
            {
              ControlPaint.DrawVisualStyleBorder(e.Graphics, rect);
            }

            // no, we need to do it ourselves
            else
            {
              // draw the outer rectangle
              using (Pen pen = new Pen(Parent.BackColor))
                e.Graphics.DrawRectangle(pen, rect);

              // draw the border
              ControlPaint.DrawBorder3D(e.Graphics, rect, Border3DStyle.Sunken, Border3DSide.All);

              // paint the background
              Padding padding = BorderPadding;
              rect.X += padding.Left;
              rect.Y += padding.Top;
              rect.Width -= padding.Horizontal;
              rect.Height -= padding.Vertical;
              e.Graphics.FillRectangle(brush, rect);
            }
            break;
        }
      }
    }

    protected override void OnPaintBackground(PaintEventArgs e)
    {
      // paint normally
      base.OnPaintBackground(e);
    }

    protected override void OnSizeChanged(EventArgs e)
    {
      // process the event normally
      base.OnSizeChanged(e);

      // update the size
      UpdateSize();
    }

    protected override void OnTabStopChanged(EventArgs e)
    {
      // process the event normally
      base.OnTabStopChanged(e);

      // return if the controls are not created
      if (!m_controlsCreated) return;

      // update all the textboxes
      foreach (TextBox textbox in m_textboxes)
        textbox.TabStop = TabStop;
    }

    private void OnTextBox_Enter(object sender, EventArgs e)
    {
      // retrieve the valid textbox
      TextBox textbox = sender as TextBox;
      if (textbox == null) return;

      // select all the text
      textbox.SelectAll();
    }

    /// <summary>
    /// Only hex digits and control keys such as Backspace get through; CharacterCasing turns a-f
    /// into upper case.
    /// </summary>
    private void OnTextBox_KeyPress(object sender, KeyPressEventArgs e)
    {
      // allow control characters
      if (char.IsControl(e.KeyChar)) return;

      // allow digits
      if (char.IsDigit(e.KeyChar)) return;

      // allow [a-f], [A-F]
      if ("abcdefABCDEF".IndexOf(e.KeyChar) >= 0) return;

      // remove this character
      e.KeyChar = '\0';
      e.Handled = true;
    }

    private void OnTextBox_Leave(object sender, EventArgs e)
    {
      // retrieve the valid textbox control
      TextBox textbox = sender as TextBox;
      if (textbox == null) return;

      // format the textbox new value
      FormatTextboxValue(textbox);

      // update the value
      m_bytes[GetTextBoxIndex(textbox)] = (byte)GetTextboxValue(textbox, 0, 0xFF);
    }

    /// <summary>
    /// Every edit updates the byte at once and raises ValueChanged, so Value is current while
    /// typing.
    /// </summary>
    private void OnTextBox_TextChanged(object sender, EventArgs e)
    {
      // retrieve the valid textbox
      TextBox textbox = sender as TextBox;
      if (textbox == null) return;

      // update the value
      m_bytes[GetTextBoxIndex(textbox)] = (byte)GetTextboxValue(textbox, 0, 0xFF);

      // notify every one 
      OnValueChanged();
    }

    /// <summary>
    /// Reads with a 0xFFFF cap, so an over-range value is seen here, reset to FF and refocused.
    /// </summary>
    private void OnTextBox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
    {
      // validate cast
      TextBox textbox = sender as TextBox;
      if (textbox == null) return;

      // get the value
      ushort value = GetTextboxValue(textbox, 0, 0xFFFF);

      // is the value higher than allowed?
      if (value > 0xFF)
      {
        value = 0xFF;
        textbox.Text = FormatByte((byte)value);
        textbox.Focus();
        textbox.SelectAll();
      }
    }

    private int GetTextBoxIndex(TextBox textbox)
    { return Convert.ToUInt16(textbox.Tag); }

    /// <summary>
    /// Empty text, and pasted text that is not hex or exceeds FFFF, give 0 before clamping.
    /// </summary>
    private ushort GetTextboxValue(TextBox textbox, ushort min, ushort max)
    {
      // default to the minimum
      ushort result = 0;

      // is there any text?
      if (textbox.Text.Length > 0 && !ushort.TryParse(textbox.Text, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out result))
        result = 0;

      // clamp the value
      if (result < min) result = min;
      if (result > max) result = max;

      return result;
    }

    private MACAddress GetValue()
    { return new MACAddress(m_bytes); }

    private string FormatByte(byte value)
    { return value.ToString("X2"); }

    private void FormatTextboxValue(TextBox textbox)
    {
      // get the value
      byte value = (byte)GetTextboxValue(textbox, 0, 0xFF);

      // format the text
      textbox.Text = FormatByte(value);
    }

    private void SetReadOnly(bool value)
    {
      // verify we are to do something
      if (m_readOnly == value) return;

      // update the value
      m_readOnly = value;

      // iterate the textboxes
      foreach (TextBox textbox in m_textboxes)
        textbox.ReadOnly = value;
    }

    /// <summary>
    /// Reads exactly six bytes from the address; a shorter byte array would throw here.
    /// </summary>
    private void SetValue(MACAddress value)
    {
      // update the values
      byte[] bytes = value.GetAddressBytes();
      for (int i = 0; i < m_textboxes.Length; i++)
      {
        m_bytes[i] = bytes[i];
      }

      // update the textboxes
      UpdateText();
    }

    private void UpdateText()
    {
      // iterate the bytes
      for (int i = 0; i < m_textboxes.Length; i++)
      {
        m_textboxes[i].Text = FormatByte(m_bytes[i]);
      }
    }

    private void UpdateValue()
    {
      // iterate the textboxes
      for (int i = 0; i < m_textboxes.Length; i++)
      {
        m_bytes[i] = (byte)GetTextboxValue(m_textboxes[i], 0, 0xFF);
      }
    }

    [DefaultValue(typeof(Color), DefaultBackColorName)]
    public override Color BackColor
    {
      get { return base.BackColor; }
      set { base.BackColor = value; }
    }

    [DefaultValue(DefaultReadOnly)]
    [EditorBrowsable(EditorBrowsableState.Always)]
    public bool ReadOnly
    {
      get { return m_readOnly; }
      set { SetReadOnly(value); }
    }

    /// <summary>
    /// Minimum and maximum always equal the calculated size, so the control cannot be resized;
    /// assigned values are ignored.
    /// </summary>
    public override Size MaximumSize
    {
      get { return CalculateSize(); }
      set { base.MaximumSize = CalculateSize(); }
    }

    public override Size MinimumSize
    {
      get { return CalculateSize(); }
      set { base.MinimumSize = CalculateSize(); }
    }

    [Browsable(true)]
    [EditorBrowsable(EditorBrowsableState.Always)]
    public MACAddress Value
    {
      get { return GetValue(); }
      set { SetValue(value); }
    }
  }
}
