namespace LORRIRIA.Digi.Addp
{
	using System;
	using System.Diagnostics.CodeAnalysis;
	using System.Runtime.InteropServices;


	/// <summary>
	/// Encapsulates an ADDP Challenge structure.
	/// </summary>
	[SuppressMessage("Microsoft.Design", "CA1008:EnumsShouldHaveZeroValue",
		Justification = "AddpAdvisory does not need a zero value.")]
	public struct AddpChallenge
	{
		#region Instance members ----------------------------------------------

		/// <summary>
		/// Number of meaningful bytes in m_data; the array is always marshaled at its full fixed
		/// size.
		/// </summary>
		byte m_length;

		/// <summary>
		/// Marshaled inline as exactly ChallengeLength bytes; this field order must match the
		/// native layout.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = AddpClient.ChallengeLength, ArraySubType = UnmanagedType.U1)]
		byte[] m_data;

		#endregion

		#region Object Model --------------------------------------------------

		/// <summary>
		/// Deep copy; throws NullReferenceException if the source was default-constructed and has
		/// no array.
		/// </summary>
		public AddpChallenge(AddpChallenge challenge)
		{
			m_length = challenge.m_length;
			m_data = new byte[challenge.m_data.Length];
			for (int x = 0; x < m_data.Length; x++) m_data[x] = challenge.m_data[x];

		} // End ctor

		/// <summary>
		/// Returns the length of the challenge, in bytes.
		/// </summary>
		public byte Length
		{
			get { return m_length; }

		} // End Length

		/// <summary>
		/// Returns a copy of the challenge, in bytes.
		/// </summary>
		/// <returns></returns>
		public byte[] GetData()
		{
			// Clone keeps callers from changing the stored bytes; a default instance has a null
			// array and this throws.
			return (byte[]) m_data.Clone();
		}

		#endregion

	} // End struct AddpChallenge
}
