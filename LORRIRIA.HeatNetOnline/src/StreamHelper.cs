/*
 * Extension helpers: BytesLeft returns stream length minus position, which needs a seekable
 * stream; Write writes the whole array.
 */
using System.IO;

namespace LORRIRIA.HeatNetOnline
{
  public static class StreamHelper
  {
    public static long BytesLeft(this BinaryReader reader)
    {
      return reader.BaseStream.Length - reader.BaseStream.Position;
    }

    public static void Write(this MemoryStream stream, byte[] bytes)
    { stream.Write(bytes, 0, bytes.Length); }
  }
}
