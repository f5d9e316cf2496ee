/*
 * Opens the Simple MAPI send dialog with subject and body filled in and returns the raw MAPI
 * result code, which GetErrorMessage only wraps in a sentence.
 */
using System;
using System.Runtime.InteropServices;

namespace LORRIRIA.HeatNetOnline.Browser
{
	/// <summary>
	/// Sends mail through the system's Simple MAPI client, with its send dialog.
	/// </summary>
	internal sealed class MapiMail
	{
		private const int MAPI_LOGON_UI = 0x00000001;
		private const int MAPI_DIALOG = 0x00000008;

		/// <summary>
		/// Field order and Ansi strings must match the native message layout that MAPISendMail
		/// reads.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
		private class MapiMessage
		{
			public int Reserved;
			public string Subject;
			public string NoteText;
			public string MessageType;
			public string DateReceived;
			public string ConversationID;
			public int Flags;
			public IntPtr Originator;
			public int RecipCount;
			public IntPtr Recips;
			public int FileCount;
			public IntPtr Files;
		}

		[DllImport("MAPI32.DLL", CharSet = CharSet.Ansi)]
		private static extern int MAPISendMail(IntPtr session, IntPtr hwnd, MapiMessage message, int flags, int reserved);

		public int SendPopup(string subject, string body)
		{
			MapiMessage message = new MapiMessage();
			message.Subject = subject;
			message.NoteText = body;
			// No session or parent window is passed; the flags let MAPI log on with its own UI and
			// show its dialog.
			return MAPISendMail(IntPtr.Zero, IntPtr.Zero, message, MAPI_LOGON_UI | MAPI_DIALOG, 0);
		}

		public string GetErrorMessage(int code)
		{
			return string.Format("MAPI error {0}.", code);
		}
	}
}
