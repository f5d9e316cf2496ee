/*
 * Wraps one non-null Device for the watcher's events; passing null to the constructor throws
 * ArgumentNullException.
 */
using System;

namespace LORRIRIA.HeatNetOnline
{
  public class DeviceEventArgs : System.EventArgs
  {
    private Device m_device;
    internal DeviceEventArgs(Device device)
    {
      if (device == null) throw new ArgumentNullException();
      m_device = device;
    }

    public Device Device { get { return m_device; } }
  }
}
