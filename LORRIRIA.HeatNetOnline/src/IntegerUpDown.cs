using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


namespace LORRIRIA.HeatNetOnline
{
  /// <summary>
  /// Integer spinner: a text box with up/down buttons, keeping Minimum &lt;= Value &lt;= Maximum.
  /// </summary>
  public class IntegerUpDown : Control
  {
    private TextBox m_textBox = null;
    private UpDownButtons m_buttons = null;
    private bool m_controlsCreated = false;
    private int m_minimum = DefaultMinimum;
    private int m_maximum = DefaultMaximum;
    private int m_increment = DefaultIncrement;
    private int m_value = DefaultValue;
    /// <summary>
    /// Text at focus entry, restored on leave when the typed text is not an integer.
    /// </summary>
    private string m_oldText = string.Empty;
    private const int DefaultMinimum = int.MinValue;
    private const int DefaultMaximum = int.MaxValue;
    private const int DefaultIncrement = 1;
    private const int DefaultValue = 0;
    private const bool DefaultReadOnly = false;
    public event EventHandler ValueChanged;

    public IntegerUpDown()
    { InitializeControl(); }

    public IntegerUpDown(IContainer container)
    {
      container.Add(this);
      InitializeControl();
    }

    private void InitializeControl()
    {
      // style the items
      ResizeRedraw = true;

      // set the control styles
      SetStyle(
          ControlStyles.FixedHeight,
          true);

      // create the buttons
      m_buttons = new UpDownButtons();
      m_buttons.UpClick += new EventHandler(OnButtons_UpClick);
      m_buttons.DownClick += new EventHandler(OnButtons_DownClick);
      Controls.Add(m_buttons);

      // create the textbox
      m_textBox = new TextBox();
      m_textBox.Enter += new EventHandler(OnTextBox_Enter);
      m_textBox.KeyPress += new KeyPressEventHandler(OnTextBox_KeyPress);
      m_textBox.Leave += new EventHandler(OnTextBox_Leave);
      m_textBox.ReadOnly = DefaultReadOnly;
      m_textBox.Width = 100;
      m_textBox.Visible = true;
      Controls.Add(m_textBox);

      // flag that the controls are created
      m_controlsCreated = true;

      // update the height
      Height = m_textBox.Height;

      // update the text
      UpdateText();
    }

    private void OnTextBox_Enter(object sender, EventArgs e)
    {
      m_oldText = m_textBox.Text;
      m_textBox.SelectAll();
    }

    /// <summary>
    /// Typed values are clamped to Minimum and Maximum, and ValueChanged is raised when the value
    /// changes.
    /// </summary>
    private void OnTextBox_Leave(object sender, EventArgs e)
    {
      // see if we can convert this value
      int result;
      if (!int.TryParse(m_textBox.Text, out result))
      {
        // update the text
        m_textBox.Text = m_oldText;
      }
      else
      {
        SetValue(Math.Max(m_minimum, Math.Min(m_maximum, result)));
        UpdateText();
      }
    }

    private void SetIncrement(int value)
    {
      // return if nothing needs to be done
      if (value == m_increment)
        return;

      // validate the value
      if (value < 1)
        throw new IndexOutOfRangeException();

      // set the values
      m_increment = value;
    }

    /// <summary>
    /// Lowering Maximum pulls Value and Minimum down with it, so the range never inverts; a
    /// pulled Value is shown and raises ValueChanged.
    /// </summary>
    private void SetMaximum(int value)
    {
      // return if nothing needs to be done
      if (value == m_maximum)
        return;

      // set the values
      m_maximum = value;
      bool valueChanged = (m_value > m_maximum);
      if (valueChanged)
        m_value = m_maximum;
      if (m_minimum > m_maximum)
        m_minimum = m_maximum;

      // process the change
      ProcessRangeChange();
      if (valueChanged)
      {
        UpdateText();
        OnValueChanged(new EventArgs());
      }
    }

    /// <summary>
    /// Raising Minimum pushes Value and Maximum up with it; a pushed Value is shown and raises
    /// ValueChanged.
    /// </summary>
    private void SetMinimum(int value)
    {
      // return if nothing needs to be done
      if (value == m_minimum)
        return;

      // set the values
      m_minimum = value;
      bool valueChanged = (m_value < m_minimum);
      if (valueChanged)
        m_value = m_minimum;
      if (m_maximum < m_minimum)
        m_maximum = m_minimum;

      // process the change
      ProcessRangeChange();
      if (valueChanged)
      {
        UpdateText();
        OnValueChanged(new EventArgs());
      }
    }

    /// <summary>
    /// Rejects out-of-range values instead of clamping; setting the current value does nothing.
    /// </summary>
    private void SetValue(int value)
    {
      // return if nothing needs to be done
      if (value == m_value)
        return;

      // validate the value
      if (value < m_minimum)
        throw new InvalidOperationException();
      if (value > m_maximum)
        throw new InvalidOperationException();

      // update the value
      m_value = value;

      // update the text
      UpdateText();

      // fire the event
      OnValueChanged(new EventArgs());
    }

    private void UpdateSize()
    {
      // set the size
      Size size = new Size(Width, m_textBox.Height);
      if (!Size.Equals(size))
        Size = size;
    }

    private void UpdateText()
    { m_textBox.Text = m_value.ToString(); }

    /// <summary>
    /// MaxLength fits the longest bound, plus one for '-'. Example: min -500, max 99 give 3 and 2
    /// digits, so 4 characters.
    /// </summary>
    private void ProcessRangeChange()
    {
      // calculate the character length of each value
      int trueMinimum = (int)(Math.Log10(Math.Max(1.0, Math.Abs((double)m_minimum))) + 1.0);
      int trueMaximum = (int)(Math.Log10(Math.Max(1.0, Math.Abs((double)m_maximum))) + 1.0);
      int maxPossibleLength = Math.Max(trueMinimum, trueMaximum);

      // if the minimum value is less than 0, add the length of the possible '-' to the minimum length
      if (m_minimum < 0)
        maxPossibleLength++;

      // set the maximum text length
      m_textBox.MaxLength = maxPossibleLength;
    }

    private void OnValueChanged(EventArgs e)
    {
      // Make a temporary copy of the event to avoid possibility of
      // a race condition if the last subscriber unsubscribes
      // immediately after the null check and before the event is raised.
      EventHandler handler = ValueChanged;

      // Event will be null if there are no subscribers.  
      if (handler != null) handler(this, e);
    }

    /// <summary>
    /// Computed as long so m_value - m_increment cannot wrap at int.MinValue before the bound is
    /// applied.
    /// </summary>
    private void OnButtons_DownClick(object sender, EventArgs e)
    {
      // get the new value
      long newValue = (long)m_value - (long)m_increment;

      // bound the value
      if (newValue < m_minimum)
        newValue = m_minimum;

      // did the value change?
      if (m_value != newValue)
      {
        m_value = (int)newValue;
        UpdateText();
        OnValueChanged(new EventArgs());
      }
    }

    private void OnButtons_UpClick(object sender, EventArgs e)
    {
      // get the new value
      long newValue = (long)m_value + (long)m_increment;

      // bound the value
      if (newValue > m_maximum)
        newValue = m_maximum;

      // did the value change?
      if (m_value != newValue)
      {
        m_value = (int)newValue;
        UpdateText();
        OnValueChanged(new EventArgs());
      }
    }

    /// <summary>
    /// Control keys such as Backspace get through, so the number can be edited.
    /// </summary>
    private void OnTextBox_KeyPress(object sender, KeyPressEventArgs e)
    {
      // allow control characters
      if (char.IsControl(e.KeyChar))
        return;

      // only allow the '-' if the minimum value is negative
      if (m_minimum < 0 && e.KeyChar == '-')
        return;

      // allow digits
      if (char.IsDigit(e.KeyChar))
        return;

      // remove this character
      e.KeyChar = '\0';
      e.Handled = true;
    }

    protected override void OnLayout(LayoutEventArgs e)
    {
      // layout the control as normal
      base.OnLayout(e);

      // bail here as everything else requires the UI to be intialized
      if (!m_controlsCreated)
        return;

      // adjust the buttons
      m_buttons.Top = 0;
      // Buttons take three quarters of the height in width and sit at the right edge; the text box
      // fills the rest less one pixel.
      m_buttons.Width = 3 * Height / 4;
      m_buttons.Left = Width - m_buttons.Width;
      m_buttons.Height = Height;

      // adjust the bounds of the textbox
      m_textBox.Left = 0;
      m_textBox.Top = 0;
      m_textBox.Width = Width - m_buttons.Width - 1;
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      base.OnPaint(e);
    }

    protected override void OnSizeChanged(EventArgs e)
    {
      // perform the base class work
      base.OnSizeChanged(e);

      // update the size
      UpdateSize();
    }

    [DefaultValue(DefaultIncrement)]
    [EditorBrowsable(EditorBrowsableState.Always)]
    [Browsable(true)]
    public int Increment
    {
      get { return m_increment; }
      set { SetIncrement(value); }
    }

    [DefaultValue(DefaultMaximum)]
    [EditorBrowsable(EditorBrowsableState.Always)]
    [Browsable(true)]
    public int Maximum
    {
      get { return m_maximum; }
      set { SetMaximum(value); }
    }

    [DefaultValue(DefaultMinimum)]
    [EditorBrowsable(EditorBrowsableState.Always)]
    [Browsable(true)]
    public int Minimum
    {
      get { return m_minimum; }
      set { SetMinimum(value); }
    }

    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public new Padding Padding
    {
      get { return base.Padding; }
      set { base.Padding = value; }
    }

    [DefaultValue(DefaultReadOnly)]
    [EditorBrowsable(EditorBrowsableState.Always)]
    [Browsable(true)]
    public bool ReadOnly
    {
      get { return m_textBox.ReadOnly; }
      set { m_textBox.ReadOnly = value; }
    }

    [DefaultValue(DefaultValue)]
    [EditorBrowsable(EditorBrowsableState.Always)]
    [Browsable(true)]
    public int Value
    {
      get { return m_value; }
      set { SetValue(value); }
    }
  }
}
