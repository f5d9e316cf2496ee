namespace LORRIRIA.Digi.Addp
{
	using System;
	using System.Net;
	using System.Runtime.InteropServices;
	using System.Text;

	/// <summary>
	/// Encapsulates an ADDP IPv4 address.
	/// </summary>
	[StructLayout(LayoutKind.Explicit)]
	public struct AddpIPAddress
	{
		#region Instance members -------------------------------------------

		[FieldOffset(0)]
		byte m_byte1;

		[FieldOffset(1)]
		byte m_byte2;

		[FieldOffset(2)]
		byte m_byte3;

		[FieldOffset(3)]
		byte m_byte4;

		[FieldOffset(0)]
		uint m_address;
		
		#endregion

		#region Object Model --------------------------------------------------

		/// <summary>
		/// Initializes an AddpIPAddress object.
		/// </summary>
		/// <param name="address"></param>
		public AddpIPAddress(uint address)
		{
			// Every field must be assigned in a struct constructor; the byte fields are zeroed
			// first and then replaced by the uint that overlays them.
			m_byte1 = 0;
			m_byte2 = 0;
			m_byte3 = 0;
			m_byte4 = 0;
			m_address = address;

		} // End ctor

		/// <summary>
		/// Initializes an AddpIPAddress object.
		/// </summary>
		public AddpIPAddress(string address)
		{
			byte[] bytes = new byte[4];
			string[] octets = address.Split('.');
			if (octets.Length != bytes.Length) throw new FormatException();
			for (int x = 0; x < bytes.Length; x++)
			{
				// Convert throws FormatException on non-numeric text and OverflowException for
				// values above 65535; 256–65535 are caught by the check below.
				UInt16 octet = Convert.ToUInt16(octets[x]);
				if (octet > 255) throw new FormatException();
				bytes[x] = (byte) octet;
			}

			// Zeroed first only to satisfy definite assignment; the byte writes that follow set
			// the value.
			m_address = 0;
			m_byte1 = bytes[0];
			m_byte2 = bytes[1];
			m_byte3 = bytes[2];
			m_byte4 = bytes[3];

		} // End ctor

		/// <summary>
		/// Initializes an AddpIPAddress object.
		/// </summary>
		public AddpIPAddress(byte byte1, byte byte2, byte byte3, byte byte4)
		{
			m_address = 0;
			m_byte1 = byte1;
			m_byte2 = byte2;
			m_byte3 = byte3;
			m_byte4 = byte4;

		} // End ctor

		/// <summary>
		/// Initializes an AddpIPAddress object.
		/// </summary>
		public AddpIPAddress(byte[] bytes)
		{
			if (bytes == null) throw new ArgumentNullException();
			if (bytes.Length != 4) throw new ArgumentException();
			
			m_address = 0;
			m_byte1 = bytes[0];
			m_byte2 = bytes[1];
			m_byte3 = bytes[2];
			m_byte4 = bytes[3];

		} // End ctor

		/// <summary>
		/// Initializes an AddpIPAddress object.
		/// </summary>
		public AddpIPAddress(AddpIPAddress ip)
		{
			// The uint and the bytes share storage, so copying both writes the same bytes twice.
			m_address = ip.m_address;
			m_byte1 = ip.m_byte1;
			m_byte2 = ip.m_byte2;
			m_byte3 = ip.m_byte3;
			m_byte4 = ip.m_byte4;

		} // End ctor

		/// <summary>
		/// Initializes an AddpIPAddress object.
		/// </summary>
		public AddpIPAddress(IPAddress address)
		{
			if (address == null) throw new ArgumentNullException();
			if (address.AddressFamily != System.Net.Sockets.AddressFamily.InterNetwork) throw new ArgumentException();
			// The byte order is network order, matching the octet order of the string constructor.
			byte[] bytes = address.GetAddressBytes();

			m_address = 0;
			m_byte1 = bytes[0];
			m_byte2 = bytes[1];
			m_byte3 = bytes[2];
			m_byte4 = bytes[3];

		} // End ctor

		/// <summary>
		/// Returns a copy of the AddpIPAddress as a byte array.
		/// </summary>
		/// <returns></returns>
		public byte[] GetBytes()
		{
			byte[] bytes = new byte[4];
			bytes[0] = m_byte1;
			bytes[1] = m_byte2;
			bytes[2] = m_byte3;
			bytes[3] = m_byte4;
			return bytes;
		}
		
		public uint Address
		{
			get { return m_address; }
			set { m_address = value; }

		} // End Address

		/// <summary>
		/// Returns a string representation of this object.
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return string.Format("{0}.{1}.{2}.{3}", m_byte1, m_byte2, m_byte3, m_byte4);
		}

		/// <summary>
		/// Converts an AddpIPAddress to an IPAddress implicitly.
		/// </summary>
		public static implicit operator IPAddress(AddpIPAddress address)
		{
			// The bytes are in octet order, so this keeps the dotted form.
			return new IPAddress(address.GetBytes());
		}
		
		#endregion
	} // End struct AddpIPAddress
}
