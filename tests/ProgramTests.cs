/*
 * Checks the main window and the time-zone conversion. Both tests belong to the Devices
 * collection, so they run with the shared device process started, and the window test runs on its
 * own STA thread through Ui.Run.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using LORRIRIA.HeatNetOnline;
using LORRIRIA.HeatNetOnline.Browser;
using Xunit;

namespace LORRIRIA.Tests
{
  [Collection("Devices")]
  public class ProgramTests
  {
    [Fact]
    public void MainWindowOpensWithTreeEditorAndMenus()
    {
      Ui.Run(() =>
      {
        using (var form = new MainForm())
        {
          form.Show();
          Assert.True(Ui.WaitUntil(() => form.IsHandleCreated));
          Assert.NotNull(Ui.Find<TreeView>(form, "m_treeView"));
          Assert.Equal("No Device Selected", Ui.Find<Label>(form, "m_noDeviceLabel").Text);
          var menu = Ui.Find<MenuStrip>(form, "m_menuStrip");
          Assert.Equal(new[] { "&File", "&Device", "&Tools" }, menu.Items.Cast<ToolStripItem>().Where(i => i.Available).Select(i => i.Text).Take(3));
          form.Close();
        }
      });
    }

    [Fact]
    public void TimeZoneWithFloatingDaylightRule()
    {
      // Accepts either the IANA id or the Windows id for US Eastern time, so the zone is found on
      // either kind of system; First throws if neither is present.
      var zone = TimeZoneInfo.GetSystemTimeZones().First(z => z.Id == "America/New_York" || z.Id == "Eastern Standard Time");

      var info = new DeviceTimeZoneInfo(zone);
      Assert.Equal(DeviceTimeZoneInfo.DSTTimeMode.Floating, info.DSTMode);
      Assert.True(info.DSTEnabled);
      // Offsets are in seconds: -18000 is minus five hours, and 3600 is one hour.
      Assert.Equal(-18000, info.ZoneOffset);
      Assert.Equal(3600, info.DSTOffset);
      Assert.Equal("03,2,0 02:00:00", MonthWeekDayTime.Parse(info.DSTStartTime.Value).ToString());
      Assert.Equal("11,1,0 02:00:00", MonthWeekDayTime.Parse(info.DSTEndTime.ToString()).ToString());
      Assert.Equal(DeviceTimeZoneInfo.GenerateKey(true, -18000, true, DeviceTimeZoneInfo.DSTTimeMode.Floating, 3600, "3,2,0 2:00:00", "11,1,0 2:00:00"), info.Key);
    }
  }
}
