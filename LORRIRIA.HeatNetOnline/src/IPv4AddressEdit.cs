/*
 * Presents an IPv4 address as four numeric text boxes separated by dot labels, all docked left
 * inside a control that paints its own border. The four-byte array m_bytes holds the value: typing
 * updates it through TextChanged, leaving or validating a box clamps and reformats the text, and
 * SetValue or a format change writes the bytes back into the boxes through UpdateText. The control
 * sizes itself from its children plus padding and pins its minimum and maximum size to that
 * result, so it cannot be stretched. ValueChanged is raised from the boxes' TextChanged handler,
 * so changes made in code raise it too.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Windows.Forms;

namespace LORRIRIA.HeatNetOnline
{
    /// <summary>
    /// Makes ValueChanged the event the designer picks by default.
    /// </summary>
    [
        DefaultEvent("ValueChanged")
    ]
    public sealed class IPv4AddressEdit : Control
    {
        #region Constants

        // Default values
        private const BorderStyle DefaultBorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
        private const bool DefaultReadOnly = false;
        private const string DefaultBackColorName = "Window";

        #endregion

        #region Private Fields

        /// <summary>
        /// Chooses how FormatOctet writes each octet: Short drops leading zeros, Long pads to three
        /// digits.
        /// </summary>
        private OctetFormat m_octetFormat = OctetFormat.Short;
        private BorderStyle m_borderStyle = DefaultBorderStyle;
        private bool m_readOnly = DefaultReadOnly;

        /// <summary>
        /// Stays false until all seven children exist; the size, colour and tab-stop handlers check
        /// it, so events raised while the constructor is still adding children do not walk arrays
        /// that still hold null entries.
        /// </summary>
        private bool m_controlsCreated = false;

        /// <summary>
        /// Index i of m_textboxes shows m_bytes[i]; each box also carries i as a string in its Tag,
        /// which GetTextBoxIndex reads back.
        /// </summary>
        private readonly TextBox[] m_textboxes;
        private readonly Label[] m_labels;

        /// <summary>
        /// The address itself, most significant octet first; GetValue builds the IPAddress from it,
        /// so it must keep exactly four entries.
        /// </summary>
        private byte[] m_bytes = new byte[] { 0, 0, 0, 0 };

        #endregion

        #region Constructors

        public IPv4AddressEdit()
        {
            m_textboxes = new TextBox[4];
            m_labels = new Label[3];

            // Tab indexes run from 1 to 7, alternating box and dot, so tabbing moves left to right
            // through the octets.
            int tabIndex = 1;             
            
            // Octet 1
            m_textboxes[0] = CreateTextBox(0, tabIndex++);

            // Dot 1
            m_labels[0] = CreateLabel(tabIndex++);
            
            // Octet 2
            m_textboxes[1] = CreateTextBox(1, tabIndex++);

            // Dot 2
            m_labels[1] = CreateLabel(tabIndex++);
            
            // Octet 3
            m_textboxes[2] = CreateTextBox(2, tabIndex++);

            // Dot 3
            m_labels[2] = CreateLabel(tabIndex++);
            
            // Octet 4
            m_textboxes[3] = CreateTextBox(3, tabIndex++);

            // Set only after the last child is added, so the size calculations from here on see
            // the real children.
            m_controlsCreated = true;

            // Setup control
            BackColor = SystemColors.Window;
            // Together with the MinimumSize and MaximumSize overrides, these styles keep the
            // control at the size computed from its children.
            SetStyle(ControlStyles.FixedHeight, true);
            SetStyle(ControlStyles.FixedWidth, true);
            // DefaultReadOnly is false and m_readOnly already starts false, so SetReadOnly returns
            // here without touching the boxes.
            SetReadOnly(DefaultReadOnly);
            UpdateText();
        }

        #endregion

        #region IDisposable Method(s)

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        #endregion

        #region Event(s)

        public event EventHandler ValueChanged;

        #endregion

        #region Private Helper Method(s)

        private void OnValueChanged()
        {
            // Called once per TextChanged of any box, so a SetValue that changes several octets
            // raises ValueChanged several times.
            if (ValueChanged != null) ValueChanged(this, new EventArgs());
        }

        /// <summary>
        /// Creates an octet box as wide as "MM" in the control's current font, limited to three
        /// characters, and wires its focus, key, text and validation handlers to this control. Each
        /// child is brought to front after being added; with left docking this lines the children
        /// up left to right in creation order.
        /// </summary>
        private TextBox CreateTextBox(byte index, int tabIndex)
        {
            TextBox textbox = new TextBox();

            // The Graphics object is needed only to measure text, and the using block disposes it.
            using (Graphics graphics = CreateGraphics())
            {
                SizeF extent = graphics.MeasureString("MM", this.Font);
                textbox.BorderStyle = System.Windows.Forms.BorderStyle.None;
                textbox.Dock = DockStyle.Left;
                textbox.MaxLength = 3;
                textbox.Width = (int)extent.Width;
                // Stored as a string and turned back into a number by GetTextBoxIndex.
                textbox.Tag = index.ToString();
                textbox.TabIndex = tabIndex;
                textbox.Text = string.Empty;
                textbox.TextAlign = HorizontalAlignment.Center;
                textbox.CharacterCasing = CharacterCasing.Upper;
                textbox.Enter += new EventHandler(OnTextBox_Enter);
                textbox.Leave += new EventHandler(OnTextBox_Leave);
                textbox.KeyPress += new KeyPressEventHandler(OnTextBox_KeyPress);
                textbox.TextChanged += new EventHandler(OnTextBox_TextChanged);
                textbox.Validating += new CancelEventHandler(OnTextBox_Validating);
                this.Controls.Add(textbox);
                textbox.BringToFront();
            }

            return textbox;
        }

        private Label CreateLabel(int tabIndex)
        {
            Label label = new Label();
            label.AutoSize = true;
            label.BackColor = Color.Transparent;
            label.Dock = DockStyle.Left;
            label.TabIndex = tabIndex;
            label.Text = ".";
            label.TextAlign = ContentAlignment.MiddleCenter;
            this.Controls.Add(label);
            label.BringToFront();
            return label;
        }

        /// <summary>
        /// Width of the drawn border on each side: Fixed3D uses 1 pixel under visual styles and the
        /// system 3D border size otherwise, FixedSingle uses 1, and None uses 0.
        /// </summary>
        private Padding BorderPadding
        {
            get
            {
                switch(m_borderStyle)
                {
                    case BorderStyle.Fixed3D:
                        {
                            Padding padding;

                            if (System.Windows.Forms.Application.RenderWithVisualStyles) padding = new Padding(1);
                            else
                            {
                                Size extent = SystemInformation.Border3DSize;
                                padding = new Padding(extent.Width, extent.Height, extent.Width, extent.Height);
                            }

                            return padding;
                        }

                    case BorderStyle.FixedSingle:
                        return new Padding(1);
                }

                return new Padding(0);
            }
        }

        /// <summary>
        /// A fixed 2-pixel gap on each side between the border and the child controls.
        /// </summary>
        private Padding ExtraPadding
        {
            get
            {
                return new Padding(2);
            }
        }

        /// <summary>
        /// Example: Padding of 0 with FixedSingle gives 0 + 1 + 2 = 3 pixels per side, so 6
        /// horizontally and 6 vertically.
        /// </summary>
        private Padding TotalPadding
        {
            get
            {
                return this.Padding + this.BorderPadding + this.ExtraPadding;
            }
        }

        /// <summary>
        /// Shrinks the base display area by the total padding, so docked children are laid out
        /// inside the border and gap. Example: a 100 by 20 base rectangle at 0,0 with 3 pixels per
        /// side becomes 3,3 sized 94 by 14.
        /// </summary>
        public override Rectangle DisplayRectangle
        {
            get
            {
                Rectangle r = base.DisplayRectangle;
                Padding padding = this.TotalPadding;

                int x = r.Left + padding.Left;
                int y = r.Top + padding.Top;
                int width = r.Width - padding.Horizontal;
                int height = r.Height - padding.Vertical;

                return new Rectangle(x, y, width, height);
            }
        }

        /// <summary>
        /// Before the children exist it returns the current height unchanged; afterwards the height
        /// is the tallest child plus the vertical padding.
        /// </summary>
        private int CalculateHeight()
        {
            int height = this.Height;

            if (m_controlsCreated)
            {
                height = 0;

                foreach (Label label in m_labels) height = Math.Max(height, label.Height);
                foreach (TextBox textbox in m_textboxes) height = Math.Max(height, textbox.Height);

                height += this.TotalPadding.Vertical;
            }

            return height;
        }

        /// <summary>
        /// Children sit side by side, so the width is the sum of four box widths and three dot
        /// widths plus the horizontal padding. Example: boxes of 20 and dots of 8 with 3-pixel
        /// padding give 80 + 24 + 6 = 110.
        /// </summary>
        private int CalculateWidth()
        {
            int width = this.Width;

            if (m_controlsCreated)
            {
                width = 0;

                foreach (Label label in m_labels) width += label.Width;
                foreach (TextBox textbox in m_textboxes) width += textbox.Width;

                width += this.TotalPadding.Horizontal;
            }

            return width;
        }

        private Size CalculateSize()
        {
            return new Size(CalculateWidth(), CalculateHeight());
        }

        private void UpdateSize()
        {
            Size size = CalculateSize();

            // Setting Size raises SizeChanged, which calls UpdateSize again; the equality check
            // ends that loop once the size matches.
            if (!this.Size.Equals(size)) this.Size = size;
        }

        protected override void OnBackColorChanged(EventArgs e)
        {
            base.OnBackColorChanged(e);

            // Only the boxes follow BackColor; the dot labels are transparent.
            if (!m_controlsCreated) return;

            foreach (TextBox textbox in m_textboxes) textbox.BackColor = this.BackColor;
        }

        protected override void OnClientSizeChanged(EventArgs e)
        {
            base.OnClientSizeChanged(e);
            UpdateSize();
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);

            // Disabled boxes take the system Control colour, and re-enabling restores the
            // control's BackColor.
            Color color = (this.Enabled ? this.BackColor : SystemColors.Control);

            foreach (TextBox textbox in m_textboxes) textbox.BackColor = color;
        }

        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);

            // Focus on first text box, unless the user entered through another one
            if (!m_textboxes.Any(textbox => textbox.Focused)) m_textboxes[0].Focus();
        }

        protected override void OnPaddingChanged(EventArgs e)
        {
            base.OnPaddingChanged(e);
            UpdateSize();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // The fill uses BackColor while enabled, or whenever BackColor is not the default
            // Window colour; only a disabled control with the default colour is filled with the
            // system Control colour.
            Color color = this.Enabled || (BackColor.Name != DefaultBackColorName) ? this.BackColor : SystemColors.Control;

            using (Brush brush = new SolidBrush(color))
            {
                switch(m_borderStyle)
                {
                    case System.Windows.Forms.BorderStyle.FixedSingle:
                        {
                            // FixedSingle fills the whole client area and draws a one-pixel
                            // WindowFrame border on its edge.
                            Rectangle rectangle = new Rectangle(new Point(0, 0), new Size(this.Width, this.Height));
                            e.Graphics.FillRectangle(brush, rectangle);
                            ControlPaint.DrawBorder(e.Graphics, rectangle, SystemColors.WindowFrame, ButtonBorderStyle.Solid);
                            break;
                        }

                    case System.Windows.Forms.BorderStyle.Fixed3D:
                        {
                            // Fixed3D fills and draws on a rectangle one pixel smaller than the
                            // control in each direction.
                            Rectangle rectangle = new Rectangle(new Point(0, 0), new Size(this.Width - 1, this.Height - 1));
                            e.Graphics.FillRectangle(brush, rectangle);

                            if (System.Windows.Forms.Application.RenderWithVisualStyles) ControlPaint.DrawVisualStyleBorder(e.Graphics, rectangle);
                            else
                            {
                                // Without visual styles, an outline in the parent's back colour is
                                // drawn first, then the sunken 3D border, and then the area inside
                                // the border width from BorderPadding is filled again.
                                using (Pen pen = new Pen(this.Parent.BackColor))
                                {
                                    e.Graphics.DrawRectangle(pen, rectangle);
                                }

                                ControlPaint.DrawBorder3D(e.Graphics, rectangle, Border3DStyle.Sunken, Border3DSide.All);

                                // Remove Border
                                Padding padding = BorderPadding;
                                // Example: with a 2 by 2 system 3D border and a 99 by 19
                                // rectangle, the second fill covers 2,2 sized 95 by 15.
                                rectangle.X += padding.Left;
                                rectangle.Y += padding.Top;
                                rectangle.Width -= padding.Horizontal;
                                rectangle.Height -= padding.Vertical;
                                e.Graphics.FillRectangle(brush, rectangle);
                            }
                            break;
                        }
                }
            }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // Every resize is followed by UpdateSize, which snaps the control back to its computed
            // size.
            UpdateSize();
        }

        protected override void OnTabStopChanged(EventArgs e)
        {
            base.OnTabStopChanged(e);

            if (!m_controlsCreated) return;

            // The children take over the control's TabStop, so the whole control leaves or rejoins
            // the tab order as one.
            foreach (TextBox textbox in m_textboxes) textbox.TabStop = this.TabStop;
        }

        private void OnTextBox_Enter(object sender, EventArgs e)
        {
            TextBox textbox = sender as TextBox;

            if (textbox == null) return;

            // Selecting all on entry lets a typed digit replace the whole octet.
            textbox.SelectAll();
        }

        private void OnTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Allow control characters for edit box
            if (char.IsControl(e.KeyChar)) return;

            // Only allow numeric characters for edit box
            if (!char.IsDigit(e.KeyChar))
            {
                // Clearing the character and marking the event handled drops the key, so letters,
                // dots and other symbols never reach the box; pasted text is not filtered here and
                // is handled by GetTextboxValue.
                e.KeyChar = (char)0;
                e.Handled = true;
            }
        }

        private void OnTextBox_Leave(object sender, EventArgs e)
        {
            TextBox textbox = sender as TextBox;

            if (textbox == null) return;

            // Rewrites the text in the chosen format before storing it, e.g. "07" becomes "7" in
            // Short format and "007" in Long.
            FormatTextboxValue(textbox);
            m_bytes[GetTextBoxIndex(textbox)] = (byte)GetTextboxValue(textbox, 0, 255);           
        }

        private void OnTextBox_TextChanged(object sender, EventArgs e)
        {
            TextBox textbox = sender as TextBox;

            if (textbox == null) return;

            // Values above 255 are clamped here, so typing 300 stores 255 at once, while the box
            // still shows 300 until Leave or Validating rewrites it.
            m_bytes[GetTextBoxIndex(textbox)] = (byte)GetTextboxValue(textbox, 0, 255);

            OnValueChanged();
        }

        private void OnTextBox_Validating(object sender, CancelEventArgs e)
        {
            TextBox textbox = sender as TextBox;

            if (textbox == null) return;

            // Reads with an upper bound of 65535 so that values above 255 are seen rather than
            // clamped away; with MaxLength 3 the largest typed value is 999.
            ushort value = GetTextboxValue(textbox, 0, 65535);

            if (value > 255)
            {
                // An out-of-range octet is replaced by 255, and focus stays in the box with its
                // text selected.
                value = 255;
                textbox.Text = FormatOctet((byte)value);
                textbox.Focus();
                textbox.SelectAll();
            }
        }

        private int GetTextBoxIndex(TextBox textbox)
        {
            // Reads back the index that CreateTextBox stored as a string in Tag.
            return Convert.ToUInt16(textbox.Tag);
        }

        /// <summary>
        /// Parses the box text and clamps it into min..max. Example: "300" with 0..255 gives 255,
        /// and "" gives 0, which is then raised to min.
        /// </summary>
        private ushort GetTextboxValue(TextBox textbox, ushort min, ushort max)
        {
            ushort value = 0;

            // Empty text, and pasted text that is not a plain number of at most 65535, count as 0.
            if (textbox.Text.Length > 0 && !ushort.TryParse(textbox.Text, out value)) value = 0;

            if (value < min) value = min;
            if (value > max) value = max;

            return value;
        }

        private IPAddress GetValue()
        {
            return new IPAddress(this.m_bytes);
        }

        private string FormatOctet(byte octet)
        {
            switch(m_octetFormat)
            {
                case OctetFormat.Short:
                    // "##0" drops leading zeros but keeps a single 0: 7 gives "7" and 0 gives "0".
                    // "000" pads to three digits: 7 gives "007".
                    return octet.ToString("##0");

                case OctetFormat.Long:
                    return octet.ToString("000");
            }

            // Any other enum value falls back to the Short layout.
            return octet.ToString("##0");
        }

        private void FormatTextboxValue(TextBox textbox)
        {
            byte value = (byte)GetTextboxValue(textbox, 0, 255);
            textbox.Text = FormatOctet(value);
        }

        private void SetReadOnly(bool value)
        {
            // Returns early when the value is unchanged, so the boxes are touched only on a real
            // change.
            if (m_readOnly == value) return;

            m_readOnly = value;

            foreach (TextBox textbox in m_textboxes) textbox.ReadOnly = value;
        }

        private void SetValue(IPAddress value)
        {
            byte[] octets = value.GetAddressBytes();

            // Addresses that are not IPv4 are ignored and leave the current value and text as they
            // were.
            if (value.AddressFamily != System.Net.Sockets.AddressFamily.InterNetwork) return;

            this.m_bytes[0] = octets[0];
            this.m_bytes[1] = octets[1];
            this.m_bytes[2] = octets[2];
            this.m_bytes[3] = octets[3];

            // Pushes the new bytes into the boxes; each box whose text changes raises TextChanged,
            // which stores the same byte back and raises ValueChanged.
            UpdateText();
        }

        private void UpdateText()
        {
            for(int i=0; i<m_textboxes.Length; i++)
            {
                m_textboxes[i].Text = FormatOctet(this.m_bytes[i]);
            }
        }

        /// <summary>
        /// Rebuilds all four bytes from the boxes' current text, each clamped to 0..255, the
        /// reverse of UpdateText.
        /// </summary>
        private void UpdateValue()
        {
            for (int i = 0; i < m_textboxes.Length; i++)
            {
                this.m_bytes[i] = (byte)GetTextboxValue(m_textboxes[i], 0, 255);
            }
        }
        #endregion

        #region Public Propert(ies)
        [
            Browsable(true),
            DefaultValue(DefaultBorderStyle),
            EditorBrowsable(EditorBrowsableState.Always)
        ]
        public BorderStyle BorderStyle
        {
            get
            {
                return m_borderStyle;
            }
            set
            {
                if (m_borderStyle == value) return;

                m_borderStyle = value;
                // A new border style changes BorderPadding and so the computed size; UpdateSize
                // resizes the control, and Refresh repaints the new border at once.
                UpdateSize();
                this.Refresh();
            }
        }

        [
            Browsable(true),
            DefaultValue(OctetFormat.Short),
            EditorBrowsable(EditorBrowsableState.Always)
        ]
        public OctetFormat Format
        {
            get
            {
                return m_octetFormat;
            }
            set
            {
                if (value == m_octetFormat) return;

                m_octetFormat = value;
                // Reformats all four boxes from m_bytes; the value itself does not change.
                UpdateText();
            }
        }

        /// <summary>
        /// Both getters return the size computed from the children, and both setters ignore the
        /// given value and store that computed size instead, so the control's size is fixed by its
        /// contents.
        /// </summary>
        public override Size MaximumSize
        {
            get
            {
                return CalculateSize();
            }
            set
            {
                base.MaximumSize = CalculateSize();
            }
        }

        public override Size MinimumSize
        {
            get
            {
                return CalculateSize();
            }
            set
            {
                base.MinimumSize = CalculateSize();
            }
        }

        /// <summary>
        /// Redeclared to give the designer the default Window colour; the value still lives in the
        /// base class.
        /// </summary>
        [
            DefaultValue(typeof(Color), DefaultBackColorName)
        ]
        public override Color BackColor
        {
            get
            {
                return base.BackColor;
            }
            set
            {
                base.BackColor = value;
            }
        }

        [
            DefaultValue(DefaultReadOnly),
            EditorBrowsable(EditorBrowsableState.Always)
        ]
        public bool ReadOnly
        {
            get
            {
                return m_readOnly;
            }
            set
            {
                SetReadOnly(value);
            }
        }

        [
            Browsable(true),
            EditorBrowsable(EditorBrowsableState.Always)
        ]
        public IPAddress Value
        {
            // Returns a new IPAddress built from m_bytes, e.g. bytes 192, 168, 1, 10 give
            // 192.168.1.10.
            get
            {
                return GetValue();
            }
            set
            {
                SetValue(value);
            }
        }

        /// <summary>
        /// Untyped form of Value: the setter accepts only an IPAddress and throws ArgumentException
        /// for anything else, null included.
        /// </summary>
        public object EditValue
        {
            get
            {
                return GetValue();
            }
            set
            {
                if (!(value is IPAddress)) throw new ArgumentException();
                SetValue(value as IPAddress);
            }
        }
        #endregion

        #region Enumeration(s)

        /// <summary>
        /// Selects how octets are written; see FormatOctet.
        /// </summary>
        public enum OctetFormat
        {
            Short = 0,
            Long = 1,
        }

        #endregion
    }
}
