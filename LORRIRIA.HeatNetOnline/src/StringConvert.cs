/*
 * Parses text as an int; null, non-numeric or out-of-range text gives defaultValue.
 */
namespace LORRIRIA.HeatNetOnline
{
  public static class StringConvert
  {
    public static int ToIntDefault(string value, int defaultValue)
    {
      int result;
      return int.TryParse(value, out result) ? result : defaultValue;
    }
  }
}
