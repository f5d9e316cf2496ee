/*
 * Drives the HeatNet Online browser's Tools, Help and File menu items and its custom controls
 * through the UI, the way a user would. Most tests open a shown MainForm through WithMainForm,
 * hand the dialog's steps to Ui.OnDialog, and then click the menu item that opens that dialog.
 * Controls are looked up by name with Ui.Find, and private fields are read with Ui.Field.
 * Protected or private members that no public call reaches are invoked through reflection. The
 * Collection attribute puts these tests in xUnit's "Devices" collection, so they do not run in
 * parallel with other tests in it.
 */
using System;
using System.Collections;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using LORRIRIA.Digi.Addp;
using LORRIRIA.HeatNetOnline;
using LORRIRIA.HeatNetOnline.Browser;
using Xunit;

namespace LORRIRIA.Tests
{
  /// <summary>
  /// Tools, Help, File and the library's own dialogs and controls, as a user runs them.
  /// </summary>
  [Collection("Devices")]
  public class ToolsTests
  {
    /// <summary>
    /// Runs the job inside Ui.Run against a MainForm that is shown and has a window handle, then
    /// closes it. If the job throws, Close is skipped, but the using block still disposes the form.
    /// </summary>
    private static void WithMainForm(Action<MainForm> job)
    {
      Ui.Run(() =>
      {
        using (var form = new MainForm())
        {
          form.Show();
          // The WaitUntil result is not checked here, so a handle that never appears shows up as
          // failures inside the job.
          Ui.WaitUntil(() => form.IsHandleCreated);
          job(form);
          form.Close();
        }
      });
    }

    [Fact]
    public void ServerTestShowsTheServiceReplyOrTheError()
    {
      WithMainForm(form =>
      {
        using (var dialog = new Ui.OnDialog<WebServiceTestDialog>(d =>
        {
          var url = Ui.Find<TextEdit>(d, "m_urlTextEdit");
          var reply = Ui.Find<MemoEdit>(d, "m_dataMemoEdit");
          var status = Ui.Field<ToolStripStatusLabel>(d, "m_statusLabel");
          // The dialog must open with the SendHeatNet address already filled in.
          Assert.Equal(WebService.SendHeatNetUrl, url.Text);

          url.Text = StandIn.ServiceUrl + "?unit=00409D52100A";
          Ui.Find<SimpleButton>(d, "m_testButton").PerformClick();
          Assert.Equal("Status: 200 (OK)", status.Text);
          Assert.Contains("<parameter name=\"unit\">00409D52100A</parameter>", reply.Text);
          // Removing carriage returns lets the newline-plus-two-spaces check match whether the
          // memo holds CRLF or LF line endings.
          Assert.Contains("\n  <method>GET</method>", reply.Text.Replace("\r", ""));

          // Port 1 on loopback has nothing listening, so the request fails with a refused
          // connection. The dialog must then clear the previous reply and put the socket error in
          // the status label.
          url.Text = "http://127.0.0.1:1/heatnet/service.asmx/SendHeatNet";
          Ui.Find<SimpleButton>(d, "m_testButton").PerformClick();
          Assert.Equal(string.Empty, reply.Text);
          Assert.Equal("Error: ConnectFailure (Connection refused)", status.Text);
          d.Close();
        }))
          Ui.Menu(form, "m_serverTestMenuItem");
      });
    }

    [Fact]
    public void PingReportsWhetherTheAddressAnswers()
    {
      WithMainForm(form =>
      {
        foreach (string address in new[] { "127.0.0.10", "0.0.0.1" })
        {
          using (var boxes = new Ui.MessageBoxes())
          {
            using (var dialog = new Ui.OnDialog<PingDialog>(d =>
            {
              var editor = Ui.Find<IPv4AddressEdit>(d, "m_ipAddressEditor");
              // Typing "a1" into the first octet box (Tag "0") must leave that octet at 0, so
              // non-numeric input does not carry into the address.
              editor.Controls.OfType<TextBox>().Single(t => (string)t.Tag == "0").Text = "a1";
              Assert.Equal(0, editor.Value.GetAddressBytes()[0]);
              editor.Value = IPAddress.Parse(address);
              Ui.Find<SimpleButton>(d, "m_okButton").PerformClick();
              d.Close();
            }))
              Ui.Menu(form, "m_pingMenuItem");
            // Exactly one message box per ping, and its text depends only on the address.
            Assert.Equal(new[] { address == "0.0.0.1" ? "No Response Received" : "Response Received" }, boxes.Texts);
          }
        }
      });
    }

    [Fact]
    public void NetworkInformationListsTheInterfaces()
    {
      WithMainForm(form =>
      {
        using (var dialog = new Ui.OnDialog<NetworkInformationDialog>(d =>
        {
          // Top-level nodes are interface names, and each node's children hold lines such as
          // "Status: Up".
          var tree = Ui.Find<TreeView>(d, "m_treeView");
          var names = tree.Nodes.Cast<TreeNode>().Select(n => n.Text).ToList();
          // The loopback interface "lo" must be left out of the list.
          Assert.DoesNotContain("lo", names);
          TreeNode up = tree.Nodes.Cast<TreeNode>().First(n => n.Nodes.Cast<TreeNode>().Any(c => c.Text == "Status: Up"));
          Assert.Contains(up.Nodes.Cast<TreeNode>(), c => c.Text.StartsWith("IPv4 Address: "));
          Assert.Contains(up.Nodes.Cast<TreeNode>(), c => c.Text.StartsWith("DHCP Enabled: "));
          Ui.Find<SimpleButton>(d, "m_refreshButton").PerformClick();
          // Refresh must rebuild the same interface names in the same order.
          Assert.Equal(names, tree.Nodes.Cast<TreeNode>().Select(n => n.Text).ToList());
          d.Close();
        }))
          Ui.Menu(form, "m_networkInfoMenuItem");
      });
    }

    [Fact]
    public void CommissionRequestTextDescribesTheDevice()
    {
      WithMainForm(form =>
      {
        var tree = Ui.Find<TreeView>(form, "m_treeView");
        // The main tree keys its nodes by MAC text, and the device appears only after discovery,
        // so the test waits for the node before selecting it.
        Assert.True(Ui.WaitUntil(() => tree.Nodes.ContainsKey(StandIn.MacA)));
        tree.SelectedNode = tree.Nodes[StandIn.MacA];
        // The memo text is copied out inside the dialog callback so the asserts can run after the
        // dialog has closed.
        string text = null;
        using (var dialog = new Ui.OnDialog<TextMessageDialog>(d =>
        {
          text = Ui.Find<MemoEdit>(d, "m_textMemoEdit").Text;
          Assert.Equal("Commission Request", d.Text);
          d.Close();
        }))
          Ui.Menu(form, "m_commissionTextMenuItem");
        Assert.Contains("ID: 00409D52100A", text);
        Assert.Contains("IP Address: 127.0.0.10", text);
        Assert.Contains("Subnet Mask: 255.0.0.0", text);
        Assert.Contains("Default Gateway: 127.0.0.1", text);
        Assert.Contains("DHCP: False", text);
        Assert.Contains("Request Generated on " + DateTime.Now.ToShortDateString(), text);
      });
    }

    [Fact]
    public void HelpManualShipsAndExitStopsTheWatcher()
    {
      WithMainForm(form =>
      {
        // The manual ships beside the program; under the test host the startup folder is the host's.
        string manual = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(typeof(MainForm).Assembly.Location), "HeatNet Online Software Manual.pdf");
        Assert.True(System.IO.File.Exists(manual));
        // The private path field is overwritten so the Help menu points at the manual found beside
        // the assembly.
        typeof(MainForm).GetField("m_helpManualFilePath", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(form, manual);
        var help = Ui.Field<ToolStripMenuItem>(form, "m_helpMenuItem");
        help.ShowDropDown();
        // Enabled is read while the drop-down is open, after opening has had its chance to update
        // the item.
        Assert.True(Ui.Field<ToolStripMenuItem>(form, "m_helpManualMenuItem").Enabled);
        help.HideDropDown();

        var watcher = Ui.Field<DeviceWatcher>(form, "m_deviceWatcher");
        // Before Exit, the watcher must have search threads running. After Exit, the list must be
        // empty, so Exit stops every search.
        Assert.NotEmpty(Ui.Field<ICollection>(watcher, "m_searchThreads").Cast<object>());
        Ui.Menu(form, "m_exitMenuItem");
        // Either outcome of Exit is accepted: the form is disposed, or it is only hidden.
        Assert.True(form.IsDisposed || !form.Visible);
        Assert.Empty(Ui.Field<ICollection>(watcher, "m_searchThreads").Cast<object>());
      });
    }

    [Fact]
    public void ErrorsAreShownWithTheirInnerException()
    {
      var texts = new System.Collections.Generic.List<string>();
      var inner = new System.Collections.Generic.List<bool>();
      Ui.Run(() =>
      {
        // The callback handles every ExceptionDialog, including the one opened by the inner
        // button. The two lists record the dialogs in the order they appeared.
        using (var dialogs = new Ui.OnDialog<ExceptionDialog>(d =>
        {
          texts.Add(Ui.Find<TextBox>(d, "m_textBox").Text);
          inner.Add(Ui.Find<Button>(d, "m_innerButton").Visible);
          if (inner.Last()) Ui.Find<Button>(d, "m_innerButton").PerformClick();
          d.Close();
        }))
        {
          // The application's private static thread-exception handler is called directly, with a
          // null sender, just as Windows Forms would raise it.
          var handler = typeof(MainForm).Assembly.GetType("LORRIRIA.HeatNetOnline.Browser.Program")
            .GetMethod("OnApplication_ThreadException", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic);
          Exception error;
          // The exception is thrown and caught rather than only constructed, so it carries the
          // stack trace the dialog is expected to print.
          try { throw new ApplicationException("outer failure", new InvalidOperationException("inner failure")); }
          catch (Exception ex) { error = ex; }
          handler.Invoke(null, new object[] { null, new ThreadExceptionEventArgs(error) });
        }
      });
      // The outer dialog shows the inner button; clicking it opens a second dialog for the inner
      // exception. That inner exception has no inner exception of its own, so its button is
      // hidden.
      Assert.Equal(new[] { true, false }, inner);
      Assert.StartsWith("System.ApplicationException", texts[0]);
      Assert.Contains("Message: outer failure", texts[0]);
      Assert.Contains("Stack Trace:", texts[0]);
      Assert.StartsWith("System.InvalidOperationException", texts[1]);
      Assert.Contains("Message: inner failure", texts[1]);
    }

    [Fact]
    public void DeviceSearchDialogListsAndReturnsTheDevices()
    {
      Ui.Run(() =>
      {
        // The first dialog accepts a device through the OK button, the second by double-clicking a
        // row. SelectedDevice must hold the chosen device after either way.
        using (var dialog = new DeviceSearchDialog())
        {
          using (var steps = new Ui.OnDialog<DeviceSearchDialog>(d =>
          {
            var list = Ui.Find<ListView>(d, "m_listView");
            // The search button becoming enabled again marks the end of the search; the extra
            // argument 10 is passed on to WaitUntil.
            Assert.True(Ui.WaitUntil(() => Ui.Find<Button>(d, "m_searchButton").Enabled, 10), "search done");
            var rows = list.Items.Cast<ListViewItem>().ToList();
            // Column 1 holds the MAC address and column 3 the subnet mask.
            var a = rows.Single(r => r.SubItems[1].Text == StandIn.MacA);
            Assert.Contains(rows, r => r.SubItems[1].Text == StandIn.MacB);
            Assert.Equal("255.0.0.0", a.SubItems[3].Text);
            a.Selected = true;
            // OK becomes enabled once a row is selected.
            Assert.True(Ui.Find<Button>(d, "m_okButton").Enabled);
            Ui.Find<Button>(d, "m_okButton").PerformClick();
          }))
            Assert.Equal(DialogResult.OK, dialog.ShowDialog());
          Assert.Equal(StandIn.MacA, dialog.SelectedDevice.Value.MACAddress.ToString());
        }

        using (var dialog = new DeviceSearchDialog())
        {
          using (var steps = new Ui.OnDialog<DeviceSearchDialog>(d =>
          {
            var list = Ui.Find<ListView>(d, "m_listView");
            // Here the test waits only until MacB is listed, not for the search to finish, so
            // double-clicking must work while the search is still running.
            Assert.True(Ui.WaitUntil(() => list.Items.Cast<ListViewItem>().Any(r => r.SubItems[1].Text == StandIn.MacB), 10), "found");
            list.Items.Cast<ListViewItem>().First(r => r.SubItems[1].Text == StandIn.MacB).Selected = true;
            // Control offers no PerformDoubleClick, so the protected OnDoubleClick is raised by
            // reflection.
            typeof(Control).GetMethod("OnDoubleClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(list, new object[] { EventArgs.Empty });
          }))
            Assert.Equal(DialogResult.OK, dialog.ShowDialog());
          Assert.Equal(StandIn.MacB, dialog.SelectedDevice.Value.MACAddress.ToString());
        }
      });
    }

    /// <summary>
    /// Invokes a protected On-method of Control by name, so events such as Leave and KeyPress can
    /// be raised without real input.
    /// </summary>
    private static void Raise(Control control, string method, EventArgs e)
    {
      typeof(Control).GetMethod(method, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(control, new object[] { e });
    }

    [Fact]
    public void IntegerUpDownStepsWithinItsRange()
    {
      Ui.Run(() =>
      {
        using (var form = new Form())
        {
          // Starting at 1 in 0..2: two up clicks give 2 and then stay at 2, with one change. Three
          // down clicks give 1, 0 and then stay at 0, with three changes, so a step clamped at a
          // bound raises no event.
          var upDown = new IntegerUpDown { Minimum = 0, Maximum = 2, Value = 1 };
          int changes = 0;
          upDown.ValueChanged += delegate { changes++; };
          form.Controls.Add(upDown);
          form.Show();
          var up = Ui.Find<Button>(upDown, "m_upButton");
          var down = Ui.Find<Button>(upDown, "m_downButton");
          up.PerformClick();
          up.PerformClick();
          Assert.Equal(2, upDown.Value);
          Assert.Equal(1, changes);
          for (int i = 0; i < 3; i++) down.PerformClick();
          Assert.Equal(0, upDown.Value);
          Assert.Equal(3, changes);
          // Setting an out-of-range value in code throws instead of clamping. Text typed by the
          // user is clamped instead.
          Assert.Throws<InvalidOperationException>(() => upDown.Value = 3);

          var text = upDown.Controls.OfType<TextBox>().Single();
          text.Text = "7";
          // Leaving the box with "7" clamps it to 2, rewrites the text and counts as the fourth
          // change.
          Raise(text, "OnLeave", EventArgs.Empty);
          Assert.Equal(2, upDown.Value);
          Assert.Equal("2", text.Text);
          Assert.Equal(4, changes);
          upDown.Maximum = 1;
          Assert.Equal("1", text.Text);
          // Lowering Maximum to 1 moved the value to 1, the fifth change. Raising Minimum to 2,
          // above that maximum, moves it to 2, the sixth change.
          upDown.Minimum = 2;
          Assert.Equal(2, upDown.Value);
          Assert.Equal("2", text.Text);
          Assert.Equal(6, changes);
          var backspace = new KeyPressEventArgs('\b');
          Raise(text, "OnKeyPress", backspace);
          // Backspace must pass through unhandled so the text box can still delete characters.
          Assert.False(backspace.Handled);
          form.Close();
        }
      });
    }

    [Fact]
    public void MACAddressEditorEditsItsValue()
    {
      Ui.Run(() =>
      {
        using (var form = new Form())
        {
          var editor = new MACAddressEditor { Width = 200 };
          int changes = 0;
          form.Controls.Add(editor);
          form.Show();
          editor.Value = MACAddress.Parse(StandIn.MacA);
          // The handler is attached after the initial Value is set, so only the edits below are
          // counted.
          editor.ValueChanged += delegate { changes++; };
          var boxes = editor.Controls.OfType<TextBox>().ToList();
          // Boxes are sorted by their Left position so the joined octets follow their order on
          // screen.
          Assert.Equal("00:40:9D:52:10:0A", string.Join(":", boxes.OrderBy(t => t.Left).Select(t => t.Text)));
          // At a width of 200, every box must be visible and inside the client area.
          Assert.True(boxes.All(t => t.Width > 0 && t.Right <= editor.ClientSize.Width), "boxes cut off at width " + editor.Width);
          var last = boxes.Single(t => (string)t.Tag == "5");
          Assert.Equal("0A", last.Text);
          // "G1" is not hex, so the last octet falls back to 00, and a later valid "7F" replaces
          // it.
          last.Text = "G1";
          Assert.Equal("00:40:9D:52:10:00", editor.Value.ToString());
          last.Text = "7F";
          Assert.Equal("00:40:9D:52:10:7F", editor.Value.ToString());
          Assert.True(changes > 0);
          form.Close();
        }
      });
    }
  }
}
