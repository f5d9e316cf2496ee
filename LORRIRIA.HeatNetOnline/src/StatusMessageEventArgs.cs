/*
 * Carries a status message to event handlers; the constructor rejects null, so Message is never
 * null.
 */
using System;
using System.Windows.Forms;

namespace LORRIRIA.HeatNetOnline
{
  public sealed class StatusMessageEventArgs: EventArgs
  {
    private string m_message = string.Empty;

    public StatusMessageEventArgs(string message)
    {
      if (message == null) throw new ArgumentNullException();
      m_message = message;
    }

    public string Message
    { get { return m_message; } }
  }
}
