/*
 * Integration tests for ADDP device discovery and for the main window's device tree. Each watcher
 * test builds a DeviceWatcher with NewWatcher, collects its events into concurrent queues, starts
 * it, and stops it in a finally block so a failed assertion does not leave it running. Results are
 * polled with Eventually because discovery is asynchronous. The Devices collection attribute keeps
 * these tests from running in parallel with the other classes that use the same devices.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using LORRIRIA.Digi.Addp;
using LORRIRIA.HeatNetOnline;
using LORRIRIA.HeatNetOnline.Browser;
using Xunit;

namespace LORRIRIA.Tests
{
  [Collection("Devices")]
  public class DeviceTests
  {
    /// <summary>
    /// Registers the same number under both vendor GUIDs, so devices answering R1 or R2 are
    /// reported. The reset test relies on both being registered.
    /// </summary>
    private static DeviceWatcher NewWatcher()
    {
      var watcher = new DeviceWatcher(0x44564B54, Device.AddpVendorGuid_R1);
      watcher.AddVendor(0x44564B54, Device.AddpVendorGuid_R2);
      return watcher;
    }

    /// <summary>
    /// Checks condition every 100 ms until it holds or the time runs out, then evaluates it once
    /// more so a condition that turned true during the last sleep still passes. With seconds = 10
    /// the loop sleeps at most about 100 times.
    /// </summary>
    private static bool Eventually(Func<bool> condition, double seconds)
    {
      DateTime end = DateTime.Now.AddSeconds(seconds);
      while (DateTime.Now < end && !condition()) Thread.Sleep(100);
      return condition();
    }

    [Fact]
    public void WatcherReportsEachStandInDeviceOnce()
    {
      // A concurrent queue lets the event handler add devices while the test thread enumerates
      // them.
      var found = new ConcurrentQueue<Device>();
      var watcher = NewWatcher();
      watcher.DeviceFound += (s, e) => found.Enqueue(e.Device);
      watcher.Start();
      try
      {
        // After MacB appears, 6 more seconds give the watcher time to report anything twice; the
        // Assert.Single checks below then fail on a duplicate report.
        Assert.True(Eventually(() => found.Any(d => d.MACAddress.ToString() == StandIn.MacB), 10));
        Thread.Sleep(6000);
      }
      finally { watcher.Stop(); }

      var a = found.Where(d => d.MACAddress.ToString() == StandIn.MacA).ToList();
      var b = found.Where(d => d.MACAddress.ToString() == StandIn.MacB).ToList();
      Assert.Single(a);
      Assert.Single(b);
      Assert.Equal(IPAddress.Parse("127.0.0.10"), a[0].IPAddress);
      Assert.Equal(IPAddress.Parse("255.0.0.0"), a[0].SubnetMask);
      Assert.Equal(DeviceModel.A, a[0].DeviceModel);
      Assert.Equal(IPAddress.Parse("127.0.0.11"), b[0].IPAddress);
      Assert.Equal(DeviceModel.B, b[0].DeviceModel);
      Assert.Equal("3.10-c", b[0].Version);
    }

    [Fact]
    public void WatcherResetFindsEveryVendorsDevicesAgainAndStopsWhilePaused()
    {
      var found = new ConcurrentQueue<Device>();
      // Counts the DeviceFound reports for one MAC, so after Reset each device is expected to have
      // been reported exactly twice.
      Func<string, int> count = mac => found.Count(d => d.MACAddress.ToString() == mac);
      var watcher = NewWatcher();
      watcher.DeviceFound += (s, e) => found.Enqueue(e.Device);
      watcher.Start();
      try
      {
        Assert.True(Eventually(() => count(StandIn.MacA) == 1 && count(StandIn.MacB) == 1, 10));
        watcher.Pause();
        Thread.Sleep(1000);
        // Reset runs while paused. After Resume, MacA (vendor R1) and MacB (vendor R2) must both
        // be reported a second time within 15 s.
        watcher.Reset();
        watcher.Resume();
        Assert.True(Eventually(() => count(StandIn.MacA) == 2 && count(StandIn.MacB) == 2, 15), "found again for both vendors");
        watcher.Pause();
        Thread.Sleep(1000);
        // After a second in the paused state, Stop must return in under 900 ms.
        var stopping = System.Diagnostics.Stopwatch.StartNew();
        watcher.Stop();
        Assert.True(stopping.ElapsedMilliseconds < 900, "stopped while paused in " + stopping.ElapsedMilliseconds + " ms");
      }
      finally { watcher.Stop(); }
    }

    [Fact]
    public void WatcherReportsANetworkChange()
    {
      var changed = new ConcurrentQueue<Device>();
      var watcher = NewWatcher();
      watcher.DeviceNetworkChanged += (s, e) => changed.Enqueue(e.Device);
      watcher.Start();
      try
      {
        // The 3 s wait gives the watcher time to see the device at its current address before the
        // address is changed.
        Thread.Sleep(3000);
        var client = new AddpClient();
        client.Open(0x44564B54, Device.AddpVendorGuid_R1);
        var mac = new AddpMACAddress("00:40:9D:52:10:20");
        client.SetNetwork(mac, new AddpIPAddress("127.0.0.30"), new AddpIPAddress("255.0.0.0"), new AddpIPAddress("127.0.0.1"), Device.Password);
        client.RebootDevice(mac, Device.Password);
        client.Close();
        Assert.True(Eventually(() => changed.Any(d => d.IPAddress.Equals(IPAddress.Parse("127.0.0.30"))), 25));
      }
      finally { watcher.Stop(); }
    }

    [Fact]
    public void AddpRefusesAWrongPasswordAndTimesOutOnAnUnknownDevice()
    {
      var client = new AddpClient();
      client.Open(0x44564B54, Device.AddpVendorGuid_R1);
      try
      {
        // A wrong password throws AddpException with Error set to AuthenticationFailed; it does
        // not return false.
        var ex = Assert.Throws<AddpException>(() => client.SetNetwork(new AddpMACAddress(StandIn.MacA), new AddpIPAddress("127.0.0.10"),
          new AddpIPAddress("255.0.0.0"), new AddpIPAddress("127.0.0.1"), "wrong"));
        Assert.Equal(AddpError.AuthenticationFailed, ex.Error);

        var info = new AddpDeviceInfo();
        // An unknown MAC makes GetDeviceInfo return false. The same info object is then filled for
        // MacA.
        Assert.False(client.GetDeviceInfo(new AddpMACAddress("00:40:9D:52:10:99"), ref info));
        Assert.True(client.GetDeviceInfo(new AddpMACAddress(StandIn.MacA), ref info));
        Assert.Equal("127.0.0.10", info.IPAddress.ToString());

        // StartAsyncSearch takes the event's raw OS handle. A search that is restarted after Close
        // and Open must still signal within 5 s.
        using (var found = new AutoResetEvent(false))
        {
          client.StartAsyncSearch(found.SafeWaitHandle.DangerousGetHandle());
          client.Close();
          client.Open(0x44564B54, Device.AddpVendorGuid_R1);
          client.StartAsyncSearch(found.SafeWaitHandle.DangerousGetHandle());
          Assert.True(found.WaitOne(5000), "searched again after Close");
          client.StopSearch();
        }
      }
      finally { client.Close(); }
    }

    [Fact]
    public void MainWindowListsDevicesAndEditsTheSelectedOne()
    {
      Ui.Run(() =>
      {
        using (var form = new MainForm())
        {
          form.Show();
          var tree = Ui.Find<TreeView>(form, "m_treeView");
          // Tree nodes are keyed by MAC string, so ContainsKey checks for each device.
          Assert.True(Ui.WaitUntil(() => tree.Nodes.ContainsKey(StandIn.MacA) && tree.Nodes.ContainsKey(StandIn.MacB)));
          TreeNode node = tree.Nodes[StandIn.MacA];
          Assert.Equal("Device - 127.0.0.10", node.Text);
          Assert.Equal(new[] { "Model = ME9210 4/8 (A)", "MAC = " + StandIn.MacA, "Network = 127.0.0.0/8", "IP = 127.0.0.10",
            "Mask = 255.0.0.0", "Gateway = 127.0.0.1", "DHCP = Disabled" }, node.Nodes.Cast<TreeNode>().Select(n => n.Text));
          tree.SelectedNode = node;
          // Selecting the node must bring up an editor containing m_nameTextEdit, which is
          // searched for recursively.
          Assert.True(Ui.WaitUntil(() => form.Controls.Find("m_nameTextEdit", true).Length == 1), "editor shows the device");

          // Refresh empties the tree at once, as checked right after the click. Both devices must
          // then be found again.
          Ui.Menu(form, "m_refreshDevicesMenuItem");
          Assert.Empty(tree.Nodes);
          Assert.True(Ui.WaitUntil(() => tree.Nodes.ContainsKey(StandIn.MacA) && tree.Nodes.ContainsKey(StandIn.MacB)));
          form.Close();
        }
      });
    }
  }
}
