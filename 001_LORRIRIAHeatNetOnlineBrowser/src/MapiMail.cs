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

		private static readonly string[] ErrorMessages =
		{
			"OK", "User aborted.", "General MAPI failure.", "MAPI login failure.", "Disk full.",
			"Insufficient memory.", "Access denied.", "-unknown-", "Too many sessions.",
			"Too many files were specified.", "Too many recipients were specified.",
			"A specified attachment was not found.", "Attachment open failure.",
			"Attachment write failure.", "Unknown recipient.", "Bad recipient type.", "No messages.",
			"Invalid message.", "Text too large.", "Invalid session.", "Type not supported.",
			"A recipient was specified ambiguously.", "Message in use.", "Network failure.",
			"Invalid edit fields.", "Invalid recipients.", "Not supported."
		};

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
			return MAPISendMail(IntPtr.Zero, IntPtr.Zero, message, MAPI_LOGON_UI | MAPI_DIALOG, 0);
		}

		public string GetErrorMessage(int code)
		{
			if (code >= 0 && code < ErrorMessages.Length) return ErrorMessages[code];
			return string.Format("MAPI error {0}.", code);
		}
	}
}
