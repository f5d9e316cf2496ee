// Stand-in for a HeatNet Online device: its network settings, web pages, files, console and
// reboots, kept in memory. The servers (Program.cs) ask it; it answers from this state.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Security;
using System.Text;
using System.Threading;
using LORRIRIA.Digi;
using LORRIRIA.HeatNetOnline;

namespace LORRIRIA.HeatNetOnline.Stubs
{
  internal sealed class NetworkSettings
  {
    public IPAddress IPAddress;
    public IPAddress SubnetMask;
    public IPAddress GatewayAddress;
    public bool DhcpEnabled;

    public NetworkSettings Copy()
    {
      return (NetworkSettings)MemberwiseClone();
    }
  }

  internal sealed class SimulatedDevice
  {
    public const int RebootSeconds = 6;
    public const string NetworkSettingsFile = "network_settings.dat";
    private const int MaxConsoleLength = 64 * 1024;

    private readonly object m_lock = new object();
    private readonly StringBuilder m_console = new StringBuilder();
    private readonly Dictionary<string, byte[]> m_files = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);
    private readonly Dictionary<string, string> m_user = new Dictionary<string, string>();
    private readonly Dictionary<string, string> m_server = new Dictionary<string, string>();
    private NetworkSettings m_current;
    private NetworkSettings m_pending;
    private readonly NetworkSettings m_factory;
    private bool m_rebooting;
    private int m_bootCount;

    public SimulatedDevice(NetworkSettings network, NetworkSettings factory, string mac, char model, ushort major, ushort minor,
      string revision, string build, ushort productID, ushort externalPort)
    {
      m_current = network.Copy();
      m_pending = network.Copy();
      m_factory = factory.Copy();
      MACAddress = MACAddress.Parse(mac);
      Model = char.ToUpperInvariant(model);
      VendorGuid = (Model == 'B') ? Device.AddpVendorGuid_R2 : Device.AddpVendorGuid_R1;
      DigiModel = (Model == 'B') ? DigiModel.ME_7520_2x4 : DigiModel.ME_9210_4x8;
      Major = major;
      Minor = minor;
      Revision = revision;
      Build = build;
      ProductID = productID;
      ExternalPort = externalPort;
      m_user["name"] = string.Format("HeatNet {0}", MACAddress.ToString("DID"));
      m_user["dns1"] = "0.0.0.0";
      m_user["dns2"] = "0.0.0.0";
      if (Model == 'B')
      {
        m_user["sntp1Name"] = DeviceWebServer.DefaultSntp1Name;
        m_user["sntp2Name"] = DeviceWebServer.DefaultSntp2Name;
      }
      else
      {
        m_user["sntp1"] = DeviceWebServer.DefaultSntp1Address.ToString();
        m_user["sntp2"] = DeviceWebServer.DeadSntpAddress2.ToString();
      }
      m_server["commissioned"] = "0";
      m_server["time.zone.enabled"] = "0";
      m_server["time.zone.offset"] = "0";
      m_server["time.dst.enabled"] = "0";
      m_server["time.dst.mode"] = "0";
      m_server["time.dst.offset"] = "0";
      m_server["time.dst.start"] = string.Empty;
      m_server["time.dst.end"] = string.Empty;
      // The contents of this file are never read; only whether it exists matters. Deleting it over
      // FTP makes the next Boot restore the factory network settings.
      m_files[NetworkSettingsFile] = new byte[64];
      Boot();
    }

    public MACAddress MACAddress { get; private set; }
    public char Model { get; private set; }
    public Guid VendorGuid { get; private set; }
    public DigiModel DigiModel { get; private set; }
    public ushort Major { get; private set; }
    public ushort Minor { get; private set; }
    public string Revision { get; private set; }
    public string Build { get; private set; }
    public ushort ProductID { get; private set; }
    public ushort ExternalPort { get; private set; }
    public string Name
    {
      get { lock (m_lock) return m_user["name"]; }
    }

    public string ProductName
    {
      get { return string.Format("HeatNet Online {0}", Model); }
    }

    public string VendorData
    {
      get { return string.Join("\x1f", new[] { "1", ((int)DigiModel).ToString(), ProductID.ToString(), Major.ToString(), Minor.ToString(), Revision, Build }); }
    }

    /// <summary>
    /// Raised when the device has come back from a reboot, possibly on a new address.
    /// </summary>
    public event EventHandler Booted;

    public bool Rebooting
    {
      get { lock (m_lock) return m_rebooting; }
    }

    public NetworkSettings Network
    {
      get { lock (m_lock) return m_current.Copy(); }
    }

    public void Log(string format, params object[] args)
    {
      string line = string.Format(CultureInfo.InvariantCulture, format, args);
      lock (m_lock)
      {
        m_console.AppendFormat("[{0:HH:mm:ss}] {1}\n", DateTime.Now, line);
        if (m_console.Length > MaxConsoleLength) m_console.Remove(0, m_console.Length - MaxConsoleLength);
      }
      Console.WriteLine("{0} {1}", MACAddress, line);
    }

    /// <summary>
    /// The console text not read yet, at most maxLength characters of it.
    /// </summary>
    public string ReadConsole(int maxLength)
    {
      lock (m_lock)
      {
        int length = Math.Min(maxLength, m_console.Length);
        string text = m_console.ToString(0, length);
        m_console.Remove(0, length);
        return text;
      }
    }

    public static bool CheckPassword(string password)
    {
      return password == Device.Password;
    }

    private void Boot()
    {
      lock (m_lock)
      {
        if (!m_files.ContainsKey(NetworkSettingsFile))
        {
          m_pending = m_factory.Copy();
          m_files[NetworkSettingsFile] = new byte[64];
          Log("boot: no {0}, factory network restored", NetworkSettingsFile);
        }
        // DhcpEnabled is only stored. No lease is ever requested, so the device comes up on the
        // pending static address whether DHCP is on or off.
        m_current = m_pending.Copy();
        m_bootCount++;
      }
      Log("boot #{0}: firmware {1}.{2:00}-{3} build {4}", m_bootCount, Major, Minor, Revision, Build);
      Log("boot: network {0} mask {1} gateway {2} DHCP {3}", m_current.IPAddress, m_current.SubnetMask, m_current.GatewayAddress,
        m_current.DhcpEnabled ? "on" : "off");
    }

    /// <summary>
    /// Goes silent for a few seconds, then comes back with the pending settings.
    /// </summary>
    public void Reboot(string reason, int delayMS)
    {
      lock (m_lock)
      {
        if (m_rebooting) return;
        m_rebooting = true;
      }
      Log("reboot: {0}", reason);
      ThreadPool.QueueUserWorkItem(delegate
      {
        Thread.Sleep(delayMS + RebootSeconds * 1000);
        Boot();
        lock (m_lock) m_rebooting = false;
        if (Booted != null) Booted(this, EventArgs.Empty);
      });
    }

    public void SetNetwork(IPAddress ip, IPAddress mask, IPAddress gateway)
    {
      lock (m_lock)
      {
        m_pending.IPAddress = ip;
        m_pending.SubnetMask = mask;
        m_pending.GatewayAddress = gateway;
      }
      Log("addp: network set to {0} mask {1} gateway {2} (after reboot)", ip, mask, gateway);
    }

    public void SetDhcp(bool enabled)
    {
      lock (m_lock) m_pending.DhcpEnabled = enabled;
      Log("addp: DHCP {0} (after reboot)", enabled ? "enabled" : "disabled");
    }

    #region Files

    public void StoreFile(string name, byte[] data)
    {
      lock (m_lock) m_files[name] = data;
      Log("ftp: stored {0} ({1} bytes)", name, data.Length);
      // The stored bytes are never parsed. After the reboot for new firmware, Major, Minor,
      // Revision and Build still report the values given on the command line.
      if (string.Equals(name, ConnectMe.ImageFileName, StringComparison.OrdinalIgnoreCase) ||
          string.Equals(name, ConnectMe.RomFileName, StringComparison.OrdinalIgnoreCase))
      {
        Log("update: new firmware {0} written to flash", name);
        Reboot(string.Format("starting new firmware {0}", name), 1000);
      }
    }

    public bool DeleteFile(string name)
    {
      bool deleted;
      lock (m_lock) deleted = m_files.Remove(name);
      Log(deleted ? "ftp: deleted {0}" : "ftp: cannot delete {0}: no such file", name);
      return deleted;
    }

    #endregion

    #region Web pages

    private static string Element(string name, string value)
    {
      return string.Format("<{0}>{1}</{0}>", name, SecurityElement.Escape(value ?? string.Empty));
    }

    public string UserSettingsXml()
    {
      StringBuilder xml = new StringBuilder();
      lock (m_lock)
      {
        xml.Append("<userSettings>").Append(Element("name", m_user["name"])).Append("<network>");
        xml.Append(Element("dhcpEnabled", m_pending.DhcpEnabled ? "1" : "0"));
        xml.Append(Element("ipAddress", m_pending.IPAddress.ToString()));
        xml.Append(Element("subnetMask", m_pending.SubnetMask.ToString()));
        xml.Append(Element("defaultGateway", m_pending.GatewayAddress.ToString()));
        foreach (string key in new[] { "dns1", "dns2", "sntp1", "sntp2", "sntp1Name", "sntp2Name" })
          if (m_user.ContainsKey(key)) xml.Append(Element(key, m_user[key]));
        xml.Append(Element("internalPort", DeviceWebServer.DefaultXmlPort.ToString()));
        xml.Append(Element("externalPort", ExternalPort.ToString()));
        xml.Append("</network></userSettings>");
      }
      return Page(xml.ToString());
    }

    public string ServerSettingsXml()
    {
      StringBuilder xml = new StringBuilder();
      lock (m_lock)
      {
        xml.Append("<serverSettings>").Append(Element("commissioned", m_server["commissioned"])).Append("<time><zone>");
        xml.Append(Element("enabled", m_server["time.zone.enabled"])).Append(Element("offset", m_server["time.zone.offset"]));
        xml.Append("</zone><dst>");
        foreach (string key in new[] { "enabled", "mode", "offset", "start", "end" })
          xml.Append(Element(key, m_server["time.dst." + key]));
        xml.Append("</dst></time></serverSettings>");
      }
      return Page(xml.ToString());
    }

    public string ModbusDataXml()
    {
      // These register values are computed from the clock, not measured. At minute 34, second 56,
      // supplyTemperature is 1706, returnTemperature is 1454 and firingRate is 35 + 16 = 51.
      int minute = DateTime.Now.Minute, second = DateTime.Now.Second;
      StringBuilder xml = new StringBuilder("<modbusData>");
      xml.AppendFormat("<register address=\"40001\" name=\"supplyTemperature\">{0}</register>", 1650 + second);
      xml.AppendFormat("<register address=\"40002\" name=\"returnTemperature\">{0}</register>", 1420 + minute);
      xml.AppendFormat("<register address=\"40003\" name=\"firingRate\">{0}</register>", 35 + second % 20);
      xml.AppendFormat("<register address=\"40004\" name=\"boots\">{0}</register>", m_bootCount);
      xml.Append("</modbusData>");
      return Page(xml.ToString());
    }

    private static string Page(string body)
    {
      return "<?xml version=\"1.0\" encoding=\"utf-8\"?><heatnet xmlns=\"http://www.maker.example/heatnet\">" + body + "</heatnet>";
    }

    /// <summary>
    /// Applies the form fields of SetUserSettings.xml; the network takes effect on the next reboot.
    /// </summary>
    public void SetUserSettings(IDictionary<string, string> form)
    {
      List<string> changed = new List<string>();
      lock (m_lock)
      {
        foreach (KeyValuePair<string, string> field in form)
        {
          IPAddress address;
          string key = field.Key.StartsWith("network.") ? field.Key.Substring(8) : field.Key;
          switch (key)
          {
            case "ts": continue;
            case "dhcpEnabled": m_pending.DhcpEnabled = field.Value != "0"; break;
            // An address that does not parse is skipped without an error. The page returned
            // afterwards still shows the old value, and the field is left out of the logged list.
            case "ipAddress": if (!IPAddress.TryParse(field.Value, out address)) continue; m_pending.IPAddress = address; break;
            case "subnetMask": if (!IPAddress.TryParse(field.Value, out address)) continue; m_pending.SubnetMask = address; break;
            case "defaultGateway": if (!IPAddress.TryParse(field.Value, out address)) continue; m_pending.GatewayAddress = address; break;
            case "name": case "dns1": case "dns2": case "sntp1": case "sntp2": case "sntp1Name": case "sntp2Name":
              m_user[key] = field.Value;
              break;
            default: continue;
          }
          changed.Add(field.Key);
        }
      }
      Log("web: user settings saved ({0})", string.Join(", ", changed));
    }

    public void SetServerSettings(IDictionary<string, string> form)
    {
      List<string> changed = new List<string>();
      lock (m_lock)
      {
        foreach (KeyValuePair<string, string> field in form)
        {
          // Only keys the constructor created are accepted. Their values are stored as sent, with
          // no check of format or range.
          if (!m_server.ContainsKey(field.Key)) continue;
          m_server[field.Key] = field.Value;
          changed.Add(field.Key);
        }
      }
      Log("web: server settings saved ({0})", string.Join(", ", changed));
    }

    #endregion
  }
}
