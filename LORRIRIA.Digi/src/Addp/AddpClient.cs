namespace LORRIRIA.Digi.Addp
{
	using System;
	using System.Diagnostics.CodeAnalysis;
	using System.Runtime.InteropServices;
	using System.Text;
	using LORRIRIA.Digi;

	/// <summary>
	/// This class encapsulates the Advanced Device Discovery Protocol (ADDP) client and provides
	/// wrapper methods around the ADDP client API.
	/// </summary>
	/// <remarks>
	/// <para>
	/// ADDP significantly simplifies device discovery. Because ADDP uses Ethernet directly at the
	/// Media Access Control (MAC) layer (layer 2 of the Open Systems Interconnection (OSI) model),
	/// ADDP-enabled devices can be located regardless of their current Internet Protocol (IP) network
	/// configuration. No need to guess or auto-negotiate a suitable IP addressing scheme to find devices
	/// on a local network. 
	/// </para>
	/// <para>
	/// ADDP is a broadcast-based discovery protocol. It uses User Datagram Protocol (UDP) port 30718 to
	/// broadcast discovery messages to find devices. Devices on the same subnet as the sender receive the
	/// broadcasts and respond with unicast ADDP messages.
	/// </para>
	/// <para>
	/// Client software must be aware of broadcast storms. ADDP can help reduce the risk of broadcast storms;
	/// devices must use challenge/response authentication before acting upon messages that can change
	/// their configuration making it impossible to launch an automated attack that changes the configuration
	/// of devices on a network.
	/// </para>
	/// <para>
	/// If you use the DeviceInfo structures returned from ADDP calls to set network configuration parameters,
	/// you do not need to handle any of the ADDP challenge response mechanisms yourself. This class will
	/// transparently handle the protocol behind the scenes.
	/// </para>
	/// </remarks>
	public sealed class AddpClient : IDisposable
	{

		#region Constants -----------------------------------------------------

		/// <summary>
		/// A constant that specifies the size of an ADDP challenge, in bytes.
		/// </summary>
		internal const int ChallengeLength = 14;

		/// <summary>
		/// A constant that specifies the size of arbitrary ADDP vendor data, in bytes.
		/// </summary>
		internal const int VendorDataLength = 255;

		/// <summary>
		/// A constant that specifies the size of an ADDP MAC address, in bytes.
		/// </summary>
		internal const int MACAddressLength = 6;

		/// <summary>
		/// A constant that specifies the maximum length of an ADDP device name.
		/// </summary>
		/// <remarks>
		/// Although this value is specified by the official ADDP library document,
		/// it is incorrect. Some ADDP implementations return facility names that
		/// are greater than this value.
		/// </remarks>
		internal const int MaxStringLength = 255;

		/// <summary>
		/// A constant that specifies the maximum length of a buffer that contains
		/// an ADDP device name.
		/// </summary>
		/// <remarks>
		/// Although this value is specified by the official ADDP library document,
		/// it is incorrect. Some ADDP implementations return facility names that
		/// are greater than this value.
		/// </remarks>
		internal const int MaxStringBufferLength = MaxStringLength + 1;

		/// <summary>
		/// The GUID of the always-true vendor.
		/// </summary>
		/// <remarks>
		/// <para>
		/// The ADDP library specifies 0 for this value, but Digi uses 0x44564B54 for the value of
		/// the VendorID field.
		/// </para>
		/// <para>
		/// Specifying 0 for the <see cref="AddpClient.VendorID"/> property indicates an interest in
		/// device info messages from any vendor. Specifying any value in the range 1 - 0xffffffff
		/// indicates interest in only device info messages from all vendors and those specifying the
		/// particular vendor ID value. Therefore, this value allows you to search for all ADDP 
		/// devices regardless of their reported vendor.
		/// </para>
		/// </remarks>
		public const uint DefaultVendorID = 0x44564B54;

		/// <summary>
		/// A constant that specifies the current major version of the ADDP communications protocol.
		/// </summary>
		public const ushort CurrentMajorVersion = 2;

		/// <summary>
		/// A constant that specifies the current minor version of the ADDP communications protocol.
		/// </summary>
		public const ushort CurrentMinorVersion = 0;

		/// <summary>
		/// A constant that specifies the current version of the ADDP communications protocol.
		/// </summary>
		public const ushort CurrentVersion = (CurrentMajorVersion << 8) | CurrentMinorVersion;

		/// <summary>
		/// The default value for interpacket timeouts.
		/// </summary>
		/// <remarks>
		/// An interpacket timeout is used if there is more than one packet returned as a response.
		/// This refers to the time between the first packet and the second (and third, etc), and so on.
		/// This has nothing to do with the time between sync search calls.
		/// </remarks>
		public const uint DefaultInterpacketTimeout = 5000;

		/// <summary>
		/// The default value for total packet timeouts.
		/// </summary>
		/// <remarks>
		/// Value is set for 60 seconds.
		/// </remarks>
		public const uint DefaultTotalTimeout = 60000;

		/// <summary>
		/// A special timeout value that indicates wait time is to be infinited.
		/// </summary>
		public const uint InfiniteTimeout = 0xffffffff;

		#endregion

		#region Static members ------------------------------------------------

		/// <summary>
		/// The value of the always-true vendor GUID.
		/// </summary>
		/// <remarks>
		/// This vendor GUID matches all ADDP devices.
		/// </remarks>
		public static readonly Guid DefaultVendorGuid =
			new Guid(0xBF6DB409, 0xC83D, 0x44A3, 0xA3, 0x6D, 0x21, 0x79, 0x7D, 0x2F, 0x73, 0xF9);

		#endregion

		#region Instance members ----------------------------------------------

		/// <summary>
		/// Indicates whether or not the underlying resources have already been disposed.
		/// </summary>
		bool m_disposed = false;

		/// <summary>
		/// Synchronization object to guarantee thread safety.
		/// </summary>
		object m_lock = new object();

		/// <summary>
		/// The unmanaged ADDP library handle - allocated when application calls <see cref="Open"/> and
		/// destroyed when application calls <see cref="Close"/>.
		/// </summary>
		IntPtr m_handle = IntPtr.Zero;

		/// <summary>
		/// The vendor ID of the client that was specified when the client was opened.
		/// </summary>
		uint m_vendorID = 0;

		/// <summary>
		/// The vendor GUID of the client that was specified when the client was opened.
		/// </summary>
		Guid m_vendorGuid = Guid.Empty;

		/// <summary>
		/// Indicates if an async or bounded search is in progress.
		/// </summary>
		bool m_searching = false;

		/// <summary>
		/// Throws an exception that represents the last ADDP error.
		/// </summary>
		/// <exception cref="AddpException">
		/// Always thrown, carrying the last error code and message.
		/// </exception>
		private void ThrowADDPError()
		{
			// Reads the code and message while the handle is still open; both getters call
			// CheckOpen, so calling this after Close throws a plain Exception instead of an
			// AddpException.
			AddpError error = this.GetLastError();
			string message = this.GetLastErrorMessage();
			throw new AddpException(error, message);
		}
		
		#endregion

		#region DLL types -----------------------------------------------------

		/// <summary>
		/// Specifies the possible values for the result of an ADDP method.
		/// </summary>
		private enum AddpResult : short
		{
			/// <summary>
			/// Indicates that the method completed successfully.
			/// </summary>
			Success = 0,

			/// <summary>
			/// Indicates that the method failed.
			/// </summary>
			Fail = -1,

			/// <summary>
			/// Indicates that the method timed out.
			/// </summary>
			Timeout = -2

		} // End enum AddpResult

		#endregion

		#region DLL stuff -----------------------------------------------------

		/// <summary>
		/// Encapsulates the raw calls to the ADDP DLL.
		/// </summary>
		private static class DLL
		{
			/// <summary>
			/// All entry points are StdCall with ExactSpelling, so the export names must match
			/// exactly and no A or W suffix is tried.
			/// </summary>
			[DllImport("addp.dll", EntryPoint = "ADDPClose", CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
			public static extern void Close(IntPtr handle);

			/// <summary>
			/// Returns Success, Fail or Timeout; callers treat only Fail as an error and Timeout as
			/// a false result.
			/// </summary>
			[DllImport("addp.dll", EntryPoint = "ADDPGetDeviceInfo", CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
			public static extern AddpResult GetDeviceInfo(IntPtr handle, ref AddpMACAddress macAddress, ref AddpDeviceInfo info);

			[DllImport("addp.dll", EntryPoint = "ADDPGetLastError", CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
			public static extern AddpError GetLastError(IntPtr handle);

			/// <summary>
			/// The message buffer is filled by the library up to maxMessageLength characters, so
			/// the capacity passed must match the StringBuilder's capacity.
			/// </summary>
			[DllImport("addp.dll", EntryPoint = "ADDPGetLastErrorMessage", CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
			public static extern AddpResult GetLastErrorMessage(IntPtr handle, [Out]StringBuilder message, uint maxMessageLength);

			/// <summary>
			/// Returns a count, or a negative value on error, as a short rather than an AddpResult.
			/// </summary>
			[DllImport("addp.dll", EntryPoint = "ADDPGetSearchResultCount", CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
			public static extern short GetSearchResultCount(IntPtr handle);

			/// <summary>
			/// Returns how many structures it filled; the array must be allocated by the caller
			/// with at least resultCount elements.
			/// </summary>
			[DllImport("addp.dll", EntryPoint = "ADDPGetSearchResults", CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
			public static extern short GetSearchResults(IntPtr handle, [In, Out] AddpDeviceInfo[] results, ushort resultCount);

			/// <summary>
			/// Returns IntPtr.Zero on failure; the GUID is passed by reference because the native
			/// side takes a pointer.
			/// </summary>
			[DllImport("addp.dll", EntryPoint = "ADDPOpen", CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
			public static extern IntPtr Open(uint vendorID, ref Guid vendorGuid);

			/// <summary>
			/// Passwords are marshaled as ANSI strings, so characters outside the current code page
			/// are not sent as typed.
			/// </summary>
			[DllImport("addp.dll", EntryPoint = "ADDPRebootDevice", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi, ExactSpelling = true)]
			public static extern AddpResult RebootDevice(IntPtr handle, ref AddpMACAddress macAddress, string password);

			[DllImport("addp.dll", EntryPoint = "ADDPSetDHCP", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi, ExactSpelling = true)]
			public static extern AddpResult SetDHCP(IntPtr handle, ref AddpMACAddress macAddress, byte dhcpMode, string password);

			[DllImport("addp.dll", EntryPoint = "ADDPSetNetwork", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi, ExactSpelling = true)]
			public static extern AddpResult SetNetwork(IntPtr handle, ref AddpMACAddress macAddress, uint ipAddress,
				uint subnetMask, uint gatewayAddress, string password);

			/// <summary>
			/// Takes a Win32 event handle that the library signals when results arrive.
			/// </summary>
			[DllImport("addp.dll", EntryPoint = "ADDPStartAsyncSearchEvent", CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
			public static extern AddpResult StartAsyncSearchEvent(IntPtr handle, IntPtr eventHandle);

			[DllImport("addp.dll", EntryPoint = "ADDPStartSyncSearch", CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
			public static extern short StartSyncSearch(IntPtr handle);

			/// <summary>
			/// Maps to the Ex entry point, which takes explicit interpacket and total timeouts in
			/// milliseconds.
			/// </summary>
			[DllImport("addp.dll", EntryPoint = "ADDPStartSyncSearchEx", CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
			public static extern short StartSyncSearch(IntPtr handle, uint interpacketTimeout, uint totalTimeout);

			[DllImport("addp.dll", EntryPoint = "ADDPStopSearch", CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
			public static extern void StopSearch(IntPtr handle);

			/// <summary>
			/// Never used.
			/// </summary>
			[DllImport("addp.dll", EntryPoint = "ADDPStartAsyncSearchMessage", CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
			public static extern short StartAsyncSearchMessage(IntPtr handle, IntPtr hwnd, int msg, IntPtr lparam);
			
		} // End class DLL

		#endregion

		#region Object Model --------------------------------------------------

		/// <summary>
		/// Destructor.
		/// </summary>
		~AddpClient()
		{
			// The finalizer can only release the native handle; a failure in Close here runs on
			// the finalizer thread.
			if (this.IsOpen) this.Close();
		}

		/// <summary>
		/// Releases all resources used by this object.
		/// </summary>
		void IDisposable.Dispose()
		{
			// Repeated Dispose calls are no-ops after the first.
			if (m_disposed) return;
			if (this.IsOpen) this.Close();
			// Suppresses finalization only after the handle is closed, so a throwing Close still
			// leaves the finalizer to retry.
			GC.SuppressFinalize(this);
			m_disposed = true;
		}

		/// <summary>
		/// Returns a value indicating whether or not the client has been opened.
		/// </summary>
		public bool IsOpen
		{
			get
			{
				// The lock keeps this read from interleaving with Open or Close writing m_handle;
				// Monitor is re-entrant, so callers already holding m_lock are fine.
				lock(m_lock)
				{
					return (m_handle != IntPtr.Zero);
				}
			}
		}

		/// <summary>
		/// Opens the client using the specified vendor ID and vendor GUID.
		/// 	
		/// After opening, call <see cref="StartSyncSearch"/> to locate all potential
		/// devices than can be managed.
		/// </summary>
		/// <param name="vendorID">
		/// The vendor ID of the client.
		/// </param>
		/// <param name="vendorGuid">
		/// The vendor GUID of the client.
		/// </param>
		/// <remarks>
		/// <para>
		/// If vendorID is set to zero, no filtering is done based on this value. If both the
		/// vendor ID and the vendor GUID are zero, ADDP responds to all ADDP messages. However, you
		/// cannot use this protocol without specifying a non-zero vendor ID and vendor GUID.
		/// </para>
		/// <para>
		/// The vendor ID must be unique. It must not conflict with any vendor ID of any vendor.
		/// </para>
		/// <para>
		/// The vendor GUID must also be unique. It is filled in with 16 bytes of random data obtained 
		/// from a call to CoCreateGUID .
		/// </para>
		/// </remarks>
		public void Open(uint vendorID, Guid vendorGuid)
		{
			lock(m_lock)
			{
				IntPtr handle = DLL.Open(vendorID, ref vendorGuid);
				// ThrowADDPError needs an open handle, and m_handle is still zero here when this
				// is the first Open, so this path throws the "Not Open." exception instead.
				if (handle == IntPtr.Zero) this.ThrowADDPError();
				// An already-open handle is closed once the new one is open.
				this.Close();
				m_handle = handle;
				m_vendorID = vendorID;
				m_vendorGuid = vendorGuid;
			}
		}

		/// <summary>
		/// Opens the client using the specified vendor ID and GUID.
		/// </summary>
		public void Open()
		{
			this.Open(AddpClient.DefaultVendorID, AddpClient.DefaultVendorGuid);
		}

		/// <summary>
		/// Closes the client and releases all associated resources.
		/// </summary>
		public void Close()
		{
			lock (m_lock)
			{
				// Makes Close idempotent, which Dispose and the finalizer both rely on.
				if (!this.IsOpen) return;
				DLL.Close(m_handle);
				m_handle = IntPtr.Zero;
				// A search running on the closed handle ends with it.
				m_searching = false;
				m_vendorID = 0;
				// Resets the vendor fields so a closed client reports no vendor.
				m_vendorGuid = Guid.Empty;
			}
		}

		/// <summary>
		/// Checks that the object has been opened and throws an exception if not.
		/// </summary>
		/// <exception cref="Exception">
		/// The object must be open for this operation.
		/// </exception>
		private void CheckOpen()
		{
			if (!this.IsOpen) throw new Exception("Not Open.");
		}

		/// <summary>
		/// Checks that the client isn't already in the middle of a search and throws an exception if not.
		/// </summary>
		/// <exception cref="Exception">
		/// No search can be in progress when this method is called.
		/// </exception>
		private void CheckSearching()
		{
			// Re-entrant lock; every caller already holds m_lock.
			lock(m_lock)
			{
				if (m_searching) throw new Exception("A search is already in progress.");
			}
		}

		/// <summary>
		/// Gets the information of the device with the specified MAC address.
		/// </summary>
		/// <param name="macAddress">
		/// The MAC address of the device.
		/// </param>
		/// <param name="info">
		/// Receives the information about the device.
		/// </param>
		/// <returns>
		/// True if the information was received; false if the call did not succeed without failing,
		/// for example because it timed out.
		/// </returns>
		/// <exception cref="Exception">
		/// The client is not open.
		/// </exception>
		/// <exception cref="AddpException">
		/// Another ADDP error occurred.
		/// </exception>
		public bool GetDeviceInfo(AddpMACAddress macAddress, ref AddpDeviceInfo info)
		{
			lock(m_lock)
			{
				this.CheckOpen();
				AddpResult result = DLL.GetDeviceInfo(m_handle, ref macAddress, ref info);
				// Timeout and any other non-Fail code return false instead of throwing.
				if (result == AddpResult.Fail) this.ThrowADDPError();
				return result == AddpResult.Success;
			}
		}

		/// <summary>
		/// Returns the last error code that has occurred.
		/// </summary>
		/// <returns>
		/// A value indicating the last error that occurred.
		/// </returns>
		public AddpError GetLastError()
		{
			lock(m_lock)
			{
				this.CheckOpen();
				return DLL.GetLastError(m_handle);
			}
		}

		/// <summary>
		/// Returns the last error message that has occurred.
		/// </summary>
		/// <returns>
		/// A string containing the last error message that occurred.
		/// </returns>
		public string GetLastErrorMessage()
		{
			lock(m_lock)
			{
				this.CheckOpen();
				// A 500-character buffer; longer messages are cut by the library at this capacity.
				StringBuilder message = new StringBuilder(500);
				AddpResult result = DLL.GetLastErrorMessage(m_handle, message, (uint) message.Capacity);
				// A failure here throws the last error code with its name as the message, instead of
				// asking for the message again.
				if (result != AddpResult.Success)
				{
					AddpError error = this.GetLastError();
					throw new AddpException(error, error.ToString());
				}
				return message.ToString();
			}
		}

		/// <summary>
		/// Returns the number of devices that are waiting to have their information gathered from search results.
		/// </summary>
		/// <param name="handle">
		/// A handle to the client - can be obtained with a call to the Open method.
		/// </param>
		/// <returns></returns>
		public int GetSearchResultCount(IntPtr handle)
		{
			lock(m_lock)
			{
				this.CheckOpen();
				// The handle parameter is ignored; the client's own handle is always used.
				int result = DLL.GetSearchResultCount(m_handle);
				if (result < 0) this.ThrowADDPError();
				return result;
			}
		}

		/// <summary>
		/// Gets the next search result.
		/// </summary>
		/// <returns>
		/// A AddPDeviceInfo object that holds information about the device, its vendor, IP address, etc.
		/// </returns>
		/// <exception cref="Exception">
		/// The client is not open.
		/// </exception>
		/// <exception cref="AddpException">
		/// Another ADDP error occurred.
		/// </exception>
		public AddpDeviceInfo GetSearchResult()
		{
			lock(m_lock)
			{
				this.CheckOpen();
				// When no results are waiting, the array is empty and indexing it throws
				// IndexOutOfRangeException.
				AddpDeviceInfo[] results = this.GetSearchResults(1);
				return results[0];
			}
		}

		/// <summary>
		/// Returns all of the search results and returns them in a array of AddpDeviceInfo structures.
		/// </summary>
		/// <returns>
		/// An array containig AddPDeviceInfo objects that hold information about the device, its vendor, IP address, etc.
		/// </returns>
		/// <exception cref="Exception">
		/// The client is not open.
		/// </exception>
		/// <exception cref="AddpException">
		/// Another ADDP error occurred.
		/// </exception>
		public AddpDeviceInfo[] GetSearchResults()
		{
			lock(m_lock)
			{
				this.CheckOpen();
				// Int32.MaxValue is clipped to the available count in the overload, so every
				// waiting result is fetched.
				return this.GetSearchResults(Int32.MaxValue);
			}
		}

		/// <summary>
		/// Gets search results, but only up to the number of requested devices passed
		/// to the method as immediately available.
		/// </summary>
		/// <param name="count">
		/// The maximum number of devices that this method should return.
		/// </param>
		/// <returns>
		/// An array containig AddPDeviceInfo objects that hold information about the device, its vendor, IP address, etc.
		/// </returns>
		/// <exception cref="Exception">
		/// The client is not open.
		/// </exception>
		/// <exception cref="AddpException">
		/// Another ADDP error occurred.
		/// </exception>
		public AddpDeviceInfo[] GetSearchResults(int count)
		{
			lock(m_lock)
			{
				this.CheckOpen();
				int available = this.GetSearchResultCount(m_handle);
				// Clips the request to what is waiting, e.g. count 10 with 3 available allocates 3
				// slots.
				if (available < count) count = available;
				// A negative count is not clipped and makes this allocation throw.
				AddpDeviceInfo[] results = new AddpDeviceInfo[count];
				// The ushort cast wraps counts above 65535, so at most 65535 results can be
				// fetched in one call.
				int gotten = DLL.GetSearchResults(m_handle, results, (ushort) count);
				// Any short read is treated as an ADDP error, even though the library may have
				// filled some entries.
				if (gotten != count) this.ThrowADDPError();
				return results;
			}
		}

		/// <summary>
		/// Sets the specified device's network configuration.
		/// </summary>
		/// <param name="macAddress">
		/// The MAC address of the device to configure.
		/// </param>
		/// <param name="ipAddress">
		/// The IP address to assign the specified device.
		/// </param>
		/// <param name="subnetMask">
		/// The subnet mask of the specified device.
		/// </param>
		/// <param name="gatewayAddress">
		/// The gateway address of the specified device.
		/// </param>
		/// <param name="password">
		/// The device's password.
		/// </param>
		/// <remarks>
		/// <para>
		/// This method may timeout if the device has already been assigned an IP address
		/// and is not waiting for additional changes. A DHCP enabled device running in static
		/// mode can be forced to receive additional commands by performing a reboot using DHCP.
		/// </para>
		/// <para>
		/// When you set the IP address of the device, the current request for completion (RFC) 
		/// limits the length of valid non-DHCP device passwords to eight characters. A longer non-DHCP
		/// device password will be truncated at eight characters silently.
		/// </para>
		/// <para>
		/// The application should wait at least three seconds after receiving the response from
		/// the device before changing the network parameters again. This delay allows ADDP to
		/// detect when the network parameters have been changed and the table can be updated.
		/// </para>
		/// </remarks>
		/// <exception cref="Exception">
		/// The client is not open.
		/// </exception>
		/// <exception cref="AddpException">
		/// Another ADDP error occurred.
		/// </exception>
		public void SetNetwork(AddpMACAddress macAddress, AddpIPAddress ipAddress, AddpIPAddress subnetMask,
			AddpIPAddress gatewayAddress, string password)
		{
			lock(m_lock)
			{
				this.CheckOpen();
				// A null password is sent as an empty string instead of a null pointer.
				if (password == null) password = String.Empty;
				// Passes the raw uint from each address, so the bytes go out in the order
				// AddpIPAddress stores them in memory.
				AddpResult result = DLL.SetNetwork(m_handle, ref macAddress, ipAddress.Address,
					subnetMask.Address, gatewayAddress.Address, password);
				if (result != AddpResult.Success) this.ThrowADDPError();
			}
		}

		/// <summary>
		/// Resets the specified device.
		/// </summary>
		/// <param name="macAddress">
		/// The MAC address of the device to reset.
		/// </param>
		/// <param name="password">
		/// The device password.
		/// </param>
		/// <remarks>
		/// This method resets the specified device. If DHCP is configured, the DHCP address
		/// is also reset. After rebooting, the device will appear with the same IP address
		/// until it is changed by the user.
		/// </remarks>
		/// <exception cref="Exception">
		/// The client is not open.
		/// </exception>
		/// <exception cref="AddpException">
		/// Another ADDP error occurred.
		/// </exception>
		public void RebootDevice(AddpMACAddress macAddress, string password)
		{
			lock(m_lock)
			{
				this.CheckOpen();
				// A null password is sent as an empty string instead of a null pointer.
				if (password == null) password = String.Empty;
				AddpResult result = DLL.RebootDevice(m_handle, ref macAddress, password);
				if (result != AddpResult.Success) this.ThrowADDPError();
			}
		}

		/// <summary>
		/// Sets the DHCP mode of the specified device.
		/// </summary>
		/// <param name="macAddress">
		/// The MAC address of the device to configure.
		/// </param>
		/// <param name="dhcpMode">
		/// A value that indicates the new DHCP mode - enabled or disabled.
		/// </param>
		/// <param name="password">
		/// The device password.
		/// </param>
		/// <remarks>
		/// This method is asyncronous. The device is not rebooted after a change is called. However,
		/// when the device is rebooted in the future, the new DHCP mode will be in effect.
		/// </remarks>
		/// <exception cref="Exception">
		/// The client is not open.
		/// </exception>
		/// <exception cref="AddpException">
		/// Another ADDP error occurred.
		/// </exception>
		public void SetDHCP(AddpMACAddress macAddress, AddpDHCPMode dhcpMode, string password)
		{
			lock(m_lock)
			{
				this.CheckOpen();
				if (password == null) password = String.Empty;
				// The enum is byte-backed, so this cast keeps the value exactly.
				AddpResult result = DLL.SetDHCP(m_handle, ref macAddress, (byte) dhcpMode, password);
				if (result != AddpResult.Success) this.ThrowADDPError();
			}
		}

		/// <summary>
		/// Starts a non-blocking background search in which to locate ADDP devices. When devices
		/// are found, the supplied Win32 event is signaled, at which point the caller should fetch the
		/// results of the search.
		/// </summary>
		/// <param name="eventHandle">
		/// A handle to a Win32 event that the application should signal when results are ready for processing.
		/// </param>
		/// <exception cref="ArgumentException">
		/// The event handle is zero.
		/// </exception>
		/// <exception cref="Exception">
		/// The client is not open or is in the middle of a search.
		/// </exception>
		/// <exception cref="AddpException">
		/// Another ADDP error occurred.
		/// </exception>
		/// <remarks>
		/// To use this method, application must call the native Win32 CreateEvent function to create a synchronization
		/// event and then pass the IntPtr.
		/// </remarks>
		public void StartAsyncSearch(IntPtr eventHandle)
		{
			lock(m_lock)
			{
				// Argument validation comes before the open and search checks, so a zero handle
				// fails first.
				if (eventHandle == IntPtr.Zero) throw new ArgumentException();
				this.CheckOpen();
				// Only one search may run at a time; a sync search clears the flag when it
				// returns, an async one keeps it until StopSearch.
				this.CheckSearching();
				AddpResult result = DLL.StartAsyncSearchEvent(m_handle, eventHandle);
				if (result != AddpResult.Success) this.ThrowADDPError();
				// Set only after the native start succeeds, so a failed start leaves no search
				// marked as running.
				m_searching = true;
			}
		}

		/// <summary>
		/// Starts a bounded, blocking search in which to locate ADDP devices.
		/// </summary>
		/// <returns>
		/// On success, this method returns a value indicating the number of search results that have
		/// been received.
		/// </returns>
		/// <exception cref="Exception">
		/// The client is not open or is in the middle of a search.
		/// </exception>
		/// <exception cref="AddpException">
		/// Another ADDP error occurred.
		/// </exception>
		/// <remarks>
		/// This call is to search only the local subnet using a default inter packet timeout of
		/// 5000 milliseconds and a default total wait time of 60000 milliseconds. To specify different
		/// times, call <see cref="StartSyncSearch(uint, uint)"/>.
		/// </remarks>
		public int StartSyncSearch()
		{
			lock(m_lock)
			{
				this.CheckOpen();
				this.CheckSearching();
				try
				{
					// The flag is held for the whole blocking call, and because m_lock is also
					// held, StopSearch from another thread waits until the search ends.
					m_searching = true;
					int result = DLL.StartSyncSearch(m_handle);
					if (result < 0) this.ThrowADDPError();
					return result;
				}
				finally
				{
					// Always cleared, even when the search throws, so a failed sync search does
					// not block later searches.
					m_searching = false;
				}
			}
		}

		/// <summary>
		/// Starts a bounded, blocking search in which to locate ADDP devices.
		/// </summary>
		/// <param name="interpacketTimeout">
		/// The amount of time, in milliseconds, to wait if there are more responce packets. Most
		/// applications can used <see cref="DefaultInterpacketTimeout"/>.
		/// </param>
		/// <param name="totalTimeout">
		/// The total amount of time, in milliseconds, to wait for responses. Most applications
		/// can use <see cref="DefaultTotalTimeout"/>.
		/// </param>
		/// <returns>
		/// On success, this method returns a value indicating the number of search results that have
		/// been received.
		/// </returns>
		/// <exception cref="Exception">
		/// The client is not open or is in the middle of a search.
		/// </exception>
		/// <exception cref="AddpException">
		/// Another ADDP error occurred.
		/// </exception>
		public int StartSyncSearch(uint interpacketTimeout, uint totalTimeout)
		{
			lock(m_lock)
			{
				this.CheckOpen();
				this.CheckSearching();
				try
				{
					// The flag is held for the whole blocking call, and because m_lock is also
					// held, StopSearch from another thread waits until the search ends.
					m_searching = true;
					int result = DLL.StartSyncSearch(m_handle, interpacketTimeout, totalTimeout);
					if (result < 0) this.ThrowADDPError();
					return result;
				}
				finally
				{
					// Always cleared, even when the search throws, so a failed sync search does
					// not block later searches.
					m_searching = false;
				}
			}
		}

		/// <summary>
		/// Stops a search in progress.
		/// </summary>
		/// <remarks>
		/// Calling this method stops the current in-progress search and resets internal structures.
		/// StopSearch may be called even if there is no search in progress. The background search will
		/// auto-stop after three minutes.
		/// </remarks>
		public void StopSearch()
		{
			lock(m_lock)
			{
				// Clients could attempt to stop a search when none are in
				// process and the DLL will throw an AV. The test here allows
				// this method to be a no-op when no search is in process.

				if (m_searching) DLL.StopSearch(m_handle);
				// Cleared unconditionally so an async search that finished by itself can be
				// started again.
				m_searching = false;
			}
		}
		
		#endregion
	} // End class AddpClient

	#region Nested types ------------------------------------------------------

	/// <summary>
	/// Specifies the result of an ADDP command.
	/// </summary>
	[SuppressMessage("Microsoft.Naming", "CA1714:FlagsEnumsShouldHavePluralNames",
		Justification = "This is a Win32 error code enumeration.")]
	public enum AddpError : short
	{
		/// <summary>
		/// No errors occurred and the ADDP call returned successfully.
		/// </summary>
		Success = 0,

		/// <summary>
		/// The authentication information on a reconfiguration command was found to be incorrect.
		/// </summary>
		AuthenticationFailed = 1,

		/// <summary>
		/// A reconfiguration request attempted to set the IP address of a server, 
		/// and the unit being configured already has an address.
		/// </summary>
		UnitHasAddress = 2,

		/// <summary>
		/// The ADDP message had an incorrect field value for that field type.
		/// </summary>
		InvalidValue = 3,

		/// <summary>
		/// The ADDP message has an invalid field starting at the given offset.
		/// </summary>
		InvalidData = 4,

		/// <summary>
		/// The command did not match any supported commands.
		/// </summary>
		UnsupportedCommand = 5,

		/// <summary>
		/// Indicates that the method timed out.
		/// </summary>
		Timeout = -2,

	} // End enum AddpError

	/// <summary>
	/// Specifies the possible values a device's DHCP mode can contain.
	/// </summary>
	[SuppressMessage("Microsoft.Naming", "CA1714:FlagsEnumsShouldHavePluralNames",
		Justification = "The enumeration names refer to singular states.")]
	[SuppressMessage("Microsoft.Design", "CA1028:EnumStorageShouldBeInt32",
		Justification = "Field width is set for AddpDeviceInfo structure size.")]
	[SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames",
		Justification = "Keeping the name clear has greater value than avoiding the warning.")]
	public enum AddpDHCPMode : byte
	{
		/// <summary>
		/// 0x00 - DHCP is disabled, the static IP address is being used.
		/// </summary>
		Disabled = 0x00,
		
		/// <summary>
		/// 0x01 - DHCP is enabled, a DHCP-issued IP address is being used.
		/// </summary>
		Enabled = 0x01

	} // End enum AddpDHCPMode

	/// <summary>
	/// Specifies the possible values for the AdvisoryField.
	/// </summary>
	[SuppressMessage("Microsoft.Naming", "CA1714:FlagsEnumsShouldHavePluralNames",
		Justification = "The enumeration names refer to singular states.")]
	[SuppressMessage("Microsoft.Design", "CA1028:EnumStorageShouldBeInt32",
		Justification = "Field width is set for AddpDeviceInfo structure size.")]
	[SuppressMessage("Microsoft.Naming", "CA1711:IdentifiersShouldNotHaveIncorrectSuffix",
		Justification = "Advisory is the correct name for this enumeration.")]
	public enum AddpAdvisory : ushort
	{
		/// <summary>
		/// 0x0000 - No warning condition exists - basic mode only.
		/// </summary>
		None = 0x0000,

		/// <summary>
		/// 0x0001 - DHCP is disabled and the subnet mask has the network portion set to zero.
		/// 
		/// This state indicates that the device is configured in a masked mode where the local subnet 
		/// is network unreachable. Remote nodes have no way to route to this subnet. This device is probably 
		/// not where you think it is.
		/// </summary>
		Misconfigured = 0x0001

	} // End enum AddpAdvisory

	/// <summary>
	/// Specifies the flags available for determining the validity of values inside an
	/// AddpDeviceInfo structure.
	/// </summary>
	[SuppressMessage("Microsoft.Naming", "CA1714:FlagsEnumsShouldHavePluralNames",
		Justification = "These enumeration values refer to singular states.")]
	[SuppressMessage("Microsoft.Design", "CA1008:EnumsShouldHaveZeroValue",
		Justification = "0 is not needed as a value in this enumeration.")]
	[Flags]
	[SuppressMessage("Microsoft.Design", "CA1028:EnumStorageShouldBeInt32",
		Justification = "Field width is set for AddpDeviceInfo structure size.")]
	public enum AddpInfoValidFlags : uint
	{
		/// <summary>
		/// 0x00000001 - MAC address is valid.
		///
		/// This MAC address should be the same value that is returned from GetMacAddress. 
		/// If this flag is not set, it signifies that the device did not report its MAC address.
		/// </summary>
		MACAddress = 0x00000001, // Bit 0

		/// <summary>
		/// 0x00000002 - IP address is valid.
		/// </summary>
		IPAddress = 0x00000002, // Bit 1

		/// <summary>
		/// 0x00000004 - SubnetMask address is valid.
		/// </summary>
		SubnetMask = 0x00000004, // Bit 2

		/// <summary>
		/// 0x00000008 - Gateway address is valid.
		/// </summary>
		GatewayAddress = 0x00000008, // Bit 3

		/// <summary>
		/// 0x00000010 - Domain Name Serving (DNS) address is valid.
		/// </summary>
		DNSAddress = 0x00000010, // Bit 4

		/// <summary>
		/// 0x00000020 - DHCP not possible / not enabled.
		/// </summary>
		DHCPMode = 0x00000020, // 5

		/// <summary>
		/// 0x00000080 - Name is valid.
		/// </summary>
		Name = 0x00000080, // Bit 7

		/// <summary>
		/// 0x00001000 - Product Name is valid.
		/// </summary>
		ProductName = 0x00001000, // Bit 12

		/// <summary>
		/// 0x00004000 - Advisory Flags is valid.
		/// </summary>
		Advisory = 0x00004000, // Bit 14

		/// <summary>
		/// 0x00008000 - Wirelss field is valid.
		/// </summary>
		Wireless = 0x00008000, // Bit 15

		/// <summary>
		/// 0x00020000 - ADDP Version field is valid.
		/// </summary>
		ADDPVersion = 0x00020000, // 17

		/// <summary>
		/// 0x00040000 - Vendor GUID field is valid.
		/// </summary>
		VendorGUID = 0x00040000, //Bit 18

		/// <summary>
		/// 0x00080000 - Interface T field is valid.
		/// </summary>
		InterfaceType = 0x00080000, // Bit 19

		/// <summary>
		/// 0x00100000 - Challenge field is valid.
		/// </summary>
		Challenge = 0x00100000, // Bit 20

		/// <summary>
		/// 0x00200000 - VendorData field is valid.
		/// </summary>
		VendorData = 0x00200000, // Bit 21

	} // End enum AddpInfoValidFlags

	#endregion
}
