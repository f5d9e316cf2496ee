namespace LORRIRIA.Digi.Addp
{
	using System;
	using System.Diagnostics.CodeAnalysis;
	using System.Linq;
	using System.Text;
	using System.Runtime.InteropServices;

	/// <summary>
	///	Encapsulates an ADDP MAC address as a structure.
	/// </summary>
	/// <remarks>
	/// MAC addresses are 48-bit values identifying a network interface on a TCP/IP network.
	/// On Ethernet networks, the MAC address represents a node on the network.
	/// </remarks>
	[StructLayout(LayoutKind.Sequential)]
	[SuppressMessage("Microsoft.Design", "CA1008:EnumsShouldHaveZeroValue",
		Justification = "AddpMacAddress does not need a zero value.")]
	public struct AddpMACAddress
	{
		#region Instance members ----------------------------------------------
		
		/// <summary>
		/// Marshaled inline as exactly six bytes; a default instance holds a null array until
		/// InitializeIfNeeded runs.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = AddpClient.MACAddressLength, ArraySubType = UnmanagedType.U1)]
		byte[] m_bytes;
		
		#endregion

		#region Object Model --------------------------------------------------

		/// <summary>
		/// Initializes an AddpMACAddress object.
		/// </summary>
		/// <param name="mac"></param>
		public AddpMACAddress(string mac)
		{
			// Allocated before the null check because a struct constructor must assign every field
			// before throwing.
			m_bytes = new byte[AddpClient.MACAddressLength];

			if (mac == null) throw new ArgumentNullException();
			string[] octets = mac.Split(':');
			if (octets.Length != m_bytes.Length) throw new FormatException();
			for (int x = 0; x < m_bytes.Length; x++)
			{
				// Each octet is parsed as hex, e.g. "00:40:9D:1A:2B:3C"; an empty or non-hex part
				// throws.
				UInt16 octet = Convert.ToUInt16(octets[x], 0x10);
				if (octet > 255) throw new FormatException();
				m_bytes[x] = (byte) octet;
			}
		}

		/// <summary>
		/// Initializes an AddpMACAddress object.
		/// </summary>
		public AddpMACAddress(byte[] bytes)
		{
			if (bytes == null) throw new ArgumentNullException();
			if (bytes.Length != AddpClient.MACAddressLength) throw new ArgumentException();

			m_bytes = new byte[AddpClient.MACAddressLength];
			for (int x = 0; x < m_bytes.Length; x++) m_bytes[x] = bytes[x];

		} // End ctor

		/// <summary>
		/// Initializes an AddpMACAddress object.
		/// </summary>
		public AddpMACAddress(byte byte1, byte byte2, byte byte3, byte byte4, byte byte5, byte byte6)
		{
			m_bytes = new byte[AddpClient.MACAddressLength];
			m_bytes[0] = byte1;
			m_bytes[1] = byte2;
			m_bytes[2] = byte3;
			m_bytes[3] = byte4;
			m_bytes[4] = byte5;
			m_bytes[5] = byte6;

		} // End ctor

		/// <summary>
		/// Initializes an AddpMACAddress object.
		/// </summary>
		public AddpMACAddress(AddpMACAddress mac)
		{
			m_bytes = new byte[AddpClient.MACAddressLength];

			// A default source with a null array yields an all-zero address instead of throwing.
			if (mac.m_bytes != null)
			{
				for (int x = 0; x < m_bytes.Length; x++)
				{
					m_bytes[x] = mac.m_bytes[x];
				}
			}

		} // End ctor

		private void InitializeIfNeeded()
		{
			// Lets a default instance act as an all-zero address; the change is made on this copy
			// of the struct only.
			if (m_bytes == null)
			{
				m_bytes = new byte[AddpClient.MACAddressLength];
			}
		}

		/// <summary>
		/// Returns a copy of the AddpMACAddress as a byte array.
		/// </summary>
		/// <returns></returns>
		public byte[] GetBytes()
		{
			InitializeIfNeeded();
			byte[] bytes = new byte[m_bytes.Length];
			for (int x = 0; x < bytes.Length; x++) bytes[x] = m_bytes[x];
			return bytes;
		}

		/// <summary>
		/// Returns the object available as a string.
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			InitializeIfNeeded();
			StringBuilder result = new StringBuilder(20);
			for (int x = 0; x < m_bytes.Length; x++)
			{
				byte b = m_bytes[x];
				if (x > 0) result.Append(':');
				// Uppercase two-digit hex, so the output parses back through the string
				// constructor.
				result.Append(b.ToString("X2"));
			}
			return result.ToString();
		}
		
		#endregion
	} // End struct AddpMACAddress
}
