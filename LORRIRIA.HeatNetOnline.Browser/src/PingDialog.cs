/*
 * Pings the address typed into the editor when OK is pressed, blocking under a wait cursor, and
 * reports whether a response arrived; Cancel closes the dialog.
 */
using System;
using System.Net.Sockets;
using System.Windows.Forms;

using DevExpress.Utils;
using DevExpress.XtraEditors;

using LORRIRIA.Digi.Addp;

namespace LORRIRIA.HeatNetOnline.Browser
{
  internal partial class PingDialog : XtraForm
  {
    public PingDialog()
    {
      InitializeComponent();
    }

    private void OnOkButton_Click(Object sender, EventArgs e)
    {
      using (new AutoWaitCursor(this))
      {
        if (NetworkHelper.Ping(m_ipAddressEditor.Value, 500, 255, 3))
        {
          Program.MessageBox.Show("Response Received");
        }
        else
        {
          Program.MessageBox.ShowError("No Response Received");
        }
      }
    }

    private void OnCancelButton_Click(Object sender, EventArgs e)
    {
      Close();
    }
  }
}
