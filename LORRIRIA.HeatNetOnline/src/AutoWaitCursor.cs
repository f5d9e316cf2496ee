using System.Windows.Forms;

namespace LORRIRIA.HeatNetOnline
{
	/// <summary>Sets the cursor to an animated hour glass and resets the cursor back when complete</summary>
	public class AutoWaitCursor : AutoCursor
	{
		/// <summary>Constructs an <see cref="AutoCursor"/> using the WaitCursor for a control</summary>
		/// <param name="control">The target control</param>
		public AutoWaitCursor(Control control) : base(control, Cursors.WaitCursor)
		{
		}
	}
}
