/*
 * Holds the network defaults for the device's web server: the XML port, the factory address, mask
 * and gateway, two named time servers, the DeadSntpAddress pair, and the login credentials. The
 * static fields are filled once per process, so edits to appSettings are not seen until a restart.
 */
using System.Configuration;
using System.Net;

namespace LORRIRIA.HeatNetOnline
{
  /// <summary>
  /// The device's web server and its factory settings. The factory network is read from the
  /// program's appSettings, with the plain factory values when a key is absent.
  /// </summary>
  public static class DeviceWebServer
  {
    public const ushort DefaultXmlPort = 80;

    public static readonly IPAddress DefaultIPAddress = ReadAddress("DeviceWebServer.DefaultIPAddress", "192.168.1.100");
    public static readonly IPAddress DefaultSubnetMask = ReadAddress("DeviceWebServer.DefaultSubnetMask", "255.255.255.0");
    public static readonly IPAddress DefaultGatewayAddress = ReadAddress("DeviceWebServer.DefaultGatewayAddress", "192.168.1.1");

    public static readonly IPAddress DefaultSntp1Address = IPAddress.Parse("129.6.15.28");
    public static readonly IPAddress DefaultSntp2Address = IPAddress.Parse("129.6.15.29");
    public const string DefaultSntp1Name = "time-a-g.nist.gov";
    public const string DefaultSntp2Name = "time-b-g.nist.gov";

    public static readonly IPAddress DeadSntpAddress1 = IPAddress.Parse("192.43.244.18");
    public static readonly IPAddress DeadSntpAddress2 = IPAddress.Parse("131.107.1.10");

    /// <summary>
    /// A new credential is built on each read, so it carries the current Device.Password. Both
    /// properties give the same user and password.
    /// </summary>
    public static NetworkCredential UserCredential { get { return new NetworkCredential("root", Device.Password); } }
    public static NetworkCredential ServerCredential { get { return new NetworkCredential("root", Device.Password); } }

    private static IPAddress ReadAddress(string key, string factoryValue)
    {
      IPAddress address;
      // A missing key gives null, which becomes an empty string that fails to parse. A value that
      // is not an IP address also falls back to factoryValue, with no error.
      if (IPAddress.TryParse(ConfigurationManager.AppSettings[key] ?? string.Empty, out address)) return address;
      return IPAddress.Parse(factoryValue);
    }
  }
}
