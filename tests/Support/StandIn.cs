/*
 * Runs DeviceStub.exe under mono as one child process for every test in the Devices collection,
 * serving the listed devices and a service endpoint on loopback, and stops it on Dispose. Find
 * queries a device over ADDP with the program's own client. Console drains a device's console text
 * through its status port, so tests can check what a device was sent.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using LORRIRIA.Digi.Addp;
using LORRIRIA.HeatNetOnline;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LORRIRIA.Tests
{
  /// <summary>
  /// The device stand-in (stubs/device), started once on loopback for the tests that need
  /// devices. Each device that a test changes is that test's own.
  /// </summary>
  public sealed class StandIn : IDisposable
  {
    public const string Endpoint = "127.0.0.1:30797";
    public const string ServiceUrl = "http://127.0.0.1:30798/heatnet/service.asmx/SendHeatNet";
    public const string MacA = "00:40:9D:52:10:0A";
    public const string MacB = "00:40:9D:52:10:0B";

    /// <summary>
    /// Each entry becomes one --device argument of comma-separated key=value pairs. Only the first
    /// two entries set a version or build, only the second sets an external port, and only the last
    /// sets its own mask.
    /// </summary>
    private static readonly string[] Devices =
    {
      "ip=127.0.0.10,mac=" + MacA + ",model=A,version=2.05-b,build=1234",
      "ip=127.0.0.11,mac=" + MacB + ",model=B,version=3.10-c,build=2001,external=8080",
      "ip=127.0.0.20,mac=00:40:9D:52:10:20,model=A",
      "ip=127.0.0.21,mac=00:40:9D:52:10:21,model=A",
      "ip=127.0.0.22,mac=00:40:9D:52:10:22,model=B",
      "ip=127.0.0.23,mac=00:40:9D:52:10:23,model=A",
      "ip=127.0.0.24,mac=00:40:9D:52:10:24,model=B",
      "ip=127.0.0.25,mac=00:40:9D:52:10:25,model=A",
      "ip=127.0.0.26,mask=255.255.255.0,mac=00:40:9D:52:10:26,model=A",
    };

    private readonly Process m_process;

    public StandIn()
    {
      // Set before the start, so the child process inherits it.
      Environment.SetEnvironmentVariable("ADDP_STUB_ENDPOINT", Endpoint);
      string folder = Path.GetDirectoryName(typeof(StandIn).Assembly.Location);
      ProcessStartInfo start = new ProcessStartInfo("mono")
      {
        Arguments = string.Format("\"{0}\" --endpoint {1} --factory 127.0.0.100,255.0.0.0,127.0.0.1 --service 127.0.0.1:30798 {2}",
          Path.Combine(folder, "DeviceStub.exe"), Endpoint, string.Join(" ", Devices.Select(d => "--device " + d))),
        UseShellExecute = false,
        RedirectStandardOutput = true,
        RedirectStandardError = true,
      };
      m_process = Process.Start(start);
      // Empty handlers with asynchronous reads keep the redirected output and error pipes drained,
      // so a child that writes a lot does not block.
      m_process.OutputDataReceived += delegate { };
      m_process.ErrorDataReceived += delegate { };
      m_process.BeginOutputReadLine();
      m_process.BeginErrorReadLine();
      // Gives the child 1.5 seconds to start before any test talks to it.
      Thread.Sleep(1500);
    }

    /// <summary>
    /// The device as ADDP reports it now, as the program's watcher would hand it on.
    /// </summary>
    public static Device Find(string mac, Guid vendorGuid)
    {
      var client = new AddpClient();
      client.Open(0x44564B54, vendorGuid);
      try
      {
        var info = new AddpDeviceInfo();
        // Tries up to ten queries, for a device that misses one, and throws after ten misses.
        for (int attempt = 0; attempt < 10; attempt++)
          if (client.GetDeviceInfo(new AddpMACAddress(mac), ref info)) return new Device(0x44564B54, vendorGuid, info);
        throw new Exception("device " + mac + " does not answer");
      }
      finally { client.Close(); }
    }

    /// <summary>
    /// Reads what the device's console says, through its status port.
    /// </summary>
    public static string Console(string ip)
    {
      var text = new System.Text.StringBuilder();
      using (var udp = new System.Net.Sockets.UdpClient())
      {
        byte[] request = new StatusPort.ReadStdioRequest().GetBytes();
        var endPoint = new System.Net.IPEndPoint(System.Net.IPAddress.Parse(ip), StatusPort.Port);
        // Keeps requesting until no reply arrives within the 2000 given to TryReceive, a reply
        // does not parse, or a reply has length 0, then returns the text gathered so far.
        for (;;)
        {
          udp.Send(request, request.Length, endPoint);
          byte[] datagram;
          StatusPort.ReadStdioResponse response;
          if (!udp.TryReceive(2000, out datagram, ref endPoint) ||
              !StatusPort.ReadStdioResponse.TryParse(new MemoryStream(datagram), out response) || response.Length == 0)
            return text.ToString();
          text.Append(response.Data);
        }
      }
    }

    public void Dispose()
    {
      // Kills the child only if it is still running, then waits up to five seconds for it to exit.
      if (!m_process.HasExited) m_process.Kill();
      m_process.WaitForExit(5000);
    }
  }

  /// <summary>
  /// xunit creates one StandIn for the whole Devices collection and disposes it after the last test
  /// in that collection.
  /// </summary>
  [CollectionDefinition("Devices")]
  public sealed class DevicesCollection : ICollectionFixture<StandIn> { }
}
