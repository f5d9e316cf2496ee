/*
 * Runs each Device menu command from MainForm and checks both the dialogs it opens and the effect
 * on the device. WithDevice opens the main window, waits for a MAC, selects it and runs the test
 * body. Each dialog scope and message-box scope is created before the menu click, and the handler
 * passed to it holds the steps taken inside the dialog. Tests that move, reset or reflash a device
 * each use their own MAC so they do not disturb the others. Outcomes are confirmed through the
 * tree or through the text StandIn.Console gives for the device's address.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using LORRIRIA.HeatNetOnline;
using LORRIRIA.HeatNetOnline.Browser;
using Xunit;

namespace LORRIRIA.Tests
{
  /// <summary>
  /// The Device menu's jobs, from the main window as a user runs them.
  /// </summary>
  [Collection("Devices")]
  public class DialogTests
  {
    /// <summary>
    /// Fails the test if mac is never listed. Otherwise it selects that node, runs job with the
    /// form and tree, and then closes and disposes the form.
    /// </summary>
    private static void WithDevice(string mac, Action<MainForm, TreeView> job)
    {
      Ui.Run(() =>
      {
        using (var form = new MainForm())
        {
          form.Show();
          var tree = Ui.Find<TreeView>(form, "m_treeView");
          Assert.True(Ui.WaitUntil(() => tree.Nodes.ContainsKey(mac)), "device listed");
          tree.SelectedNode = tree.Nodes[mac];
          job(form, tree);
          form.Close();
        }
      });
    }

    private static Func<bool> ListedAt(TreeView tree, string mac, string ip)
    {
      return () => tree.Nodes.ContainsKey(mac) && tree.Nodes[mac].Text == "Device - " + ip;
    }

    [Fact]
    public void ChangeNetworkSettingsMovesTheDevice()
    {
      // This device is used by this test alone, so moving it leaves the other tests' addresses as
      // they were.
      const string mac = "00:40:9D:52:10:21";
      WithDevice(mac, (form, tree) =>
      {
        bool modified = false;
        using (var dialog = new Ui.OnDialog<NetworkSettingsDialog>(d =>
        {
          var ip = Ui.Find<IPv4AddressEdit>(d, "m_ipAddressEditor");
          var mask = Ui.Find<IPv4AddressEdit>(d, "m_subnetMaskEditor");
          Assert.Equal(IPAddress.Parse("127.0.0.21"), ip.Value);
          Assert.False(Ui.Find<SimpleButton>(d, "m_okButton").Enabled);
          ip.Value = IPAddress.Parse("192.168.5.5");
          Assert.Equal(IPAddress.Parse("255.255.255.0"), mask.Value);
          Ui.Find<SimpleButton>(d, "m_defaultsButton").PerformClick();
          Assert.Equal(DeviceWebServer.DefaultIPAddress, ip.Value);
          ip.Value = IPAddress.Parse("127.0.0.31");
          Assert.Equal(IPAddress.Parse("255.0.0.0"), mask.Value);
          // DeviceModified is captured when the dialog closes so it can be asserted after the menu
          // command returns.
          d.FormClosed += delegate { modified = d.DeviceModified; };
          Ui.Find<SimpleButton>(d, "m_okButton").PerformClick();
        }))
          Ui.Menu(form, "m_changeNetworkSettingsMenuItem");
        Assert.True(modified);
        // The device reboots onto the new address, so the tree is polled for up to 20 s.
        Assert.True(Ui.WaitUntil(ListedAt(tree, mac, "127.0.0.31"), 20), "listed at the new address");
      });
    }

    [Fact]
    public void RestoreNetworkSettingsReturnsTheDeviceToTheFactoryAddress()
    {
      const string mac = "00:40:9D:52:10:22";
      WithDevice(mac, (form, tree) =>
      {
        // result starts as None, so a dialog that never closes fails the OK check.
        DialogResult result = DialogResult.None;
        using (var boxes = new Ui.MessageBoxes(DialogResult.Yes))
        using (var dialog = new Ui.OnDialog<RestoreNetworkDefaultsDialog>(d => d.FormClosed += delegate { result = d.DialogResult; }))
        {
          Ui.Menu(form, "m_restoreNetworkSettingsMenuItem");
          // Exactly one confirmation with this text must appear; answering Yes lets the restore go
          // ahead.
          Assert.Equal(new[] { "Restore Network Settings?" }, boxes.Texts);
        }
        Assert.Equal(DialogResult.OK, result);
        Assert.True(Ui.WaitUntil(ListedAt(tree, mac, DeviceWebServer.DefaultIPAddress.ToString()), 20), "listed at the factory address");
      });
      // After the restore the device answers at DeviceWebServer.DefaultIPAddress, so its console
      // is read there. The two lines show the saved settings file was deleted and the factory
      // network was restored.
      string console = StandIn.Console(DeviceWebServer.DefaultIPAddress.ToString());
      Assert.Contains("ftp: deleted network_settings.dat", console);
      Assert.Contains("factory network restored", console);
    }

    [Fact]
    public void ResetRebootsTheDevice()
    {
      const string mac = "00:40:9D:52:10:23";
      WithDevice(mac, (form, tree) =>
      {
        using (var boxes = new Ui.MessageBoxes(DialogResult.Yes))
        using (var dialog = new Ui.OnDialog<ResetDialog>(d => { }))
        {
          Ui.Menu(form, "m_resetMenuItem");
          Assert.Equal(new[] { "Reset Device?" }, boxes.Texts);
          Assert.Equal(1, dialog.Count);
          Assert.False(tree.Nodes.ContainsKey(mac), "dropped after the reset");
        }
        Assert.True(Ui.WaitUntil(ListedAt(tree, mac, "127.0.0.23"), 20), "listed again");
      });
      Assert.Contains("reboot: requested over ADDP", StandIn.Console("127.0.0.23"));
    }

    [Fact]
    public void UpdateFirmwareUploadsTheImage()
    {
      const string mac = "00:40:9D:52:10:24";
      // Builds a package in a fresh temp folder from a 10000-byte image, using the R2 vendor GUID.
      // The test then picks it as update.hnfb.
      string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
      Directory.CreateDirectory(folder);
      File.WriteAllBytes(Path.Combine(folder, "image.bin"), new byte[10000]);
      FirmwareFile.Create(Device.AddpVendorGuid_R2, Path.Combine(folder, "image.bin"), "update", "Release 3.11");
      string path = Path.Combine(folder, "update.hnfb");
      StandIn.Console("127.0.0.24");

      WithDevice(mac, (form, tree) =>
      {
        string status = null;
        // The warning is accepted with OK. The update dialog then picks the package, checks the
        // filter and the description read from it, and captures the status text in FormClosing,
        // before the dialog is gone.
        using (var warning = new Ui.OnDialog<UpdateFirmwareWarningDialog>(w => Ui.Find<SimpleButton>(w, "m_okButton").PerformClick()))
        using (var dialog = new Ui.OnDialog<UpdateFirmwareDialog>(d =>
        {
          var files = Ui.Field<OpenFileDialog>(d, "m_openFileDialog");
          using (Ui.PickFile(files, path))
            Ui.Find<SimpleButton>(d, "m_fileButton").PerformClick();
          // The filter offers .hnfb for this device, the extension the R2 package is picked under.
          Assert.Equal("Firmware Files (*.hnfb)|*.hnfb", files.Filter);
          Assert.Equal("Release 3.11", Ui.Find<MemoEdit>(d, "m_descriptionMemoEdit").Text);
          d.FormClosing += delegate { status = Ui.Field<ToolStripStatusLabel>(d, "m_statusLabel").Text; };
          Ui.Find<SimpleButton>(d, "m_updateButton").PerformClick();
        }))
          Ui.Menu(form, "m_updateFirmwareMenuItem");
        Assert.Equal("Update Complete", status);
        // The device drops out of the tree when the update finishes and must be listed again
        // within 20 s.
        Assert.False(tree.Nodes.ContainsKey(mac), "dropped after the update");
        Assert.True(Ui.WaitUntil(() => tree.Nodes.ContainsKey(mac), 20), "listed again");
      });
      Assert.Contains("update: new firmware image.bin written to flash", StandIn.Console("127.0.0.24"));
      // The chosen package path is remembered in the application settings.
      Assert.Equal(path, LORRIRIA.HeatNetOnline.Browser.Properties.Settings.Default.FirmwareFilePath);
      Directory.Delete(folder, true);
    }

    [Fact]
    public void UpdateFirmwareRefusesOtherFiles()
    {
      string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
      Directory.CreateDirectory(folder);
      File.WriteAllBytes(Path.Combine(folder, "other.bin"), new byte[100]);
      // Builds packages named other for both vendors. The dialog is for MacA on R1, whose filter
      // offers .hnfa.
      FirmwareFile.Create(Device.AddpVendorGuid_R1, Path.Combine(folder, "other.bin"), "other", "Other");
      FirmwareFile.Create(Device.AddpVendorGuid_R2, Path.Combine(folder, "other.bin"), "other", "Other");
      var device = StandIn.Find(StandIn.MacA, Device.AddpVendorGuid_R1);

      Ui.Run(() =>
      {
        using (var dialog = new UpdateFirmwareDialog(device))
        using (var boxes = new Ui.MessageBoxes())
        {
          dialog.Show();
          var files = Ui.Field<OpenFileDialog>(dialog, "m_openFileDialog");
          using (Ui.PickFile(files, Path.Combine(folder, "other.hnfa")))
            Ui.Find<SimpleButton>(dialog, "m_fileButton").PerformClick();
          Assert.Equal("Firmware Files (*.hnfa)|*.hnfa", files.Filter);
          using (Ui.PickFile(files, Path.Combine(folder, "other.hnfb")))
            Ui.Find<SimpleButton>(dialog, "m_fileButton").PerformClick();
          // The return value is ignored here; the next assertion reports any box that is missing.
          Ui.WaitUntil(() => boxes.Texts.Count == 2, 5);
          // Picking other.hnfa produces "Invalid File" and picking other.hnfb produces "Invalid
          // File Format", in that order. Update stays disabled after both.
          Assert.Equal(new[] { "Invalid File", "Invalid File Format" }, boxes.Texts);
          Assert.False(Ui.Find<SimpleButton>(dialog, "m_updateButton").Enabled);
          dialog.Close();
        }
      });
      Directory.Delete(folder, true);
    }

    [Fact]
    public void InformationShowsVendorVersionAndPorts()
    {
      WithDevice(StandIn.MacB, (form, tree) =>
      {
        using (var dialog = new Ui.OnDialog<DeviceInfoDialog>(d =>
        {
          // OK enables when the read is done. The values then come from the MacB device, including
          // the port label that combines two numbers as "80 (8080 external)".
          Assert.True(Ui.WaitUntil(() => Ui.Find<SimpleButton>(d, "m_okButton").Enabled), "read");
          Assert.Equal("1", Ui.Find<LabelControl>(d, "m_idValueLabel").Text);
          Assert.Equal("HeatNet Online B", Ui.Find<LabelControl>(d, "m_nameValueLabel").Text);
          Assert.Equal("3.10-c", Ui.Find<LabelControl>(d, "m_versionValueLabel").Text);
          Assert.Equal("2001", Ui.Find<LabelControl>(d, "m_buildValueLabel").Text);
          Assert.Equal("80 (8080 external)", Ui.Find<LabelControl>(d, "m_portLabelValue").Text);
          d.Close();
        }))
          Ui.Menu(form, "m_deviceInfoMenuItem");
      });
    }

    [Fact]
    public void InformationOfASilentDeviceTimesOut()
    {
      Ui.Run(() =>
      {
        using (var boxes = new Ui.MessageBoxes())
        using (var dialog = new DeviceInfoDialog(Fake.Absent("127.0.0.99")))
        {
          dialog.Show();
          Assert.True(Ui.WaitUntil(() => boxes.Texts.Count == 1, 15), "timed out");
          Assert.StartsWith("Unable to read Device Information.", boxes.Texts[0]);
          dialog.Close();
        }
      });
    }

    [Fact]
    public void StatusMonitorShowsTheConsoleAsItGrows()
    {
      WithDevice(StandIn.MacA, (form, tree) =>
      {
        using (var dialog = new Ui.OnDialog<StatusMonitorDialog>(d =>
        {
          var memo = Ui.Find<MemoEdit>(d, "m_consoleMemoEdit");
          string xml, error;
          // Two settings writes go straight to the device through DeviceWebServerHelper.ReadXml
          // while the monitor is open. Each write must show up in the memo, and the first line
          // must still be there after the second, so the memo grows rather than being replaced.
          DeviceWebServerHelper.ReadXml(IPAddress.Parse("127.0.0.10"), "SetServerSettings.xml", "commissioned=1", DeviceWebServer.ServerCredential, out xml, out error);
          Assert.True(Ui.WaitUntil(() => memo.Text.Contains("server settings saved (commissioned)")), "console read");
          DeviceWebServerHelper.ReadXml(IPAddress.Parse("127.0.0.10"), "SetServerSettings.xml", "time.zone.enabled=0", DeviceWebServer.ServerCredential, out xml, out error);
          Assert.True(Ui.WaitUntil(() => memo.Text.Contains("server settings saved (time.zone.enabled)")), "console grew");
          Assert.Contains("server settings saved (commissioned)", memo.Text);
          // Clear must leave the memo empty before Close is pressed.
          Ui.Find<SimpleButton>(d, "m_clearButton").PerformClick();
          Assert.Equal(string.Empty, memo.Text);
          Ui.Find<SimpleButton>(d, "m_closeButton").PerformClick();
        }))
          Ui.Menu(form, "m_statusMonitorMenuItem");
      });
    }

    [Fact]
    public void ModbusDataShowsThePageOrTheError()
    {
      WithDevice(StandIn.MacA, (form, tree) =>
      {
        using (var dialog = new Ui.OnDialog<ModbusDataDialog>(d =>
        {
          var memo = Ui.Find<MemoEdit>(d, "m_dataMemoEdit");
          Assert.True(Ui.WaitUntil(() => memo.Text.Contains("<modbusData>")), "page read");
          // Carriage returns are stripped so the check works with either line ending. The register
          // element must start a new line, indented by four spaces.
          Assert.Contains("\n    <register address=\"40001\"", memo.Text.Replace("\r", ""));
          d.Close();
        }))
          Ui.Menu(form, "m_modbusDataMenuItem");
      });
      // The failure path: the status must begin with "Exception:" and the memo must stay empty.
      Ui.Run(() =>
      {
        using (var dialog = new ModbusDataDialog(Fake.Absent("127.0.0.99")))
        {
          dialog.Show();
          Assert.True(Ui.WaitUntil(() => Ui.Field<ToolStripStatusLabel>(dialog, "m_statusLabel").Text.StartsWith("Exception:"), 15), "error shown");
          Assert.Equal(string.Empty, Ui.Find<MemoEdit>(dialog, "m_dataMemoEdit").Text);
          dialog.Close();
        }
      });
    }

    [Fact]
    public void DeviceMenuDisablesWhatNeedsALocalNetwork()
    {
      // This device also appears in UnreachableDeviceShowsItsAddresses, with mask 255.255.255.0.
      WithDevice("00:40:9D:52:10:26", (form, tree) =>
      {
        tree.SelectedNode = null;
        var menu = Ui.Field<ToolStripMenuItem>(form, "m_deviceMenuItem");
        // Enabled is checked with the drop-down open, first with nothing selected and then with
        // the device selected.
        menu.ShowDropDown();
        Assert.False(Ui.Field<ToolStripMenuItem>(form, "m_changeNetworkSettingsMenuItem").Enabled);
        menu.HideDropDown();

        tree.SelectedNode = tree.Nodes["00:40:9D:52:10:26"];
        menu.ShowDropDown();
        Assert.True(Ui.Field<ToolStripMenuItem>(form, "m_changeNetworkSettingsMenuItem").Enabled);
        Assert.True(Ui.Field<ToolStripMenuItem>(form, "m_commissionTextMenuItem").Enabled);
        // With the device selected, the network and commissioning items stay enabled, while each
        // of these items is disabled.
        foreach (string item in new[] { "m_resetMenuItem", "m_updateFirmwareMenuItem", "m_deviceInfoMenuItem", "m_statusMonitorMenuItem", "m_modbusDataMenuItem" })
          Assert.False(Ui.Field<ToolStripMenuItem>(form, item).Enabled);
        menu.HideDropDown();
      });
    }
  }
}
