/*
 * Tests DeviceEditor and its network and server pages, hosted in a plain form built by Host. Reads
 * from the device finish asynchronously, so each test waits for a data or time-zone panel to
 * enable before it touches any field. Saves are confirmed afterwards through the text
 * StandIn.Console gives for the device's address. Pages are found by control name as plain
 * Controls, so their Device property and Save method are reached through reflection.
 */
using System;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraTab;
using LORRIRIA.Digi.Addp;
using LORRIRIA.HeatNetOnline;
using LORRIRIA.HeatNetOnline.Browser;
using Xunit;

namespace LORRIRIA.Tests
{
  [Collection("Devices")]
  public class EditorTests
  {
    /// <summary>
    /// Shows the form before setting Device. The editor is returned through out because callers
    /// need the form to dispose and the editor to search.
    /// </summary>
    private static Form Host(Device device, out DeviceEditor editor)
    {
      var form = new Form { Width = 700, Height = 600 };
      editor = new DeviceEditor { Dock = DockStyle.Fill };
      form.Controls.Add(editor);
      form.Show();
      editor.Device = device;
      return form;
    }

    /// <summary>
    /// Clicks the SimpleButton with the given name inside page.
    /// </summary>
    private static void Press(Control page, string name)
    {
      Ui.Find<SimpleButton>(page, name).PerformClick();
    }

    [Fact]
    public void NetworkTabReadsSavesChangedFieldsAndFillsDefaults()
    {
      var device = StandIn.Find(StandIn.MacA, Device.AddpVendorGuid_R1);
      StandIn.Console("127.0.0.10");
      Ui.Run(() =>
      {
        DeviceEditor editor;
        using (var form = Host(device, out editor))
        {
          var page = Ui.Find<Control>(editor, "m_networkSettings");
          var name = Ui.Find<TextEdit>(page, "m_nameTextEdit");
          var save = Ui.Find<SimpleButton>(page, "m_saveButton");
          // The panel enables after the read. The name and IP come from the device, and the SNTP 2
          // address is flagged by the error provider as obsolete.
          Assert.True(Ui.WaitUntil(() => Ui.Find<PanelControl>(page, "m_dataPanel").Enabled));
          Assert.Equal("HeatNet 52100A", name.Text);
          Assert.Equal(IPAddress.Parse("127.0.0.10"), Ui.Find<IPv4AddressEdit>(page, "m_ipEdit").Value);
          Assert.Equal("This address is obsolete.", Ui.Field<ErrorProvider>(page, "m_errorProvider").GetError(Ui.Find<IPv4AddressEdit>(page, "m_sntp2Edit")));
          // Save stays disabled until a field differs from the value that was read.
          Assert.False(save.Enabled);

          name.Text = "Plant Room";
          // Refresh drops the unsaved name: it rereads "HeatNet 52100A" and disables Save again.
          Press(page, "m_refreshButton");
          Assert.True(Ui.WaitUntil(() => name.Text == "HeatNet 52100A" && !save.Enabled));

          name.Text = "Plant Room";
          var defaults = Ui.Find<DropDownButton>(page, "m_defaultsButton").ContextMenuStrip.Items;
          Assert.Equal(new[] { "All", "IP", "DNS (Google)", "SNTP" }, defaults.Cast<ToolStripItem>().Select(i => i.Text));
          defaults[2].PerformClick();
          Assert.Equal(IPAddress.Parse("8.8.8.8"), Ui.Find<IPv4AddressEdit>(page, "m_dns1Edit").Value);
          Assert.True(save.Enabled);
          save.PerformClick();
          Assert.True(Ui.WaitUntil(() => !save.Enabled && Ui.Find<PanelControl>(page, "m_dataPanel").Enabled));
          Assert.Equal("Plant Room", name.Text);
          Assert.Equal(IPAddress.Parse("8.8.4.4"), Ui.Find<IPv4AddressEdit>(page, "m_dns2Edit").Value);

          // The IP and SNTP defaults are applied but never saved. The SNTP default replaces the
          // obsolete address, which clears the error.
          defaults[1].PerformClick();
          Assert.Equal(DeviceWebServer.DefaultIPAddress, Ui.Find<IPv4AddressEdit>(page, "m_ipEdit").Value);
          defaults[3].PerformClick();
          Assert.Equal(DeviceWebServer.DefaultSntp2Address, Ui.Find<IPv4AddressEdit>(page, "m_sntp2Edit").Value);
          Assert.Equal(string.Empty, Ui.Field<ErrorProvider>(page, "m_errorProvider").GetError(Ui.Find<IPv4AddressEdit>(page, "m_sntp2Edit")));
          form.Close();
        }
      });
      // The saved fields are name, dns1 and dns2, the fields changed before Save.
      Assert.Contains("user settings saved (name, network.dns1, network.dns2)", StandIn.Console("127.0.0.10"));
    }

    [Fact]
    public void LeavingATabWithChangesAsksToSave()
    {
      // MacB answers on vendor R2 at 127.0.0.11. There the SNTP 1 name field is visible and holds
      // DefaultSntp1Name.
      var device = StandIn.Find(StandIn.MacB, Device.AddpVendorGuid_R2);
      Ui.Run(() =>
      {
        DeviceEditor editor;
        using (var form = Host(device, out editor))
        {
          var page = Ui.Find<Control>(editor, "m_networkSettings");
          var tabs = Ui.Find<DevExpress.XtraTab.XtraTabControl>(editor, "m_tabControl");
          var network = Ui.Find<DevExpress.XtraTab.XtraTabPage>(editor, "m_userTabPage");
          var server = Ui.Find<DevExpress.XtraTab.XtraTabPage>(editor, "m_serverTabPage");
          var sntp = Ui.Find<TextEdit>(page, "m_sntp1NameTextEdit");
          Assert.True(Ui.WaitUntil(() => Ui.Find<PanelControl>(page, "m_dataPanel").Enabled));
          Assert.True(sntp.Visible);
          Assert.Equal(DeviceWebServer.DefaultSntp1Name, sntp.Text);

          sntp.Text = "ntp.example";
          // Answers are used in turn. Cancel on the first "Save Changes?" keeps the network tab
          // selected. No on the second lets the tab switch happen without saving.
          using (var boxes = new Ui.MessageBoxes(DialogResult.Cancel, DialogResult.No))
          {
            tabs.SelectedTabPage = server;
            Ui.WaitUntil(() => boxes.Texts.Count == 1, 5);
            Assert.Equal(new[] { "Save Changes?" }, boxes.Texts);
            Assert.Same(network, tabs.SelectedTabPage);

            tabs.SelectedTabPage = server;
            Ui.WaitUntil(() => boxes.Texts.Count == 2, 5);
            Assert.Same(server, tabs.SelectedTabPage);
          }

          tabs.SelectedTabPage = network;
          // Coming back to the network tab rereads the device, so the unsaved name has gone.
          Assert.True(Ui.WaitUntil(() => sntp.Text == DeviceWebServer.DefaultSntp1Name && Ui.Find<PanelControl>(page, "m_dataPanel").Enabled));
          sntp.Text = "ntp.example";
          // Yes saves and switches. The closing console check shows network.sntp1Name as the only
          // field written.
          using (var boxes = new Ui.MessageBoxes(DialogResult.Yes))
          {
            tabs.SelectedTabPage = server;
            Ui.WaitUntil(() => boxes.Texts.Count == 1, 5);
            Assert.Same(server, tabs.SelectedTabPage);
          }
          form.Close();
        }
      });
      Assert.Contains("user settings saved (network.sntp1Name)", StandIn.Console("127.0.0.11"));
    }

    [Fact]
    public void ServerTabSelectsZonesAndSavesThem()
    {
      var device = StandIn.Find(StandIn.MacA, Device.AddpVendorGuid_R1);
      Ui.Run(() =>
      {
        DeviceEditor editor;
        using (var form = Host(device, out editor))
        {
          var tabs = Ui.Find<DevExpress.XtraTab.XtraTabControl>(editor, "m_tabControl");
          tabs.SelectedTabPage = Ui.Find<DevExpress.XtraTab.XtraTabPage>(editor, "m_serverTabPage");
          var page = Ui.Find<Control>(editor, "m_serverSettings");
          var zones = Ui.Find<ComboBoxEdit>(page, "m_timeZoneComboBoxEdit");
          var commissioned = Ui.Find<CheckEdit>(page, "m_commissionedCheckEdit");
          var save = Ui.Find<SimpleButton>(page, "m_saveButton");
          var edit = Ui.Find<TimeZoneEdit>(page, "m_timeZoneEdit");
          var panel = Ui.Find<PanelControl>(page, "m_timeZonePanel");
          // Saves, sets the combo to index 0, then refreshes, so the zone shown afterwards comes
          // from the device and not from the earlier selection.
          Action saveAndReadBack = () =>
          {
            save.PerformClick();
            Assert.True(Ui.WaitUntil(() => !save.Enabled && panel.Enabled));
            zones.SelectedIndex = 0;
            Press(page, "m_refreshButton");
            Assert.True(Ui.WaitUntil(() => zones.Text != "(None)" && !save.Enabled && panel.Enabled), "read back");
          };
          Assert.True(Ui.WaitUntil(() => panel.Enabled));
          Assert.Equal("(None)", zones.Items[0].ToString());
          Assert.Equal("Custom", zones.Items[zones.Items.Count - 1].ToString());
          // The list is (None), then every system time zone, then Custom, so it holds the system
          // zone count plus 2 items.
          Assert.Equal(TimeZoneInfo.GetSystemTimeZones().Count + 2, zones.Items.Count);

          // Eastern time is looked up by either its IANA or its Windows id, so the test works on
          // either zone list. It is matched by the name DeviceTimeZoneInfo gives it.
          int eastern = zones.Items.Cast<object>().ToList().FindIndex(i => i.ToString() == new DeviceTimeZoneInfo(
            TimeZoneInfo.GetSystemTimeZones().First(z => z.Id == "America/New_York" || z.Id == "Eastern Standard Time")).Name);
          zones.SelectedIndex = eastern;
          // Eastern uses floating DST, so the month/week/day editor is shown and the fixed-date
          // editor is hidden.
          Assert.Equal(DeviceTimeZoneInfo.DSTTimeMode.Floating, edit.DSTTimeMode);
          Assert.True(Ui.Find<MonthWeekDayTimeEdit>(edit, "m_floatingStartTimeEdit").Visible);
          Assert.False(Ui.Find<MonthDayTimeEdit>(edit, "m_fixedStartTimeEdit").Visible);
          string easternValues = edit.Value;
          commissioned.Checked = true;
          saveAndReadBack();
          Assert.True(commissioned.Checked);
          Assert.Equal(easternValues, edit.Value);
          Assert.True(Ui.Find<LabelControl>(page, "m_timeZoneEditLabel").Visible);
          // After reading back, the commissioned flag and the eastern values have been kept. The
          // fields stay read-only until the label is clicked.
          Assert.False(edit.EditEnabled);

          // Clicking the label switches the combo to Custom and makes the fields editable.
          Ui.Click(Ui.Find<LabelControl>(page, "m_timeZoneEditLabel"));
          Assert.Equal("Custom", zones.Text);
          Assert.True(edit.EditEnabled);
          edit.DSTTimeMode = DeviceTimeZoneInfo.DSTTimeMode.Fixed;
          Assert.True(Ui.Find<MonthDayTimeEdit>(edit, "m_fixedStartTimeEdit").Visible);
          edit.ZoneOffset = -28800;
          edit.DSTStartTime = "01/04 00:00:00";
          edit.DSTEndTime = "01/10 00:00:00";
          saveAndReadBack();
          Assert.Equal("Custom", zones.Text);
          // edit.Value lists a flag, the offset, the mode, 3600, and the start and end times, in
          // that order.
          Assert.Equal("True,-28800,Fixed,3600,01/04 00:00:00,01/10 00:00:00", edit.Value);

          zones.SelectedIndex = eastern;
          Ui.Click(Ui.Find<LabelControl>(page, "m_timeZoneEditLabel"));
          // Editing only the offset of eastern turns the zone into Custom, yet the floating DST
          // mode taken from eastern is kept.
          edit.ZoneOffset = -27000;
          saveAndReadBack();
          Assert.Equal("Custom", zones.Text);
          Assert.Equal(-27000, edit.ZoneOffset);
          Assert.Equal(DeviceTimeZoneInfo.DSTTimeMode.Floating, edit.DSTTimeMode);

          // Defaults returns the zone to (None), and that value survives a save.
          Press(page, "m_defaultsButton");
          Assert.Equal("(None)", zones.Text);
          save.PerformClick();
          Assert.True(Ui.WaitUntil(() => !save.Enabled && panel.Enabled));
          Assert.Equal("(None)", zones.Text);
          form.Close();
        }
      });
    }

    [Fact]
    public void PagesReadAndWriteTheDeviceTheyAreGiven()
    {
      var a = StandIn.Find(StandIn.MacA, Device.AddpVendorGuid_R1);
      var b = StandIn.Find(StandIn.MacB, Device.AddpVendorGuid_R2);
      StandIn.Console("127.0.0.11");
      Ui.Run(() =>
      {
        DeviceEditor editor;
        using (var form = Host(a, out editor))
        {
          var network = Ui.Find<Control>(editor, "m_networkSettings");
          Assert.True(Ui.WaitUntil(() => Ui.Find<PanelControl>(network, "m_dataPanel").Enabled));
          // Setting Device on the network page from a to b makes it read b's name. Reflection is
          // needed because the page is held only as a Control.
          network.GetType().GetProperty("Device").SetValue(network, b);
          Assert.True(Ui.WaitUntil(() => Ui.Find<TextEdit>(network, "m_nameTextEdit").Text == "HeatNet 52100B"), "read from the new device");

          Ui.Find<XtraTabControl>(editor, "m_tabControl").SelectedTabPage = Ui.Find<XtraTabPage>(editor, "m_serverTabPage");
          var server = Ui.Find<Control>(editor, "m_serverSettings");
          Assert.True(Ui.WaitUntil(() => Ui.Find<PanelControl>(server, "m_timeZonePanel").Enabled));
          server.GetType().GetProperty("Device").SetValue(server, b);
          Assert.True((bool)server.GetType().GetMethod("Save").Invoke(server, null));
          form.Close();
        }
      });
      Assert.Contains("web: server settings saved", StandIn.Console("127.0.0.11"));
    }

    [Fact]
    public void SavingToADeviceThatStoppedAnsweringKeepsTheTab()
    {
      const string mac = "00:40:9D:52:10:25";
      var device = StandIn.Find(mac, Device.AddpVendorGuid_R1);
      // Reboots device 25 over ADDP after an edit, so the save attempted on leaving the tab finds
      // the device not answering.
      Action reboot = () =>
      {
        var client = new AddpClient();
        client.Open(0x44564B54, Device.AddpVendorGuid_R1);
        client.RebootDevice(new AddpMACAddress(mac), Device.Password);
        client.Close();
      };
      Ui.Run(() =>
      {
        DeviceEditor editor;
        using (var form = Host(device, out editor))
        {
          var tabs = Ui.Find<XtraTabControl>(editor, "m_tabControl");
          var networkTab = Ui.Find<XtraTabPage>(editor, "m_userTabPage");
          var serverTab = Ui.Find<XtraTabPage>(editor, "m_serverTabPage");
          var network = Ui.Find<Control>(editor, "m_networkSettings");
          var refresh = Ui.Find<SimpleButton>(network, "m_refreshButton");
          Assert.True(Ui.WaitUntil(() => Ui.Find<PanelControl>(network, "m_dataPanel").Enabled));
          Ui.Find<TextEdit>(network, "m_nameTextEdit").Text = "Boiler House";
          reboot();
          using (var boxes = new Ui.MessageBoxes(DialogResult.Yes))
          {
            tabs.SelectedTabPage = serverTab;
            Ui.WaitUntil(() => boxes.Texts.Count == 1, 5);
            // The failed save leaves the tab where it was and keeps the edited name.
            Assert.Same(networkTab, tabs.SelectedTabPage);
          }
          Assert.Equal("Boiler House", Ui.Find<TextEdit>(network, "m_nameTextEdit").Text);

          Press(network, "m_refreshButton");
          // Refresh disables while it reads and enables again once the read fails, leaving an
          // "Exception:" status.
          Assert.True(Ui.WaitUntil(() => !refresh.Enabled, 5));
          Assert.True(Ui.WaitUntil(() => refresh.Enabled, 15));
          Assert.StartsWith("Exception:", Ui.Field<ToolStripStatusLabel>(network, "m_statusLabel").Text);
          // Waiting for the boot line makes sure the server tab can be read before the second
          // failing save.
          Assert.True(Ui.WaitUntil(() => StandIn.Console("127.0.0.25").Contains("boot #"), 20), "back after the reboot");

          tabs.SelectedTabPage = serverTab;
          var server = Ui.Find<Control>(editor, "m_serverSettings");
          Assert.True(Ui.WaitUntil(() => Ui.Find<PanelControl>(server, "m_timeZonePanel").Enabled));
          var commissioned = Ui.Find<CheckEdit>(server, "m_commissionedCheckEdit");
          // Flipping the check makes the page dirty whatever its current value is.
          commissioned.Checked = !commissioned.Checked;
          reboot();
          using (var boxes = new Ui.MessageBoxes(DialogResult.Yes))
          {
            tabs.SelectedTabPage = networkTab;
            Ui.WaitUntil(() => boxes.Texts.Count == 1, 5);
            Assert.Same(serverTab, tabs.SelectedTabPage);
          }
          form.Close();
        }
      });
    }

    [Fact]
    public void UnreachableDeviceShowsItsAddresses()
    {
      var device = StandIn.Find("00:40:9D:52:10:26", Device.AddpVendorGuid_R1);
      Ui.Run(() =>
      {
        DeviceEditor editor;
        using (var form = Host(device, out editor))
        {
          // The labels show the MAC and addresses that Device holds, with mask 255.255.255.0.
          Assert.Equal("00:40:9D:52:10:26", Ui.Find<LabelControl>(editor, "m_macValueLabel").Text);
          Assert.Equal("127.0.0.26", Ui.Find<LabelControl>(editor, "m_ipValueLabel").Text);
          Assert.Equal("255.255.255.0", Ui.Find<LabelControl>(editor, "m_subnetValueLabel").Text);
          Assert.Equal("127.0.0.1", Ui.Find<LabelControl>(editor, "m_gatewayValueLabel").Text);
          form.Close();
        }
      });
    }
  }
}
