namespace LORRIRIA.Digi.Addp
{
	using System;
	using System.Diagnostics.CodeAnalysis;
	using System.Runtime.InteropServices;


	/// <summary>
	/// Encapsulates an ADDP VendorData structure.
	/// </summary>
	[SuppressMessage("Microsoft.Design", "CA1008:EnumsShouldHaveZeroValue",
		Justification = "AddpVendorData does not need a zero value.")]
	public struct AddpVendorData
	{
		#region Instance members ----------------------------------------------

		/// <summary>
		/// Number of meaningful bytes in m_data; GetData still returns the full fixed-size array.
		/// </summary>
		byte m_length;

		/// <summary>
		/// Marshaled inline as exactly VendorDataLength bytes, so this field's size is part of the
		/// DeviceInfo layout.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = AddpClient.VendorDataLength, ArraySubType = UnmanagedType.U1)]
		byte[] m_data;

		#endregion

		#region Object Model --------------------------------------------------

		public AddpVendorData(AddpVendorData data)
		{
			m_length = data.m_length;
			// Deep copy; throws NullReferenceException when the source has no array.
			m_data = new byte[data.m_data.Length];
			for (int x = 0; x < m_data.Length; x++) m_data[x] = data.m_data[x];
		}

		/// <summary>
		/// Returns the length of the arbitrary vendor data response embedded in
		/// the ADDP packet.
		/// </summary>
		public byte Length
		{
			get { return m_length; }
		}

		/// <summary>
		/// Returns the contents of the arbitrary vendor data response embedded in
		/// the ADDP packet as a copy.
		/// </summary>
		/// <returns></returns>
		public byte[] GetData()
		{
			// A default instance has a null array and this throws NullReferenceException.
			return (byte[]) m_data.Clone();
		}

		#endregion
	} // End struct AddpVendorData
}
