using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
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
    public const string MacA = "00:40:9D:52:10:0A";
    public const string MacB = "00:40:9D:52:10:0B";

    private static readonly string[] Devices =
    {
      "ip=127.0.0.10,mac=" + MacA + ",model=A,version=2.05-b,build=1234",
      "ip=127.0.0.11,mac=" + MacB + ",model=B,version=3.10-c,build=2001,external=8080",
      "ip=127.0.0.20,mac=00:40:9D:52:10:20,model=A",
      "ip=127.0.0.21,mac=00:40:9D:52:10:21,model=A",
      "ip=127.0.0.22,mac=00:40:9D:52:10:22,model=B",
      "ip=127.0.0.23,mac=00:40:9D:52:10:23,model=A",
      "ip=127.0.0.24,mac=00:40:9D:52:10:24,model=B",
    };

    private readonly Process m_process;

    public StandIn()
    {
      Environment.SetEnvironmentVariable("ADDP_STUB_ENDPOINT", Endpoint);
      string folder = Path.GetDirectoryName(typeof(StandIn).Assembly.Location);
      ProcessStartInfo start = new ProcessStartInfo("mono")
      {
        Arguments = string.Format("\"{0}\" --endpoint {1} --factory 127.0.0.100,255.0.0.0,127.0.0.1 {2}",
          Path.Combine(folder, "DeviceStub.exe"), Endpoint, string.Join(" ", Devices.Select(d => "--device " + d))),
        UseShellExecute = false,
        RedirectStandardOutput = true,
        RedirectStandardError = true,
      };
      m_process = Process.Start(start);
      m_process.OutputDataReceived += delegate { };
      m_process.ErrorDataReceived += delegate { };
      m_process.BeginOutputReadLine();
      m_process.BeginErrorReadLine();
      Thread.Sleep(1500);
    }

    public void Dispose()
    {
      if (!m_process.HasExited) m_process.Kill();
      m_process.WaitForExit(5000);
    }
  }

  [CollectionDefinition("Devices")]
  public sealed class DevicesCollection : ICollectionFixture<StandIn> { }
}
