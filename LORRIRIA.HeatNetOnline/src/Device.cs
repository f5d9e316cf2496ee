using System;
using System.Linq;
using System.Text;

using LORRIRIA.Digi;
using LORRIRIA.Digi.Addp;

namespace LORRIRIA.HeatNetOnline
{
	///<summary>
	///Implements the Device object for HeatNet
	///</summary>
	public sealed class Device
	{
		public static readonly Guid AddpVendorGuid_R1 = new Guid(0x5d45bd54, 0x473f, 0x4900, 0x92, 0x5, 0xf9, 0xc2, 0xbe, 0xd0, 0x41, 0x60);
		public static readonly Guid AddpVendorGuid_R2 = new Guid(0xfd320b59, 0xd145, 0x4010, 0xac, 0x7e, 0x26, 0xdc, 0x11, 0xd4, 0x96, 0x7d);

		private uint m_vendorID;
		private Guid m_vendorGuid;
		private AddpDeviceInfo m_info;

		private DeviceInfoFlags m_deviceInfoFlags = DeviceInfoFlags.None;

		//Device A and B Shared data fields
		private DigiModel m_digiModel = DigiModel.Invalid;
		
		//Device A and B specific data fields
		private int m_productID = 0; // BAD VALUE
		private ushort m_versionMajor = 0;
		private ushort m_versionMinor = 0;
		private string m_versionRevision = "";
		private string m_versionBuild = "";

		///<summary>
		///Constructor for creating a Device instance
		///</summary>
		///<param name="vendorID">vendor id</param>
		///<param name="vendorGuid">vendor guid</param>
		///<param name="info">device addp info</param>
		public Device(uint vendorID, Guid vendorGuid, AddpDeviceInfo info)
		{
			m_vendorID = vendorID;
			m_vendorGuid = vendorGuid;
			m_info = info;

			// Parsing runs on construction; its success result is not kept, so callers inspect
			// DeviceInfoFlags instead.
			ParseVendorData();
		}

		///<summary>
		///Helper to get the device model from the vendor settings
		///</summary>
		///<return>Device Model based on vendor setting</return>
		private DeviceModel GetDeviceModel()
		{
			switch (m_digiModel)
			{
				case DigiModel.ME_9210_4x8: return DeviceModel.A;
				case DigiModel.ME_7520_2x4: return DeviceModel.B;
			}

			return DeviceModel.Invalid;
		}

		///<summary>
		///Helper to get the build string
		///</summary>
		///<return>Firmware Version</return>
		private string GetBuild()
		{
			if (m_deviceInfoFlags.HasFlag(DeviceInfoFlags.VersionBuild))
			{
				return m_versionBuild;
			}

			return string.Empty;
		}

		///<summary>
		///Helper to get the version string
		///</summary>
		///<return>Firmware Version</return>
		private string GetVersion()
		{
			if (m_deviceInfoFlags.HasFlag(DeviceInfoFlags.Version))
			{
				string revision = string.IsNullOrEmpty(m_versionRevision) ? string.Empty : string.Format("-{0}", m_versionRevision);
				// The minor version is shown with at least two digits. For example, major 2, minor
				// 5 and revision "b" give "2.05-b", and minor 123 gives "2.123".
				return string.Format("{0}.{1:###00}{2}", m_versionMajor, m_versionMinor, revision);
			}
			return string.Empty;
		}

		///<summary>
		///Helper to parse the vendor data provided for the heathnet device
		///</summary>
		///<return>Returns true if the data is parsed and all or some fields are available</return>
		private bool ParseVendorData()
		{
			bool requestedFieldsLoaded = false;

			//Determine if this is an A or B Unit
			m_digiModel = DigiModel.Invalid;
			m_deviceInfoFlags = DeviceInfoFlags.None; // RESET

			// The R1 Guid alone marks the device as model A. A V1 vendor-data model field parsed
			// below can override this.
			if (m_vendorGuid == AddpVendorGuid_R1)
			{
				//Device Type A with old vendor Guid
				m_digiModel = DigiModel.ME_9210_4x8;
				requestedFieldsLoaded = true;
			}

			if ((m_info.ValidDataFlags & AddpInfoValidFlags.VendorData) == AddpInfoValidFlags.VendorData)
			{
				string vendorData = Encoding.ASCII.GetString(m_info.VendorData.GetData());

				// The vendor data may be padded with trailing NUL bytes, which are removed before
				// splitting.
				string cleanData = vendorData.TrimEnd('\x00');

				if (!string.IsNullOrEmpty(cleanData))
				{
					// Fields are separated by 0x1F. Empty fields are kept, so an empty revision
					// leaves every later field at its own index.
					string[] fields = cleanData.Split(new char[] { '\x1f' }, StringSplitOptions.None);

					if (fields.Length < 1) return requestedFieldsLoaded;

					// Field 0 is the vendor-data format version. Only version 1 is parsed; any
					// other value leaves the defaults in place.
					int vendorDataVersion = StringConvert.ToIntDefault(fields[VENDORDATA_VERSION], -1);

					switch (vendorDataVersion)
					{
						case (1):
							{
								requestedFieldsLoaded = ParseVendorData_V1(fields);
								break;
							}
						default:
							break;
					}
				}
			}
			return requestedFieldsLoaded;
		}

		///<summary>
		///Helper to parse the version one based string data
		///</summary>
		///<param name="fields">vendor data fields</param>
		///<return>Returns true if the data is successfully parsed</return>
		private bool ParseVendorData_V1(string[] fields)
		{
			// Success requires exactly 7 fields, and any numeric field that fails to parse turns
			// it false.
			bool requestedFieldsLoaded = fields.Length == 7;

			//Get the digitype from the device
            if (fields.Length > VENDORDATA_V1_DIGIMODEL)
            {
                int digiModelInt = StringConvert.ToIntDefault(fields[VENDORDATA_V1_DIGIMODEL], -1);
                // Numbers not defined in DigiModel are rejected instead of being cast into an
                // unnamed model.
                if (Enum.IsDefined(typeof(DigiModel), digiModelInt))
                {
                    m_digiModel = (DigiModel)digiModelInt;
                }
                else
                {
                    m_digiModel = DigiModel.Invalid;
                    requestedFieldsLoaded = false;
                }
            }

			if (fields.Length > VENDORDATA_V1_VERSIONMAJOR)
			{
				// TryParse writes 0 on failure; the reset in the else branch repeats that
				// explicitly.
				if (ushort.TryParse(fields[VENDORDATA_V1_VERSIONMAJOR], out m_versionMajor))
				{
					m_deviceInfoFlags |= DeviceInfoFlags.VersionMajor;
				}
				else
				{
					m_versionMajor = 0;
					requestedFieldsLoaded = false;
				}
			}

			if (fields.Length > VENDORDATA_V1_VERSIONMINOR)
			{
				if (ushort.TryParse(fields[VENDORDATA_V1_VERSIONMINOR], out m_versionMinor))
				{
					m_deviceInfoFlags |= DeviceInfoFlags.VersionMinor;
				}
				else
				{
					m_versionMinor = 0;
					requestedFieldsLoaded = false;
				}
			}

			if (fields.Length > VENDORDATA_V1_VERSIONREVISION)
			{
				m_versionRevision = fields[VENDORDATA_V1_VERSIONREVISION];
				m_deviceInfoFlags |= DeviceInfoFlags.VersionRevision;
			}

			if (fields.Length > VENDORDATA_V1_VERSIONBUILD)
			{
				m_versionBuild = fields[VENDORDATA_V1_VERSIONBUILD];
				m_deviceInfoFlags |= DeviceInfoFlags.VersionBuild;
			}

			return requestedFieldsLoaded;
		}

		///<summary>
		///Replicates the Device object and makes a copy
		///</summary>
		///<return>Returns a copy of the Device</return>
		public Device Copy()
		{
			// The copy re-parses the vendor data from the same inputs instead of copying the
			// parsed fields.
			return new Device(m_vendorID, m_vendorGuid, m_info);
		}

		/// <summary>
		/// Identity is the MAC address alone, which keeps the hash code consistent with Equals.
		/// </summary>
		public override int GetHashCode()
		{
			return MACAddress.GetHashCode();
		}

		public override bool Equals(object obj)
		{
			Device device2 = obj as Device;
			if (device2 == null) return false;

			return device2.MACAddress.Equals(MACAddress);
		}

		///<summary>
		///Equality check for network adapters only
		///</summary>
		///<param name="device2">address to check against</param>
		///<return>True if the device passed in is at the same address</return>
		public bool NetworkEquals(Device device2)
		{
			// Compares network settings only; two different devices with the same settings count
			// as equal here.
			if (device2 == null) return false;
			if (!InterfaceAddress.Equals(device2.InterfaceAddress)) return false;
			if (!IPAddress.Equals(device2.IPAddress)) return false;
			if (!SubnetMask.Equals(device2.SubnetMask)) return false;
			if (!GatewayAddress.Equals(device2.GatewayAddress)) return false;
			if (!DHCPEnabled.Equals(device2.DHCPEnabled)) return false;

			return true;
		}

		///<summary>
		///Indicates if the dhcp settings are enabled
		///</summary>
		public bool DHCPEnabled { get { return m_info.DHCPMode == AddpDHCPMode.Enabled; } }

		///<summary>
		///Gets the current gateway ip address
		///</summary>
		public System.Net.IPAddress GatewayAddress { get { return new System.Net.IPAddress(m_info.GatewayAddress.GetBytes()); } }

		///<summary>
		///Gets the interface address, aka search address
		///</summary>
		public System.Net.IPAddress InterfaceAddress { get { return new System.Net.IPAddress(m_info.InterfaceAddress.GetBytes()); } }

		///<summary>
		///Gets the current interface ip address
		///</summary>
		public System.Net.IPAddress IPAddress { get { return new System.Net.IPAddress(m_info.IPAddress.GetBytes()); } }

		///<summary>
		///Gets the mac address
		///</summary>
		public MACAddress MACAddress { get { return new MACAddress(m_info.MACAddress.GetBytes()); } }

		///<summary>
		///Gets the reported name from the device
		///</summary>
		public string Name { get { return m_info.Name ?? string.Empty; } }

		///<summary>
		///Gets the OEM Name from the device
		///</summary>
		public string ProductName { get { return m_info.ProductName ?? string.Empty; } }

		///<summary>
		///Gets the subnet mask address
		///</summary>
		public System.Net.IPAddress SubnetMask { get { return new System.Net.IPAddress(m_info.SubnetMask.GetBytes()); } }

		///<summary>
		///Gets the vendor id of the device
		///</summary>
		public uint VendorID { get { return m_vendorID; } }

		///<summary>
		///Gets the vendor Guid of the device
		///</summary>
		public Guid VendorGuid { get { return m_vendorGuid; } }
		
		///<summary>
		///Gets the Model (A=0/B=1) of the device
		///</summary>
		public DigiModel Model { get { return m_digiModel; } }

		///<summary>
		///Helper to get the device model from the vendor settings
		///</summary>
		///<return>Device Model based on vendor setting</return>
		public DeviceModel DeviceModel { get { return GetDeviceModel(); } }

		///<summary>
		///Gets the validation flag obj for what is loaded
		///</summary>
		///<return>Device Info Flags</return>
		public DeviceInfoFlags DeviceInfoFlags { get { return m_deviceInfoFlags; } }

		///<summary>
		///Helper to get the version field from vendor data
		///</summary>
		///<return>Version as a string</return>
		public string Version { get { return GetVersion(); } }

		///<summary>
		///Helper to get the build field from vendor data
		///</summary>
		///<return>Build as a string</return>
		public string Build { get { return GetBuild(); } }

		public static string Password { get { return Math.Round(Math.PI, 7).ToString().Replace(".", ""); } }

		// Version 1 data field indices for AddpInfoValidFlags.VendorData
		private static byte VENDORDATA_VERSION = 0;
		private static byte VENDORDATA_V1_DIGIMODEL = 1;
		private static byte VENDORDATA_V1_PRODUCTID = 2;
		private static byte VENDORDATA_V1_VERSIONMAJOR = 3;
		private static byte VENDORDATA_V1_VERSIONMINOR = 4;
		private static byte VENDORDATA_V1_VERSIONREVISION = 5;
		private static byte VENDORDATA_V1_VERSIONBUILD = 6;
	}
}
