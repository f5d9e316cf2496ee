namespace LORRIRIA.Digi.Addp
{
	using System;
	using System.Diagnostics.CodeAnalysis;
	using System.Net;
	using System.Runtime.InteropServices;

	/// <summary>
	/// Encapsulates an ADDP DeviceInfo structure.
	/// </summary>
	[SuppressMessage("Microsoft.Design", "CA1008:EnumsShouldHaveZeroValue",
		Justification = "AddpDeviceInfo does not need a zero value.")]
	public struct AddpDeviceInfo
	{
		#region Instance members ----------------------------------------------

		/// <summary>
		/// Field order and types mirror the native DeviceInfo structure for marshaling; reordering
		/// or resizing any field breaks the layout.
		/// </summary>
		ushort m_size;
		uint m_version;
		AddpIPAddress m_interfaceAddress;
		byte m_interfaceType;
		uint m_vendorID;
		Guid m_vendorGuid;
		AddpChallenge m_challenge;
		AddpInfoValidFlags m_validDataFlags;
		AddpMACAddress m_macAddress;
		AddpIPAddress m_ipAddress;
		AddpIPAddress m_subnetMask;
		AddpIPAddress m_gatewayAddress;
		AddpIPAddress m_dnsAddress;
		AddpDHCPMode m_dhcpMode;

		/// <summary>
		/// Inline fixed buffer of MaxStringBufferLength characters, terminator included; longer
		/// names are cut by the marshaler.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = AddpClient.MaxStringBufferLength)]
		string m_name;

		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = AddpClient.MaxStringBufferLength)]
		string m_productName;
		
		AddpAdvisory m_advisory;
		AddpVendorData m_vendorData;

		#endregion

		#region Object Model --------------------------------------------------

		/// <summary>
		/// Deep copy of every field; fails on a default-constructed source, whose strings and
		/// arrays are null.
		/// </summary>
		public AddpDeviceInfo(AddpDeviceInfo info)
		{
			m_size = info.m_size;
			m_version = info.m_version;
			m_interfaceAddress = new AddpIPAddress(info.m_interfaceAddress);
			m_interfaceType = info.m_interfaceType;
			m_vendorID = info.m_vendorID;
			m_vendorGuid = info.m_vendorGuid;
			m_challenge = new AddpChallenge(info.m_challenge);
			m_validDataFlags = info.m_validDataFlags;
			m_macAddress = new AddpMACAddress(info.m_macAddress);
			m_ipAddress = new AddpIPAddress(info.m_ipAddress);
			m_subnetMask = new AddpIPAddress(info.m_subnetMask);
			m_gatewayAddress = new AddpIPAddress(info.m_gatewayAddress);
			m_dnsAddress = new AddpIPAddress(info.m_dnsAddress);
			m_dhcpMode = info.m_dhcpMode;
			m_name = info.m_name;
			m_productName = info.m_productName;
			m_advisory = info.m_advisory;
			m_vendorData = new AddpVendorData(info.m_vendorData);
		}

		/// <summary>
		/// Returns the size of the ADDP message, in bytes.
		/// </summary>
		public ushort Size
		{
			get { return m_size; }
		}

		/// <summary>
		/// Returns the version of the sender.
		/// </summary>
		/// <remarks>
		/// <para>
		/// The upper byte of this field is the major version number.
		/// </para>
		/// <para>
		/// The lower byte of this field is the minor version number.
		/// </para>
		/// <para>
		/// ADDP version-to-version compatibility has been considered during the design phase.
		/// Any two ADDP versions will be able to communicate, though behavior will be limited
		/// to the earlier version's capabilities.
		/// </para>
		/// </remarks>
		public string Version
		{
			// The minor part is the whole lower byte, so version 0x0203 shows as "2.3" and 0x0212
			// as "2.18".
			get { return String.Format("{0}.{1}", m_version >> 8, m_version & 0xFF); }
		}

		/// <summary>
		/// Returns the IPv4 address of the interface of the device.
		/// </summary>
		/// <remarks>
		/// This value provides information about which interface is being reported.
		/// </remarks>
		public AddpIPAddress InterfaceAddress
		{
			get { return m_interfaceAddress; }
		}

		/// <summary>
		/// Returns the interface type of the device.
		/// </summary>
		/// <remarks>
		/// Currently always set to zero.
		/// </remarks>
		public byte InterfaceType
		{
			get { return m_interfaceType; }
		}

		/// <summary>
		/// Returns the vendor ID of the sender.
		/// </summary>
		/// <remarks>
		/// By setting an unique vendor ID within the client message, only those devices
		/// that know your vendor ID will respond to the search. The ID prevents spurious
		/// responses from unsolicited vendors.
		/// </remarks>
		public uint VendorID
		{
			get { return m_vendorID; }
		}

		/// <summary>
		/// Returns the vendor GUID of the sender.
		/// </summary>
		public Guid VendorGuid
		{
			get { return m_vendorGuid; }
		}

		/// <summary>
		/// Returns the challenge sent by the device.
		/// </summary>
		public AddpChallenge Challenge
		{
			get{ return m_challenge; }
		}

		/// <summary>
		/// Returns a set of flags that determines which fields in the AddpDeviceInfo
		/// structure are valid and can be used.
		/// </summary>
		public AddpInfoValidFlags ValidDataFlags
		{
			get { return m_validDataFlags; }
		}

		/// <summary>
		/// Returns the MAC address of the device that was discovered.
		/// </summary>
		public AddpMACAddress MACAddress
		{
			get { return m_macAddress; }
		}

		/// <summary>
		/// Returns the IPv4 address of the device that was discovered.
		/// </summary>
		public AddpIPAddress IPAddress
		{
			get { return m_ipAddress; }
		}

		/// <summary>
		/// Returns the subnet mask of the device that was discovered.
		/// </summary>
		public AddpIPAddress SubnetMask
		{
			get { return m_subnetMask; }
		}

		/// <summary>
		/// Returns the gateway address of the device that was discovered.
		/// </summary>
		public AddpIPAddress GatewayAddress
		{
			get { return m_gatewayAddress; }
		}

		/// <summary>
		/// Returns the DNS address of the device that was discovered.
		/// </summary>
		public AddpIPAddress DNSAddress
		{
			get { return m_dnsAddress; }
		}

		/// <summary>
		/// Returns the DHCP state of the device that was discovered.
		/// </summary>
		public AddpDHCPMode DHCPMode
		{
			get { return m_dhcpMode; }
		}

		/// <summary>
		/// Returns the descriptive name of the device that was discovered.
		/// </summary>
		public string Name
		{
			get { return m_name; }
		}

		/// <summary>
		/// Returns the product name of the device that was discovered.
		/// </summary>
		public string ProductName
		{
			get { return m_productName; }
		}

		/// <summary>
		/// Returns the advisory flags of the device that was discovered.
		/// </summary>
		public AddpAdvisory Advisory
		{
			get { return m_advisory; }
		}

		/// <summary>
		/// Returns the arbitrary data inside this ADDP packet.
		/// </summary>
		public AddpVendorData VendorData
		{
			get { return m_vendorData; }
		}

		#endregion

	} // End struct AddpDeviceInfo
}
