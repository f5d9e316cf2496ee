namespace LORRIRIA.Digi.Addp
{
	using System;

	/// <summary>
	/// An exception thrown when something very bad has happened with ADDP.
	/// </summary>
	public class AddpException : ApplicationException
	{
		#region Instance members ------------------------------------------

		/// <summary>
		/// The ADDP error code captured when the exception was built; Error returns it.
		/// </summary>
		AddpError m_error;

		#endregion

		public AddpException(AddpError error, string message)
			: base(message)
		{
			m_error = error;
		}

		public AddpException(AddpError error, string message, Exception innerException) 
			: base(message, innerException) 
		{
			m_error = error;
		}

		public AddpError Error { get { return m_error; } }
	}
}
