/*
 * Stacks two buttons showing up and down triangles and raises their clicks again as UpClick and
 * DownClick. OnLayout splits the height between them on every layout, so they follow resizes.
 */
using System;
using System.Windows.Forms;

namespace LORRIRIA.HeatNetOnline
{
  /// <summary>
  /// An up button above a down button, as used beside the text box of IntegerUpDown.
  /// </summary>
  public class UpDownButtons : Control
  {
    private Button m_upButton = new Button();
    private Button m_downButton = new Button();

    public event EventHandler UpClick;
    public event EventHandler DownClick;

    public UpDownButtons()
    {
      m_upButton.Name = "m_upButton";
      m_upButton.Text = "\u25B2";
      // The sender is this control, not the inner button.
      m_upButton.Click += delegate(object sender, EventArgs e) { if (UpClick != null) UpClick(this, e); };
      m_downButton.Name = "m_downButton";
      m_downButton.Text = "\u25BC";
      m_downButton.Click += delegate(object sender, EventArgs e) { if (DownClick != null) DownClick(this, e); };
      Controls.Add(m_upButton);
      Controls.Add(m_downButton);
    }

    protected override void OnLayout(LayoutEventArgs e)
    {
      base.OnLayout(e);
      m_upButton.SetBounds(0, 0, Width, Height / 2);
      // The down button takes the remainder, so an odd height of 21 gives the up button 10 pixels
      // and the down button 11.
      m_downButton.SetBounds(0, Height / 2, Width, Height - Height / 2);
    }
  }
}
