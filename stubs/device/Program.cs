// Stand-in for HeatNet Online devices on the network (see README): one process simulating the
// devices given on its command line. Per device it serves HTTP (the XML pages), FTP (firmware
// upload, file delete) and the UDP status port on the device's own address, and it answers the
// ADDP stand-in (stubs/addp) on one UDP endpoint for all devices.
//
// With --service it also stands in for the HeatNet Online web service: any request to a path that
// ends in SendHeatNet is answered with XML built from the request.
//
//   mono DeviceStub.exe [--endpoint 127.0.0.1:30718] [--factory ip,mask,gateway] [--service 127.0.0.1:8081]
//     --device ip=127.77.0.10,mask=255.255.255.0,gateway=127.77.0.1,mac=00:40:9D:52:00:01,model=A,version=2.05-b,build=1234
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using LORRIRIA.HeatNetOnline;

namespace LORRIRIA.HeatNetOnline.Stubs
{
  internal static class Program
  {
    private static readonly List<DeviceHost> s_hosts = new List<DeviceHost>();

    private static int Main(string[] args)
    {
      string endpoint = Environment.GetEnvironmentVariable("ADDP_STUB_ENDPOINT");
      if (string.IsNullOrEmpty(endpoint)) endpoint = "127.0.0.1:30718";
      NetworkSettings factory = new NetworkSettings
      {
        IPAddress = DeviceWebServer.DefaultIPAddress,
        SubnetMask = DeviceWebServer.DefaultSubnetMask,
        GatewayAddress = DeviceWebServer.DefaultGatewayAddress,
      };
      List<string> devices = new List<string>();

      for (int i = 0; i + 1 < args.Length; i += 2)
      {
        switch (args[i])
        {
          case "--endpoint": endpoint = args[i + 1]; break;
          case "--device": devices.Add(args[i + 1]); break;
          case "--service": StartService(ParseEndPoint(args[i + 1])); break;
          case "--factory":
            string[] parts = args[i + 1].Split(',');
            factory.IPAddress = IPAddress.Parse(parts[0]);
            factory.SubnetMask = IPAddress.Parse(parts[1]);
            factory.GatewayAddress = IPAddress.Parse(parts[2]);
            break;
          default:
            Console.Error.WriteLine("unknown option {0}", args[i]);
            return 2;
        }
      }

      foreach (string text in devices)
        s_hosts.Add(new DeviceHost(ParseDevice(text, factory)));

      UdpClient addp = new UdpClient(ParseEndPoint(endpoint));
      Console.WriteLine("device stand-in: {0} device(s), ADDP endpoint {1}", s_hosts.Count, endpoint);
      ServeAddp(addp);
      return 0;
    }

    private static IPEndPoint ParseEndPoint(string text)
    {
      int colon = text.LastIndexOf(':');
      return new IPEndPoint(IPAddress.Parse(text.Substring(0, colon)), int.Parse(text.Substring(colon + 1)));
    }

    #region Web service

    private static void StartService(IPEndPoint endPoint)
    {
      TcpListener listener = new TcpListener(endPoint);
      listener.Start();
      Console.WriteLine("web service stand-in: http://{0}/heatnet/service.asmx/SendHeatNet", endPoint);
      new Thread(() =>
      {
        for (;;)
        {
          TcpClient client = listener.AcceptTcpClient();
          new Thread(() => { try { ServeService(client); } catch (Exception) { } finally { client.Close(); } }) { IsBackground = true }.Start();
        }
      }) { IsBackground = true }.Start();
    }

    private static void ServeService(TcpClient client)
    {
      NetworkStream stream = client.GetStream();
      string method, target, body;
      Dictionary<string, string> headers;
      if (!DeviceHost.ReadRequest(stream, out method, out target, out headers, out body)) return;

      string path = target.Split('?')[0];
      if (!path.EndsWith("/SendHeatNet", StringComparison.OrdinalIgnoreCase))
      {
        DeviceHost.Respond(stream, "404 Not Found", "text/html", "<html><body>404 Not Found</body></html>", string.Empty);
        return;
      }
      string query = target.Contains('?') ? target.Substring(target.IndexOf('?') + 1) : string.Empty;
      StringBuilder xml = new StringBuilder("<?xml version=\"1.0\" encoding=\"utf-8\"?><SendHeatNetResponse xmlns=\"http://www.maker.example/heatnet\">");
      xml.AppendFormat("<method>{0}</method><path>{1}</path>", method, System.Security.SecurityElement.Escape(path));
      xml.Append("<parameters>");
      foreach (KeyValuePair<string, string> field in DeviceHost.ParseForm(query + (body.Length > 0 ? "&" + body : string.Empty)))
        xml.AppendFormat("<parameter name=\"{0}\">{1}</parameter>", System.Security.SecurityElement.Escape(field.Key), System.Security.SecurityElement.Escape(field.Value));
      xml.AppendFormat("</parameters><received>{0:yyyy-MM-ddTHH:mm:ss}</received><result>OK</result></SendHeatNetResponse>", DateTime.Now);
      DeviceHost.Respond(stream, "200 OK", "text/xml", xml.ToString(), string.Empty);
    }

    #endregion

    private static SimulatedDevice ParseDevice(string text, NetworkSettings factory)
    {
      Dictionary<string, string> fields = text.Split(',').Select(f => f.Split(new[] { '=' }, 2))
        .ToDictionary(f => f[0].Trim().ToLowerInvariant(), f => f.Length > 1 ? f[1].Trim() : string.Empty);
      Func<string, string, string> get = (key, value) => fields.ContainsKey(key) ? fields[key] : value;

      string[] version = get("version", "2.05-b").Split('-');
      string[] numbers = version[0].Split('.');
      NetworkSettings network = new NetworkSettings
      {
        IPAddress = IPAddress.Parse(get("ip", "127.0.0.10")),
        SubnetMask = IPAddress.Parse(get("mask", "255.0.0.0")),
        GatewayAddress = IPAddress.Parse(get("gateway", "127.0.0.1")),
        DhcpEnabled = get("dhcp", "0") == "1",
      };
      return new SimulatedDevice(network, factory, get("mac", "00:40:9D:52:00:01"), get("model", "A")[0],
        ushort.Parse(numbers[0]), ushort.Parse(numbers.Length > 1 ? numbers[1] : "0"), version.Length > 1 ? version[1] : string.Empty,
        get("build", "1000"), ushort.Parse(get("product", "1")), ushort.Parse(get("external", DeviceWebServer.DefaultXmlPort.ToString())));
    }

    #region ADDP

    private static void ServeAddp(UdpClient udp)
    {
      for (;;)
      {
        IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
        byte[] datagram;
        try { datagram = udp.Receive(ref from); }
        catch (SocketException) { continue; }

        string[] lines = Encoding.ASCII.GetString(datagram).Split('\n');
        if (lines.Length < 3) continue;
        string command = lines[0], id = lines[1];
        Guid guid;
        if (!Guid.TryParse(lines[2], out guid)) continue;

        foreach (DeviceHost host in s_hosts)
        {
          SimulatedDevice device = host.Device;
          // A rebooting device gives no ADDP answer, and one request can draw a reply from each
          // device with the matching vendor GUID, or with the matching MAC for commands other than
          // SEARCH.
          if (device.VendorGuid != guid || device.Rebooting) continue;
          if (command != "SEARCH" && (lines.Length < 4 || !device.MACAddress.Equals(MACAddress.Parse(lines[3])))) continue;

          string reply = AddpCommand(device, command, lines);
          if (reply == null) continue;
          byte[] bytes = Encoding.ASCII.GetBytes(reply.Replace("{id}", id));
          udp.Send(bytes, bytes.Length, from);
        }
      }
    }

    private static string AddpCommand(SimulatedDevice device, string command, string[] lines)
    {
      switch (command)
      {
        case "SEARCH":
        case "INFO":
          NetworkSettings network = device.Network;
          return string.Format("INFO\n{{id}}\nmac={0}\nip={1}\nmask={2}\ngateway={3}\ndns=0.0.0.0\ndhcp={4}\nname={5}\nproduct={6}\nvendordata={7}",
            device.MACAddress, network.IPAddress, network.SubnetMask, network.GatewayAddress, network.DhcpEnabled ? 1 : 0,
            device.Name, device.ProductName, device.VendorData);
        case "SETNET":
          if (lines.Length < 8) return null;
          if (!SimulatedDevice.CheckPassword(lines[7])) return Refuse(device, command);
          device.SetNetwork(IPAddress.Parse(lines[4]), IPAddress.Parse(lines[5]), IPAddress.Parse(lines[6]));
          return "OK\n{id}";
        case "SETDHCP":
          if (lines.Length < 6) return null;
          if (!SimulatedDevice.CheckPassword(lines[5])) return Refuse(device, command);
          device.SetDhcp(lines[4] != "0");
          return "OK\n{id}";
        case "REBOOT":
          if (lines.Length < 5) return null;
          if (!SimulatedDevice.CheckPassword(lines[4])) return Refuse(device, command);
          device.Reboot("requested over ADDP", 500);
          return "OK\n{id}";
      }
      return null;
    }

    private static string Refuse(SimulatedDevice device, string command)
    {
      device.Log("addp: {0} refused: wrong password", command);
      return "ERR\n{id}\n1";
    }

    #endregion
  }

  /// <summary>
  /// The servers of one device, on its current address; they stop while it reboots.
  /// </summary>
  internal sealed class DeviceHost
  {
    private const int FtpPort = 21;
    private readonly object m_lock = new object();
    private TcpListener m_http, m_ftp;
    private UdpClient m_status;

    public DeviceHost(SimulatedDevice device)
    {
      Device = device;
      Device.Booted += delegate { Start(); };
      Start();
    }

    public SimulatedDevice Device { get; private set; }

    private void Start()
    {
      lock (m_lock)
      {
        Stop();
        IPAddress address = Device.Network.IPAddress;
        m_http = new TcpListener(address, DeviceWebServer.DefaultXmlPort);
        m_ftp = new TcpListener(address, FtpPort);
        m_status = new UdpClient(new IPEndPoint(address, StatusPort.Port));
        m_http.Start();
        m_ftp.Start();
        Listen(m_http, ServeHttp);
        Listen(m_ftp, ServeFtp);
        UdpClient status = m_status;
        new Thread(() => ServeStatus(status)) { IsBackground = true }.Start();
      }
    }

    private void Stop()
    {
      if (m_http != null) m_http.Stop();
      if (m_ftp != null) m_ftp.Stop();
      if (m_status != null) m_status.Close();
      m_http = m_ftp = null;
      m_status = null;
    }

    private void Listen(TcpListener listener, Action<TcpClient> serve)
    {
      new Thread(() =>
      {
        for (;;)
        {
          TcpClient client;
          try { client = listener.AcceptTcpClient(); }
          catch (Exception) { return; }
          // A rebooting device should accept no connections. Here the listeners keep running until
          // the first client arrives during the reboot. That client is accepted and closed at
          // once, and then all servers stop until Booted starts them again.
          if (Device.Rebooting) { StopForReboot(); client.Close(); continue; }
          new Thread(() => { try { serve(client); } catch (Exception) { } finally { client.Close(); } }) { IsBackground = true }.Start();
        }
      }) { IsBackground = true }.Start();
    }

    private void StopForReboot()
    {
      lock (m_lock) if (Device.Rebooting) Stop();
    }

    #region Status port

    private void ServeStatus(UdpClient udp)
    {
      for (;;)
      {
        IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
        byte[] datagram;
        try { datagram = udp.Receive(ref from); }
        catch (ObjectDisposedException) { return; }
        catch (SocketException) { if (udp.Client == null) return; continue; }
        if (Device.Rebooting) { StopForReboot(); return; }

        StatusPort.MessageHeader header;
        if (!StatusPort.MessageHeader.TryParse(new MemoryStream(datagram), out header)) continue;

        MemoryStream reply = new MemoryStream();
        BigEndianWriter writer = new BigEndianWriter(reply);
        if (header.MessageID == (ushort)StatusPort.MessageID.ReadStdio)
        {
          byte[] text = Encoding.ASCII.GetBytes(Device.ReadConsole(StatusPort.ReadStdioResponse.MaxTextLength));
          new StatusPort.MessageHeader(StatusPort.MessageID.ReadStdio).Write(reply);
          writer.Write((ushort)text.Length);
          writer.Write(text);
        }
        else if (header.MessageID == 0x0001)
        {
          byte[] name = new byte[100];
          Encoding.ASCII.GetBytes(Device.ProductName).CopyTo(name, 0);
          writer.Write(Encoding.ASCII.GetBytes(StatusPort.MessageHeader.MessagePrefix));
          writer.Write((ushort)0x0000);
          writer.Write((ushort)1);
          writer.Write(Device.ProductID);
          writer.Write(name);
          writer.Write(Device.Major);
          writer.Write(Device.Minor);
          writer.Write(DeviceWebServer.DefaultXmlPort);
          writer.Write(Device.ExternalPort);
        }
        else continue;

        writer.Flush();
        byte[] bytes = reply.ToArray();
        try { udp.Send(bytes, bytes.Length, from); } catch (Exception) { }
      }
    }

    #endregion

    #region HTTP

    private const string Realm = "HeatNet Online";

    private static string ReadLine(Stream stream)
    {
      StringBuilder line = new StringBuilder();
      int b;
      while ((b = stream.ReadByte()) >= 0 && b != '\n')
        if (b != '\r') line.Append((char)b);
      return (b < 0 && line.Length == 0) ? null : line.ToString();
    }

    private static string Md5(string text)
    {
      using (MD5 md5 = MD5.Create())
        return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(text)).Select(b => b.ToString("x2")));
    }

    internal static Dictionary<string, string> ParseForm(string body)
    {
      Dictionary<string, string> form = new Dictionary<string, string>();
      foreach (string pair in body.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
      {
        string[] parts = pair.Split(new[] { '=' }, 2);
        Func<string, string> decode = s => Uri.UnescapeDataString(s.Replace('+', ' '));
        form[decode(parts[0])] = parts.Length > 1 ? decode(parts[1]) : string.Empty;
      }
      return form;
    }

    /// <summary>
    /// Checks an "Authorization: Digest" header (RFC 2617, MD5, qop auth or none) for user root.
    /// </summary>
    private static bool Authorized(string header, string method)
    {
      // Unlike an RFC 2617 server, the realm, nonce and uri are taken from the client's header as
      // sent. They are never compared with the nonce issued in the 401 or with the request target,
      // and algorithm and stale are ignored.
      if (header == null || !header.StartsWith("Digest ", StringComparison.OrdinalIgnoreCase)) return false;
      Dictionary<string, string> values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
      foreach (string part in SplitParameters(header.Substring(7)))
      {
        int equals = part.IndexOf('=');
        if (equals > 0) values[part.Substring(0, equals).Trim()] = part.Substring(equals + 1).Trim().Trim('"');
      }
      Func<string, string> get = key => values.ContainsKey(key) ? values[key] : string.Empty;
      if (get("username") != "root") return false;

      string ha1 = Md5(string.Format("root:{0}:{1}", get("realm"), global::LORRIRIA.HeatNetOnline.Device.Password));
      string ha2 = Md5(string.Format("{0}:{1}", method, get("uri")));
      string expected = string.IsNullOrEmpty(get("qop"))
        ? Md5(string.Format("{0}:{1}:{2}", ha1, get("nonce"), ha2))
        : Md5(string.Format("{0}:{1}:{2}:{3}:{4}:{5}", ha1, get("nonce"), get("nc"), get("cnonce"), get("qop"), ha2));
      return expected == get("response");
    }

    private static IEnumerable<string> SplitParameters(string text)
    {
      StringBuilder part = new StringBuilder();
      bool quoted = false;
      foreach (char c in text)
      {
        if (c == '"') quoted = !quoted;
        if (c == ',' && !quoted) { yield return part.ToString(); part.Clear(); }
        else part.Append(c);
      }
      if (part.Length > 0) yield return part.ToString();
    }

    internal static void Respond(Stream stream, string status, string contentType, string body, string extraHeaders)
    {
      byte[] content = Encoding.UTF8.GetBytes(body);
      // Every reply closes the connection, so each connection carries one request, unlike the
      // HTTP/1.1 default of keep-alive.
      string head = string.Format("HTTP/1.1 {0}\r\nContent-Type: {1}\r\nContent-Length: {2}\r\nConnection: close\r\n{3}\r\n",
        status, contentType, content.Length, extraHeaders);
      byte[] headBytes = Encoding.ASCII.GetBytes(head);
      stream.Write(headBytes, 0, headBytes.Length);
      stream.Write(content, 0, content.Length);
      stream.Flush();
    }

    /// <summary>
    /// Reads a request line, its headers and its body; a 100 Continue is sent when asked for.
    /// </summary>
    internal static bool ReadRequest(NetworkStream stream, out string method, out string target, out Dictionary<string, string> headers, out string body)
    {
      string[] request = (ReadLine(stream) ?? string.Empty).Split(' ');
      method = target = body = string.Empty;
      headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
      if (request.Length < 2) return false;
      method = request[0];
      target = request[1];
      string line;
      while (!string.IsNullOrEmpty(line = ReadLine(stream)))
      {
        int colon = line.IndexOf(':');
        if (colon > 0) headers[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
      }

      string length;
      // Only a Content-Length body is read; a chunked body is not read at all. Any Expect header
      // gets a 100 Continue whatever its value, and the body bytes are decoded as ASCII.
      if (headers.TryGetValue("Content-Length", out length) && int.Parse(length) > 0)
      {
        if (headers.ContainsKey("Expect"))
        {
          byte[] proceed = Encoding.ASCII.GetBytes("HTTP/1.1 100 Continue\r\n\r\n");
          stream.Write(proceed, 0, proceed.Length);
        }
        byte[] content = new byte[int.Parse(length)];
        int read = 0, n;
        while (read < content.Length && (n = stream.Read(content, read, content.Length - read)) > 0) read += n;
        body = Encoding.ASCII.GetString(content, 0, read);
      }
      return true;
    }

    private void ServeHttp(TcpClient client)
    {
      NetworkStream stream = client.GetStream();
      string method, target, body, authorization;
      Dictionary<string, string> headers;
      if (!ReadRequest(stream, out method, out target, out headers, out body)) return;

      headers.TryGetValue("Authorization", out authorization);
      if (!Authorized(authorization, method))
      {
        string nonce = Guid.NewGuid().ToString("N");
        Respond(stream, "401 Unauthorized", "text/html", "<html><body>401 Unauthorized</body></html>",
          string.Format("WWW-Authenticate: Digest realm=\"{0}\", qop=\"auth\", nonce=\"{1}\"\r\n", Realm, nonce));
        return;
      }

      string page = target.Split('?')[0].TrimStart('/');
      // The query and the body are merged into one form, and ParseForm keeps the last value for a
      // repeated name, so a body field overrides a query field of the same name. The method is
      // never checked, so a GET with a query string changes settings just as a POST does.
      if (target.Contains('?')) body = target.Substring(target.IndexOf('?') + 1) + (body.Length > 0 ? "&" + body : string.Empty);

      string xml;
      switch (page)
      {
        case "GetUserSettings.xml": xml = Device.UserSettingsXml(); break;
        case "SetUserSettings.xml": Device.SetUserSettings(ParseForm(body)); xml = Device.UserSettingsXml(); break;
        case "GetServerSettings.xml": xml = Device.ServerSettingsXml(); break;
        case "SetServerSettings.xml": Device.SetServerSettings(ParseForm(body)); xml = Device.ServerSettingsXml(); break;
        case "GetModbusData.xml": xml = Device.ModbusDataXml(); break;
        default:
          Respond(stream, "404 Not Found", "text/html", "<html><body>404 Not Found</body></html>", string.Empty);
          return;
      }
      Respond(stream, "200 OK", "text/xml", xml, string.Empty);
    }

    #endregion

    #region FTP

    private void ServeFtp(TcpClient client)
    {
      NetworkStream stream = client.GetStream();
      StreamReader reader = new StreamReader(stream, Encoding.ASCII);
      Action<string> reply = text => { byte[] b = Encoding.ASCII.GetBytes(text + "\r\n"); stream.Write(b, 0, b.Length); };
      IPAddress address = ((IPEndPoint)client.Client.LocalEndPoint).Address;
      TcpListener passive = null;
      bool loggedIn = false;
      string user = null;

      reply("220 HeatNet Online FTP server ready");
      string line;
      while ((line = reader.ReadLine()) != null)
      {
        int space = line.IndexOf(' ');
        string command = (space < 0 ? line : line.Substring(0, space)).ToUpperInvariant();
        string argument = space < 0 ? string.Empty : line.Substring(space + 1);

        if (!loggedIn && command != "USER" && command != "PASS" && command != "QUIT")
        {
          reply("530 Not logged in");
          continue;
        }

        switch (command)
        {
          case "USER": user = argument; reply("331 Password required"); break;
          case "PASS":
            loggedIn = (user == "root" && SimulatedDevice.CheckPassword(argument));
            if (loggedIn) reply("230 Logged in");
            else { Device.Log("ftp: login refused for {0}", user); reply("530 Login incorrect"); }
            break;
          case "SYST": reply("215 UNIX Type: L8"); break;
          // There are no directories: PWD always answers / and CWD succeeds for any argument
          // without changing anything, unlike an RFC 959 server.
          case "PWD": reply("257 \"/\" is the current directory"); break;
          case "CWD": reply("250 Directory changed"); break;
          // These commands are accepted whatever their argument; STOR always keeps the bytes
          // exactly as received, so an ASCII-mode upload is not converted.
          case "TYPE": case "OPTS": case "MODE": case "STRU": reply("200 OK"); break;
          case "FEAT": reply("211 No features"); break;
          case "NOOP": reply("200 OK"); break;
          case "PASV":
          case "EPSV":
            if (passive != null) passive.Stop();
            // Port 0 lets the system pick a free port, and the 227 reply splits it into high and
            // low bytes: port 50000 is sent as 195,80. Each PASV or EPSV replaces the previous
            // passive listener.
            passive = new TcpListener(address, 0);
            passive.Start();
            int port = ((IPEndPoint)passive.LocalEndpoint).Port;
            if (command == "EPSV") reply(string.Format("229 Entering Extended Passive Mode (|||{0}|)", port));
            else reply(string.Format("227 Entering Passive Mode ({0},{1},{2})", address.ToString().Replace('.', ','), port >> 8, port & 0xFF));
            break;
          case "STOR":
            // Only passive mode is served. PORT and EPRT fall to the 502 default, so STOR without
            // an earlier PASV or EPSV fails.
            if (passive == null) { reply("425 Use PASV first"); break; }
            reply("150 Opening data connection");
            using (TcpClient data = passive.AcceptTcpClient())
            {
              MemoryStream file = new MemoryStream();
              data.GetStream().CopyTo(file);
              passive.Stop();
              passive = null;
              // The 226 is sent before StoreFile, so when a firmware upload triggers a reboot, the
              // client has already been told the transfer is complete.
              reply("226 Transfer complete");
              Device.StoreFile(Path.GetFileName(argument), file.ToArray());
            }
            break;
          case "DELE":
            if (Device.DeleteFile(Path.GetFileName(argument))) reply("250 File deleted");
            else reply("550 No such file");
            break;
          case "QUIT": reply("221 Goodbye"); return;
          // RETR, LIST, NLST, SIZE and the like all get 502, so stored files can be replaced or
          // deleted but never downloaded or listed.
          default: reply("502 Command not implemented"); break;
        }
      }
    }

    #endregion
  }
}
