/*
 * Runs the reboot and wait on a background thread while the form shows status and progress. Shown
 * starts the thread and a timer; the thread reports through ControlHelper.TryInvoke and sets
 * thread-safe flags, and the timer, once the thread has ended, closes with OK if the wait ran to
 * its end, answered or not, or else shows the control box.
 */
using System;
using System.Threading;
using System.Windows.Forms;

using DevExpress.XtraEditors;

using LORRIRIA.Digi.Addp;

namespace LORRIRIA.HeatNetOnline.Browser
{
  /// <summary>
  /// Reboots a device through ADDP and waits until it answers again.
  /// </summary>
  public class ResetDialog : XtraForm
  {
    /// <summary>
    /// Upper bound of the wait after reboot; progress is the elapsed share of it, so 15 s gives 50.
    /// </summary>
    private const Int32 RebootTimeoutSeconds = 30;

    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.Timer m_updateTimer;
    private LabelControl m_statusLabel;
    private ProgressBar m_progressBar;

    private Device m_device;
    private Thread m_updateThread;
    private CancellationTokenSource m_updateThreadCancel = new CancellationTokenSource();
    /// <summary>
    /// The worker sets these: m_updating while it runs, m_updated at the end of the wait,
    /// m_deviceModified once the reboot command returned; the UI thread reads them.
    /// </summary>
    private ThreadSafeFlag m_updating = new ThreadSafeFlag(false);
    private ThreadSafeFlag m_updated = new ThreadSafeFlag(false);
    private ThreadSafeFlag m_deviceModified = new ThreadSafeFlag(false);

    public ResetDialog(Device device)
    {
      if (device == null)
      {
        throw new ArgumentNullException();
      }

      InitializeComponent();
      m_device = device;
      Text = String.Format(Text, m_device.MACAddress);
    }

    #region Private Methods

    private void SetError(String error)
    {
      m_statusLabel.Appearance.Image = Properties.Resources.error;
      m_statusLabel.Text = error;
    }

    /// <summary>
    /// Values are clamped to 0..100; 0 hides the bar, and 100, which the worker reaches by passing
    /// 110, switches to marquee while the reboot command runs.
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

    private void UpdateThread(Device device, CancellationToken token)
    {
      var setStatus = new Action<String>(SetStatus);
      var setError = new Action<String>(SetError);
      var setProgress = new Action<Int32>(SetProgress);
      var mac = new AddpMACAddress(device.MACAddress.GetAddressBytes());
      AddpClient addp = null;

      try
      {
        m_updating.Set();

        addp = new AddpClient();
        addp.Open(device.VendorID, device.VendorGuid);
        token.ThrowIfCancellationRequested();

        DateTime startTime = DateTime.Now;
        ControlHelper.TryInvoke(this, setStatus, "Rebooting...");
        ControlHelper.TryInvoke(this, setProgress, 110);
        addp.RebootDevice(mac, Device.Password);
        m_deviceModified.Set();

        // The rebooting message stays up at least two seconds; if the command returns after 0.5 s
        // the thread sleeps 1500 ms before the wait message.
        TimeSpan diff = DateTime.Now - startTime;
        if (diff.TotalSeconds < 2.0)
        {
          Thread.Sleep((Int32)(1000 * (2.0 - diff.TotalSeconds)));
        }

        ControlHelper.TryInvoke(this, setStatus, "Waiting for device to reboot...");
        ControlHelper.TryInvoke(this, setProgress, 1);

        var info = new AddpDeviceInfo();
        Boolean answered = false;
        startTime = DateTime.Now;

        // Polls GetDeviceInfo until the device answers or the 30 s bound passes, checking for
        // cancel on each pass; after 12 s the bar reads 40.
        do
        {
          token.ThrowIfCancellationRequested();
          answered = addp.GetDeviceInfo(mac, ref info);
          diff = DateTime.Now - startTime;
          ControlHelper.TryInvoke(this, setProgress, (Int32)(diff.TotalSeconds / RebootTimeoutSeconds * 100.0));
        }
        while (!answered && diff.TotalSeconds <= RebootTimeoutSeconds);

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
        // ResetAbort keeps the abort from rethrowing at the end of this catch, so the ADDP cleanup
        // below still runs.
        Thread.ResetAbort();
        ControlHelper.TryInvoke(this, setStatus, "Cancelled");
        ControlHelper.TryInvoke(this, setProgress, 0);
      }
      catch (Exception ex)
      {
        ControlHelper.TryInvoke(this, setError, ex.Message);
        ControlHelper.TryInvoke(this, setProgress, 0);
      }

      if (addp != null && addp.IsOpen)
      {
        addp.Close();
      }

      m_updating.Clear();
    }

    private void StartUpdateThread()
    {
      // One worker per dialog; a second call leaves the running one alone.
      if (m_updateThread != null)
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

    private void StopUpdateThread()
    {
      if (m_updateThread == null)
      {
        return;
      }

      if (m_updateThread.IsAlive)
      {
        m_updateThreadCancel.Cancel();
        // Waits at most one second for the worker to see the cancel; the reference is dropped
        // either way.
        m_updateThread.Join(1000);
      }

      m_updateThread = null;
    }

    #endregion
    #region Event Handlers

    private void OnForm_FormClosing(Object sender, FormClosingEventArgs e)
    {
      // While the worker runs the form refuses to close, so the reboot and wait are not cut off
      // midway.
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

    /// <summary>
    /// A failed run leaves its error showing; the dialog then closes on a click.
    /// </summary>
    private void OnUpdateTimer_Tick(Object sender, EventArgs e)
    {
      if (m_updateThread == null || m_updateThread.IsAlive)
      {
        return;
      }

      m_updateTimer.Stop();

      if (m_updated)
      {
        DialogResult = DialogResult.OK;
        Close();
      }
      else
      {
        // The control box is off in the designer, so this is the first way the user can close the
        // dialog.
        ControlBox = true;
      }
    }

    #endregion
    #region Public Interface

    public Boolean DeviceModified
    {
      get
      {
        // ThreadSafeFlag converts to Boolean here; this is true once the reboot command was sent,
        // even if the wait then failed.
        return m_deviceModified;
      }
    }

    #endregion
    #region Windows Form Designer generated code

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.m_updateTimer = new System.Windows.Forms.Timer(this.components);
      this.m_statusLabel = new DevExpress.XtraEditors.LabelControl();
      this.m_progressBar = new System.Windows.Forms.ProgressBar();
      this.SuspendLayout();
      //
      // m_updateTimer
      //
      this.m_updateTimer.Tick += new System.EventHandler(this.OnUpdateTimer_Tick);
      //
      // m_statusLabel
      //
      this.m_statusLabel.Appearance.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.m_statusLabel.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
      this.m_statusLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
      this.m_statusLabel.Dock = System.Windows.Forms.DockStyle.Top;
      this.m_statusLabel.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.LeftCenter;
      this.m_statusLabel.Location = new System.Drawing.Point(10, 10);
      this.m_statusLabel.Name = "m_statusLabel";
      this.m_statusLabel.Size = new System.Drawing.Size(324, 19);
      this.m_statusLabel.TabIndex = 0;
      //
      // m_progressBar
      //
      this.m_progressBar.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.m_progressBar.Location = new System.Drawing.Point(10, 40);
      this.m_progressBar.Name = "m_progressBar";
      this.m_progressBar.Size = new System.Drawing.Size(324, 17);
      this.m_progressBar.TabIndex = 1;
      //
      // ResetDialog
      //
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(344, 67);
      this.ControlBox = false;
      this.Controls.Add(this.m_progressBar);
      this.Controls.Add(this.m_statusLabel);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "ResetDialog";
      this.Padding = new System.Windows.Forms.Padding(10);
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Resetting Device ({0})";
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnForm_FormClosing);
      this.Shown += new System.EventHandler(this.OnForm_Shown);
      this.ResumeLayout(false);
    }

    #endregion
  }
}
