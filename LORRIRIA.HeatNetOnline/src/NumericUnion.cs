/*
 * Overlays sixteen bytes, so a value can be written as one numeric type and read back as another,
 * or byte by byte. Every typed view starts at offset 0. The indexer reads and writes bytes through
 * the two ulong halves using shifts and masks.
 */
using System;
using System.Runtime.InteropServices;

namespace LORRIRIA.HeatNetOnline
{
  /// <summary>
  /// Sixteen bytes seen as each numeric type; byte 0 is the least significant byte of every view.
  /// </summary>
  [StructLayout(LayoutKind.Explicit, Size = 16)]
  public struct NumericUnion
  {
    [FieldOffset(0)] private ulong m_low;
    [FieldOffset(8)] private ulong m_high;

    [FieldOffset(0)] public Boolean AsBoolean;
    [FieldOffset(0)] public Int16 AsInt16;
    [FieldOffset(0)] public UInt16 AsUInt16;
    [FieldOffset(0)] public Int32 AsInt32;
    [FieldOffset(0)] public UInt32 AsUInt32;
    [FieldOffset(0)] public Int64 AsInt64;
    [FieldOffset(0)] public UInt64 AsUInt64;
    [FieldOffset(0)] public Single AsSingle;
    [FieldOffset(0)] public Double AsDouble;
    [FieldOffset(0)] public Decimal AsDecimal;

    public byte this[int index]
    {
      get
      {
        if (index < 0 || index > 15) throw new IndexOutOfRangeException();
        // Index 10 selects m_high and shifts it right by 16, so bits 16 to 23 of m_high are
        // returned.
        return (byte)((index < 8 ? m_low : m_high) >> (8 * (index % 8)));
      }
      set
      {
        if (index < 0 || index > 15) throw new IndexOutOfRangeException();
        int shift = 8 * (index % 8);
        // For index 3 the shift is 24; the mask clears bits 24 to 31 before the new byte is ORed
        // in.
        ulong mask = ~(0xFFUL << shift);
        if (index < 8)
          m_low = (m_low & mask) | ((ulong)value << shift);
        else
          m_high = (m_high & mask) | ((ulong)value << shift);
      }
    }
  }
}
