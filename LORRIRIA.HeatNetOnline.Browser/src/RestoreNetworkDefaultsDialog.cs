/*
 * Restores a device's default network setup over ADDP and FTP on a background thread, then closes
 * with the outcome. Showing the form starts the worker and a polling timer. The worker disables
 * DHCP, sets the default IP, mask and gateway, reboots, deletes network_settings.dat over FTP and
 * reboots again, posting status and progress through ControlHelper.TryInvoke. Flags shared between
 * the threads block closing during work and let the timer choose OK or Abort when the thread ends.
 */
using System;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms;

using DevExpress.XtraEditors;

using LORRIRIA.Digi.Addp;

namespace LORRIRIA.HeatNetOnline.Browser
{
  public partial class RestoreNetworkDefaultsDialog : XtraForm
  {
    /// <summary>
    /// This is the longest wait, in seconds, for a rebooted device to answer pings; the reboot
    /// progress bar also maps this span to 0–100.
    /// </summary>
    private const Int32 RebootTimeoutSeconds = 30;

    private Device                m_device;
    private Thread                m_updateThread;
    private CancellationTokenSource m_updateThreadCancel = new CancellationTokenSource();
    private ThreadSafeFlag            m_updating = new ThreadSafeFlag(false);
    private ThreadSafeFlag            m_updated = new ThreadSafeFlag(false);
    private ThreadSafeFlag            m_deviceModified = new ThreadSafeFlag(false);

    public RestoreNetworkDefaultsDialog()
    {
      InitializeComponent();
    }

    public RestoreNetworkDefaultsDialog(Device device) : this()
    {
      if (device == null)
      {
        throw new ArgumentNullException();
      }

      m_device = device;
      // The designer title contains a {0} placeholder, which is filled with the device's MAC
      // address.
      Text = String.Format(Text, m_device.MACAddress);
      UpdateInterface();
    }

    #region Private Methods

    private void SetError(String error)
    {
      m_statusLabel.Appearance.Image = Properties.Resources.error;
      m_statusLabel.Text = error;
    }

    /// <summary>
    /// Values are clamped to 0–100. At 0 the bar is hidden, 1–99 show block progress, and 100
    /// switches to marquee. The worker passes 110 to get an indeterminate bar, which clamps to 100.
    /// </summary>
    private void SetProgress(Int32 progress)
    {
      if (progress < 0)
      {
        progress = 0;
      }

      if (progress > 100)
      {
        progress = 100;
      }

      m_progressBar.Value = progress;
      m_progressBar.Visible = progress > 0;
      m_progressBar.Style = progress < 100 ? ProgressBarStyle.Blocks : ProgressBarStyle.Marquee;
    }

    private void SetStatus(String text)
    {
      m_statusLabel.Appearance.Image = null;
      m_statusLabel.Text = text;
    }

    private void UpdateInterface()
    {
    }

    /// <summary>
    /// Deletes the named file (directory part dropped) from the device's FTP server as root, with
    /// up to three attempts. Only a FileActionOK status counts as success; any exception counts as
    /// a failed attempt. After a failure it waits three seconds while checking for cancellation,
    /// then sleeps three more seconds without checking.
    /// </summary>
    private Boolean UpdateThread_DeleteFile(String filePath, IPAddress ipAddress, CancellationToken token)
    {
      Boolean success = false;
      String fileName = Path.GetFileName(filePath);
      String url = String.Format("ftp://{0}/{1}", ipAddress, fileName);

      for (Int32 retry = 0; !success && retry < 3; retry++)
      {
        token.ThrowIfCancellationRequested();

        var request = (FtpWebRequest)WebRequest.Create(url);
        request.Timeout = 5000;
        request.KeepAlive = true;
        request.Method = "DELE";
        request.Credentials = new NetworkCredential("root", Device.Password);

        try
        {
          var response = (FtpWebResponse)request.GetResponse();
          success = response.StatusCode == FtpStatusCode.FileActionOK;
          response.Close();
        }
        catch
        {
        }

        if (!success)
        {
          DateTime start = DateTime.Now;
          TimeSpan diff;

          do
          {
            token.ThrowIfCancellationRequested();

            diff = DateTime.Now - start;
          }
          while (diff.TotalSeconds < 3);

          Thread.Sleep(3 * 1000);
        }
      }

      return success;
    }

    /// <summary>
    /// Returns whether the device answered a ping at the default IP within RebootTimeoutSeconds of
    /// the reboot; cancellation is checked before each ping.
    /// </summary>
    private Boolean UpdateThread_Reboot(AddpClient addp, AddpMACAddress mac, AddpIPAddress ip, CancellationToken token)
    {
      var setStatus = new Action<String>(SetStatus);
      var setProgress = new Action<Int32>(SetProgress);
      DateTime startTime = DateTime.Now;

      ControlHelper.TryInvoke(this, setStatus, "Rebooting...");
      ControlHelper.TryInvoke(this, setProgress, 75);
      addp.RebootDevice(mac, Device.Password);

      TimeSpan diff = DateTime.Now - startTime;
      
      // Polling starts no sooner than two seconds after the reboot request began. For example, a
      // RebootDevice call that took 0.5 s is followed by a 1500 ms sleep.
      if (diff.TotalSeconds < 2.0)
      {
        Thread.Sleep((Int32)(1000 * (2.0 - diff.TotalSeconds)));
      }

      ControlHelper.TryInvoke(this, setStatus, "Waiting for device to reboot...");
      ControlHelper.TryInvoke(this, setProgress, 1);

      Boolean         success = false;
      Boolean         timedOut = false;

      startTime = DateTime.Now;

      do
      {
        token.ThrowIfCancellationRequested();

        success = NetworkHelper.Ping((IPAddress)ip, 250, 2, 3);
        diff = DateTime.Now - startTime;

        if (diff.TotalSeconds > RebootTimeoutSeconds)
        {
          timedOut = true;
        }

        // This is elapsed time as a percentage of the timeout: 15 s gives 50. Past 30 s it exceeds
        // 100, so SetProgress clamps it and shows a marquee.
        Int32 progress = (Int32)(diff.TotalSeconds / RebootTimeoutSeconds * 100.0);
        ControlHelper.TryInvoke(this, setProgress, progress);
      }
      while (!success && !timedOut);

      return success;
    }

    /// <summary>
    /// Runs on the background thread and reaches controls only through ControlHelper.TryInvoke.
    /// Cancellation, thread abort and other exceptions are caught, so the cleanup after the try
    /// still closes the client and clears m_updating.
    /// </summary>
    private void UpdateThread(Device device, CancellationToken token)
    {
      var updateInterface = new Action(UpdateInterface);
      var setStatus = new Action<String>(SetStatus);
      var setError = new Action<String>(SetError);
      var setProgress = new Action<Int32>(SetProgress);
      AddpClient addp = null;
      AddpMACAddress mac;

      // The MAC comes from the copied device that is passed in, while VendorID and VendorGuid
      // below are read from m_device.
      mac = new AddpMACAddress(device.MACAddress.GetAddressBytes());

      try
      {
        m_updating.Set();

        ControlHelper.TryInvoke(this, updateInterface);

        addp  = new AddpClient();
        addp.Open(m_device.VendorID, m_device.VendorGuid);
        token.ThrowIfCancellationRequested();

        ControlHelper.TryInvoke(this, setProgress, 110);
        ControlHelper.TryInvoke(this, setStatus, "Disabling DHCP...");
        token.ThrowIfCancellationRequested();
        m_deviceModified.Set();
        addp.SetDHCP(mac, AddpDHCPMode.Disabled, Device.Password);

        AddpIPAddress ip;
        AddpIPAddress subnetMask;
        AddpIPAddress gateway;

        // Later reboot polling and the FTP delete target this default address, not the device's
        // old one.
        ip = new AddpIPAddress(DeviceWebServer.DefaultIPAddress);
        subnetMask = new AddpIPAddress(DeviceWebServer.DefaultSubnetMask);
        gateway = new AddpIPAddress(DeviceWebServer.DefaultGatewayAddress);

        ControlHelper.TryInvoke(this, setStatus, "Setting Default IP Addresses...");
        addp.SetNetwork(mac, ip, subnetMask, gateway, Device.Password);
        token.ThrowIfCancellationRequested();

        // Each step runs only if the one before it succeeded; a reboot that times out or a delete
        // that fails ends the update with an error. The result of the second reboot is ignored.
        if (UpdateThread_Reboot(addp, mac, ip, token))
        {
          ControlHelper.TryInvoke(this, setStatus, "Deleting Network Settings...");
          if (UpdateThread_DeleteFile("network_settings.dat", (IPAddress)ip, token))
          {
            UpdateThread_Reboot(addp, mac, ip, token);
          }
          else
          {
            throw new IOException("Unable to delete the network settings.");
          }
        }
        else
        {
          throw new TimeoutException("The device did not answer after rebooting.");
        }

        ControlHelper.TryInvoke(this, setStatus, String.Empty);
        ControlHelper.TryInvoke(this, setProgress, 0);
        m_updated.Set();
      }
      catch (OperationCanceledException)
      {
        ControlHelper.TryInvoke(this, setStatus, "Cancelled");
        ControlHelper.TryInvoke(this, setProgress, 0);
      }
      catch (ThreadAbortException)
      {
        // ResetAbort lets the thread continue past the catch, so the cleanup below still runs.
        Thread.ResetAbort();
        ControlHelper.TryInvoke(this, setStatus, "Cancelled");
        ControlHelper.TryInvoke(this, setProgress, 0);
      }
      catch (Exception ex)
      {
        // Timeouts, failed deletes and ADDP errors end up here. The message is shown next to the
        // error image, and m_updated stays false.
        ControlHelper.TryInvoke(this, setError, ex.Message);
      }

      if (addp != null && addp.IsOpen)
      {
        addp.Close();
      }

      m_updating.Clear();

      // Only failed or cancelled runs refresh the interface; after a successful run the timer
      // closes the dialog.
      if (!m_updated)
      {
        ControlHelper.TryInvoke(this, updateInterface);
      }
    }

    /// <summary>
    /// Does nothing if a worker already exists or there is no device. The device is copied inside
    /// the thread lambda. The timer is started so it can notice when the worker ends.
    /// </summary>
    private void StartUpdateThread()
    {
      if (m_updateThread != null)
      {
        return;
      }

      if (m_device == null)
      {
        return;
      }

      m_updateThreadCancel = new CancellationTokenSource();
      m_updateThread = new Thread(() => UpdateThread(m_device.Copy(), m_updateThreadCancel.Token));
      m_updateThread.Priority = ThreadPriority.AboveNormal;
      m_updateThread.IsBackground = true;
      m_updateThread.Start();

      m_updateTimer.Start();
    }

    /// <summary>
    /// For a worker that is still running, this requests cancellation and waits up to one second,
    /// then drops the reference whether the worker finished or not.
    /// </summary>
    private void StopUpdateThread()
    {
      if (m_updateThread == null)
      {
        return;
      }

      if (m_updateThread.IsAlive)
      {
        m_updateThreadCancel.Cancel();
        m_updateThread.Join(1000);
      }

      m_updateThread = null;
    }

    #endregion
    #region Event Handlers

    private void OnCancelButton_Click(Object sender, EventArgs e)
    {
      DialogResult = DialogResult.Cancel;
      Close();
    }

    private void OnDhcpEnabledCheckBox_CheckedChanged(Object sender, EventArgs e)
    {
      UpdateInterface();
    }

    private void OnForm_FormClosing(Object sender, FormClosingEventArgs e)
    {
      // m_updating is set for the whole worker run, so the form cannot close mid-update; the timer
      // closes it once the thread ends.
      if (m_updating)
      {
        e.Cancel = true;
        return;
      }

      StopUpdateThread();
    }

    private void OnForm_Shown(Object sender, EventArgs e)
    {
      StartUpdateThread();
    }

    private void OnUpdateTimer_Tick(Object sender, EventArgs e)
    {
      if (m_updateThread == null)
      {
        return;
      }

      if (m_updateThread.IsAlive)
      {
        return;
      }

      // Closes with OK only if the success path set m_updated; cancellation and errors give Abort.
      // The close goes through because m_updating has already been cleared.
      DialogResult = m_updated ? DialogResult.OK : DialogResult.Abort;
      Close();
    }

    #endregion
    #region Public Interface

    /// <summary>
    /// This becomes true just before the DHCP command is sent, and stays true even if a later step
    /// fails or is cancelled.
    /// </summary>
    public Boolean DeviceModified
    {
      get
      {
        return m_deviceModified;
      }
    }

    #endregion
  }
}
