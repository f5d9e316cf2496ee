using System.Windows.Forms;

namespace LORRIRIA.HeatNetOnline
{
	/// <summary>Sets the cursor for a control and reset it back when complete</summary>
	/// <remarks>The IDisposable pattern with destructor is overkill for this class.  It is here
	/// to prove code correctness and makes calling code look more familiar for similar usage.</remarks>
	public class AutoCursor : System.IDisposable
	{
		private Control m_control;
		private Cursor m_oldCursor = Cursors.Default;
		private bool m_changed = false;
		private bool m_disposed = false;

		public AutoCursor(Control control, Cursor cursor)
		{
			if (control == null) throw new System.ArgumentNullException();

			m_control = control;
			// The old cursor is captured before any change so Cleanup can restore it; restoring
			// happens only when this constructor actually changed the cursor.
			m_oldCursor = m_control.Cursor;
			if (!m_control.Cursor.Equals(cursor))
			{
				m_changed = true;
				m_control.Cursor = cursor;
			}
		}

		~AutoCursor()
		{
			Cleanup();
		}

		private void Cleanup()
		{
			if (m_changed)
			{
				m_control.Cursor = m_oldCursor;
				m_changed = false;
			}
		}

		#region IDisposable Members

		/// <summary>
		/// Implemented explicitly, so callers dispose through IDisposable, as in a using block. A
		/// second call returns early and does nothing.
		/// </summary>
		void System.IDisposable.Dispose()
		{
			if (m_disposed) return;
			Cleanup();
			m_disposed = true;
			System.GC.SuppressFinalize(this); // No need for finalizer, no unmanaged objects
		}

		#endregion
	}
}
