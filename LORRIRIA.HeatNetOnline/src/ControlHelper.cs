using System;
using System.Windows.Forms;

namespace LORRIRIA.HeatNetOnline
{
  public static class ControlHelper
  {
    /// <summary>
    /// Runs the delegate on the control's thread; a control that is disposed or has no handle,
    /// as when a worker finishes after its dialog closed, is left alone.
    /// </summary>
    public static void TryInvoke(this Control control, Delegate method, params object[] args)
    {
      if (control == null || control.IsDisposed || !control.IsHandleCreated) return;

      try
      {
        control.Invoke(method, args);
      }
      catch (ObjectDisposedException) { }
      catch (InvalidOperationException) { }
    }
  }
}
