/*
 * Searches the network for devices through AddpClient and reports them through events, using one
 * background thread per registered vendor ID and Guid pair. Start launches the threads. Each
 * thread loops in passes: it waits while paused, forgets its devices after a reset, and collects
 * search results for a few seconds. It then walks its known devices, raising found,
 * network-changed, responded and lost events. Pause, Resume and Reset reach the threads only
 * through a shared flag and an interlocked counter. Stop cancels each thread's token and joins it
 * briefly. Vendors can be changed only while no threads exist.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using System.Net;
using System.Net.Sockets;

using LORRIRIA.HeatNetOnline;
using LORRIRIA.Digi.Addp;

namespace LORRIRIA.HeatNetOnline
{
  public sealed class DeviceWatcher
  {
    // Constants
    private const int SearchTimeoutSeconds = 5; // 5 seconds between each search
    /// <summary>
    /// With a 5-second search this is 30 seconds. A device silent for longer is pinged and dropped
    /// if the ping fails.
    /// </summary>
    private const int DeviceTimeoutSeconds = SearchTimeoutSeconds * 6; // 6 * seconds between each search

    // Vendor Information
    private class VendorInfo
    {
      private uint m_ID;
      private Guid m_guid;

      public VendorInfo(uint ID, Guid guid)
      {
        m_ID = ID;
        m_guid = guid;
      }

      public uint ID { get { return m_ID; } }
      public Guid Guid { get { return m_guid; } }

      /// <summary>
      /// Entries are equal only when both ID and Guid match. VendorList.Add relies on this through
      /// Contains to skip duplicate pairs, so each pair gets at most one search thread.
      /// </summary>
      public override bool Equals(object obj)
      {
        VendorInfo other = obj as VendorInfo;
        if (other == null) return false;
        if (other.m_ID != m_ID) return false;
        return other.m_guid.Equals(m_guid);
      }
    }

    private class VendorList : List<VendorInfo>
    {
      public VendorList() : base(10) { }

      public void Add(uint ID, Guid guid)
      {
        VendorInfo vendor = new VendorInfo(ID, guid);
        if (Contains(vendor) == false)
          Add(vendor);
      }
    }
    /// <summary>
    /// StartSearchThreads starts one thread per entry. The list is only changed while
    /// m_searchThreads is empty, because AddVendor and ClearVendors throw otherwise.
    /// </summary>
    private VendorList m_vendors = new VendorList();

    // Device Information
    private class DeviceInfo
    {
      public DeviceInfo(Device device)
      {
        Device = device;
        NoResponseCount = 0;
        LastResponseTime = DateTime.Now;
      }

      public Device Device { get; private set; }
      /// <summary>
      /// Set to 0 when the device answers a pass, and incremented for each pass it misses.
      /// </summary>
      public ushort NoResponseCount { get; set; }
      /// <summary>
      /// Refreshed whenever a search result with this MAC arrives. Its age is compared with
      /// DeviceTimeoutSeconds to decide when to ping.
      /// </summary>
      public DateTime LastResponseTime { get; set; }
    }

    // Search Information
    private class SearchThreadInfo
    {
      private Thread m_thread;
      private CancellationTokenSource m_cancelTokenSource;

      public SearchThreadInfo(Thread thread, CancellationTokenSource cancelTokenSource)
      {
        if (thread == null) throw new ArgumentNullException();
        if (cancelTokenSource == null) throw new ArgumentNullException();
        m_thread = thread;
        m_cancelTokenSource = cancelTokenSource;
      }

      public Thread Thread { get { return m_thread; } }
      public CancellationTokenSource CancelTokenSource { get { return m_cancelTokenSource; } }
    }
    /// <summary>
    /// Holds one entry per started thread. Its Count is how Start, Reset, Pause, Resume, AddVendor
    /// and ClearVendors tell whether the watcher is running.
    /// </summary>
    private List<SearchThreadInfo> m_searchThreads = new List<SearchThreadInfo>(10);
    private object m_searchLock = new object();
    /// <summary>
    /// Reset increments this counter. Each thread compares it with its own snapshot and clears its
    /// table when they differ, so one increment reaches every thread.
    /// </summary>
    private int m_resetCount = 0;
    /// <summary>
    /// One flag shared by all search threads. Stop does not clear it, so a watcher paused before
    /// Stop begins paused after the next Start.
    /// </summary>
    private ThreadSafeFlag m_pause = new ThreadSafeFlag(false);

    // Events
    public event DeviceEventHandler DeviceFound;
    public event DeviceEventHandler DeviceNetworkChanged;
    public event DeviceEventHandler DeviceLost;
    public event DeviceEventHandler DeviceResponded;

    public DeviceWatcher()
    {
    }

    public DeviceWatcher(uint vendorID, Guid vendorGuid)
    {
      m_vendors.Add(vendorID, vendorGuid);
    }

    ~DeviceWatcher()
    {
      // Cancels and briefly joins any threads still registered when the watcher is collected.
      StopSearchThreads();
    }

    #region HandleEvents
    /// <summary>
    /// The raisers run on the search thread. They swallow subscriber exceptions so that a failing
    /// handler does not cut short the rest of a pass.
    /// </summary>
    private void OnDeviceNetworkChanged(Device device)
    {
      try
      {
        if (DeviceNetworkChanged != null)
          DeviceNetworkChanged(this, new DeviceEventArgs(device));
      }
      catch { }
    }

    private void OnDeviceFound(Device device)
    {
      try
      {
        if (DeviceFound != null)
          DeviceFound(this, new DeviceEventArgs(device));
      }
      catch { }
    }

    private void OnDeviceLost(Device device)
    {
      try
      {
        if (DeviceLost != null)
          DeviceLost(this, new DeviceEventArgs(device));
      }
      catch { }
    }

    private void OnDeviceResponded(Device device)
    {
      try
      {
        if (DeviceResponded != null)
          DeviceResponded(this, new DeviceEventArgs(device));
      }
      catch { }
    }
    #endregion

    #region Internal
    /// <summary>
    /// All device state here is local to this thread, so deviceList and macAddresses need no
    /// locking. The loop ends only on cancellation or thread abort; any other exception just starts
    /// a new pass.
    /// </summary>
    private void SearchThread(uint vendorID, Guid vendorGuid, CancellationToken token)
    {
      AddpClient addpClient = new AddpClient();
      AutoResetEvent onSearchAvailable = new AutoResetEvent(false);
      HashSet<MACAddress> macAddresses = new HashSet<MACAddress>();
      Dictionary<MACAddress, DeviceInfo> deviceList = new Dictionary<MACAddress, DeviceInfo>();
      StopWatchTimer searchTimer = new StopWatchTimer();
      searchTimer.Start();
      // This snapshot lets the thread detect later Reset calls.
      int resetCount = Volatile.Read(ref m_resetCount);

      // The client stays open for the thread's whole life and is closed after the loop.
      addpClient.Open(vendorID, vendorGuid);

      bool abort = false;
      while (abort == false)
      {
        try
        {
          // While paused, the loop holds here without searching, so neither found nor lost events
          // fire; a cancellation still ends the thread.
          while (m_pause.Value == true)
          {
            token.ThrowIfCancellationRequested();
            Thread.Sleep(250);
          }

          // A reset forgets every known device, so the next pass reports each responding one as
          // found again. Each vendor's thread notices the reset on its own.
          if (resetCount != Volatile.Read(ref m_resetCount))
          {
            deviceList.Clear();
            resetCount = Volatile.Read(ref m_resetCount);
          }

          // Holds only the MAC addresses heard during the current pass.
          macAddresses.Clear();

          // Start a search.
          addpClient.StartAsyncSearch(onSearchAvailable.SafeWaitHandle.DangerousGetHandle());

          // Restarts the window in which results for this pass are collected.
          searchTimer.Reset();
          do
          {
            token.ThrowIfCancellationRequested();

            // Each wait lasts at most 0.1 s, so cancellation and pause are checked about ten times
            // a second even when no device answers.
            if (onSearchAvailable.WaitOne(TimeSpan.FromSeconds(0.1)))
            {
              // Each signal yields one result, turned into a Device for this thread's vendor.
              Device device = new Device(vendorID, vendorGuid, addpClient.GetSearchResult());

              MACAddress mac = device.MACAddress;
              if (macAddresses.Contains(mac) == false)
                macAddresses.Add(mac);

              if (deviceList.ContainsKey(mac))
              {
                DeviceInfo info = deviceList[mac];
                info.LastResponseTime = DateTime.Now;
                // The MAC is known but its network settings differ. The entry is replaced and
                // DeviceNetworkChanged is raised, and the new entry's LastResponseTime starts at
                // now.
                if (info.Device.NetworkEquals(device) == false)
                {
                  deviceList.Remove(device.MACAddress);
                  deviceList.Add(device.MACAddress, new DeviceInfo(device));
                  OnDeviceNetworkChanged(device);
                }
              }
              else
              {
                deviceList.Add(mac, new DeviceInfo(device));
                OnDeviceFound(device);
              }
            }
          } while (m_pause.Value == false && searchTimer.Seconds <= SearchTimeoutSeconds);

          // Results that arrive after this point are not part of the pass.
          addpClient.StopSearch();

          // A copy of the values is enumerated because lost devices are removed from deviceList
          // inside the loop, and changing a dictionary while enumerating it throws.
          foreach (DeviceInfo info in new List<DeviceInfo>(deviceList.Values))
          {
            // Devices not reached before a pause keep their counters unchanged until a later pass.
            if (m_pause.Value) break;

            // Raised for every known device on each completed walk, including ones that did not
            // answer this pass.
            OnDeviceResponded(info.Device);

            if (macAddresses.Contains(info.Device.MACAddress))
            {
              info.NoResponseCount = 0;
            }
            else
            {
              info.NoResponseCount++;
              TimeSpan ts = DateTime.Now - info.LastResponseTime;
              // Example: a device last heard 35 s ago exceeds 30 and is pinged. If the ping
              // succeeds it stays listed and is pinged again on each pass until it answers a
              // search.
              if (ts.TotalSeconds > DeviceTimeoutSeconds)
              {
                if (NetworkHelper.Ping(info.Device.IPAddress, 500, 4, 3) == false)
                {
                  deviceList.Remove(info.Device.MACAddress);
                  OnDeviceLost(info.Device);
                }
              }
            }
          }

          // A short gap between passes.
          Thread.Sleep(100);
        }
        catch (OperationCanceledException)
        {
          // Leaving the loop lets the cleanup below stop the search and close the client.
          abort = true;
        }
        catch (ThreadAbortException)
        {
          // Without ResetAbort the abort would be rethrown at the end of this catch and skip the
          // cleanup after the loop.
          Thread.ResetAbort();
          abort = true;
        }
        catch (Exception)
        {
          // The failed pass's search is stopped and the next pass waits, so a lasting fault does
          // not spin the loop.
          addpClient.StopSearch();
          Thread.Sleep(100);
          abort = false;
        }
      }

      // Runs once the loop ends, releasing the client and the wait handle.
      addpClient.StopSearch();
      addpClient.Close();
      onSearchAvailable.Dispose();
    }

    private void StartSearchThreads()
    {
      // Stopping first means a second Start replaces the threads instead of adding a duplicate
      // set.
      StopSearchThreads();

      foreach (VendorInfo vendor in m_vendors)
      {
        // The lambda captures these locals, one pair per loop iteration, so each thread searches
        // for its own vendor.
        uint ID = vendor.ID;
        Guid guid = vendor.Guid;
        CancellationTokenSource cancelTokenSource = new CancellationTokenSource();
        Thread thread = new Thread(() => SearchThread(ID, guid, cancelTokenSource.Token));
        thread.Name = vendor.Guid.ToString();
        // A background thread does not keep the process alive on exit.
        thread.IsBackground = true;
        thread.Priority = ThreadPriority.BelowNormal;
        thread.Start();
        m_searchThreads.Add(new SearchThreadInfo(thread, cancelTokenSource));
      }
    }

    private void StopSearchThreads()
    {
      if (m_searchThreads.Count == 0) return;

      // All tokens are cancelled before any join, so the threads wind down in parallel.
      foreach (SearchThreadInfo info in m_searchThreads)
        if (info.Thread.IsAlive == true)
          info.CancelTokenSource.Cancel();

      foreach (SearchThreadInfo info in m_searchThreads)
        if (info.Thread.IsAlive == true)
          info.Thread.Join(500);

      m_searchThreads.Clear();
    }
    #endregion

    /// <summary>
    /// Start searching for devices
    /// </summary>
    /// <returns>True if started search threads, false otherwise</returns>
    public bool Start()
    {
      StartSearchThreads();
      // Returns false when no vendors are registered, because no threads are then started.
      return (m_searchThreads.Count > 0);
    }

    /// <summary>
    /// Stop searching for devices
    /// </summary>
    public void Stop()
    {
      StopSearchThreads();
    }

    /// <summary>
    /// Reset search on the next pass
    /// </summary>
    public void Reset()
    {
      // Does nothing unless threads exist; the threads pick up the change on their next pass.
      if (m_searchThreads.Count() == 0) return;
      Interlocked.Increment(ref m_resetCount);
    }

    /// <summary>
    /// Pause searching on the next pass
    /// </summary>
    public void Pause()
    {
      // Does nothing unless threads exist. Threads stop at the next check of the flag, within a
      // search window or while walking devices.
      if (m_searchThreads.Count() == 0) return;
      m_pause.Set();
    }

    /// <summary>
    /// Resume the search
    /// </summary>
    public void Resume()
    {
      // Does nothing unless threads exist. Paused threads notice within about 250 ms.
      if (m_searchThreads.Count() == 0) return;
      m_pause.Clear();
    }

    /// <summary>
    /// Get if the search is paused
    /// </summary>
    public bool Paused { get { return m_pause.Value; } }

    /// <summary>
    /// Adds a new Vendor ID and Guid to the list
    /// </summary>
    /// <param name="ID">The vendor ID</param>
    /// <param name="guid">The vendor Guid</param>
    public void AddVendor(uint ID, Guid guid)
    {
      // Note - This operation cannot be called while the watcher is running!
      if (m_searchThreads.Count != 0) throw new InvalidOperationException();
      // A pair that is already registered is ignored.
      m_vendors.Add(ID, guid);
    }

    /// <summary>
    /// Clears the Vendor ID and Guid list
    /// </summary>
    public void ClearVendors()
    {
      // Throws while threads exist, like AddVendor.
      if (m_searchThreads.Count != 0) throw new InvalidOperationException();
      m_vendors.Clear();
    }
  }
}
