using System.Threading;

namespace LORRIRIA.HeatNetOnline
{
  /// <summary>
  /// A boolean flag shared between a worker thread and the UI thread.
  /// </summary>
  public sealed class ThreadSafeFlag
  {
    private int m_value;

    public ThreadSafeFlag(bool value)
    {
      m_value = value ? 1 : 0;
    }

    public void Set()
    { Value = true; }

    public void Clear()
    { Value = false; }

    public bool Value
    {
      get { return Volatile.Read(ref m_value) != 0; }
      set { Interlocked.Exchange(ref m_value, value ? 1 : 0); }
    }

    public static implicit operator bool(ThreadSafeFlag flag)
    { return flag.Value; }
  }
}
