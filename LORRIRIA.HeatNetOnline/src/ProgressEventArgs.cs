/*
 * Carries a completion percentage for progress events; the constructor rejects values outside 0 to
 * 100 inclusive, so 100 passes and 101 throws.
 */
using System;

namespace LORRIRIA.HeatNetOnline
{
	/// <summary>Contains data used for completion percentage</summary>
	public sealed class ProgressEventArgs : EventArgs
	{
		private int m_percentComplete = 0;

		public ProgressEventArgs(int percentComplete)
		{
			if (percentComplete < 0) throw new System.ArgumentException();
			if (percentComplete > 100) throw new System.ArgumentException();
			m_percentComplete = percentComplete;
		}

		public int PercentComplete { get { return m_percentComplete; } }
	}
}
