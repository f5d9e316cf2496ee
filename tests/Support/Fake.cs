/*
 * Builds ADDP device records through reflection, because their fields are private, so tests can
 * make a Device for an address that no device answers.
 */
using System.Reflection;
using LORRIRIA.Digi.Addp;
using LORRIRIA.HeatNetOnline;

namespace LORRIRIA.Tests
{
  /// <summary>
  /// ADDP results that no stand-in device sent, for devices that are not there.
  /// </summary>
  public static class Fake
  {
    /// <summary>
    /// Writes a private instance field and returns the same object; a value-type record must be
    /// passed boxed for the change to be kept.
    /// </summary>
    public static object SetField(object boxed, string name, object value)
    {
      boxed.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(boxed, value);
      return boxed;
    }

    public static Device Absent(string ip)
    {
      object info = new AddpDeviceInfo();
      SetField(info, "m_macAddress", new AddpMACAddress("00:40:9D:52:10:99"));
      SetField(info, "m_ipAddress", new AddpIPAddress(ip));
      SetField(info, "m_subnetMask", new AddpIPAddress("255.0.0.0"));
      SetField(info, "m_interfaceAddress", new AddpIPAddress("127.0.0.1"));
      return new Device(0x44564B54, Device.AddpVendorGuid_R1, (AddpDeviceInfo)info);
    }
  }
}
