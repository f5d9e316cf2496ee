/*
 * Supplies en-US date and time formatting, fetched once in the static constructor, and a table of
 * the longest possible length of each month.
 */
using System.Globalization;

namespace LORRIRIA.HeatNetOnline
{
	public static class HeatNetCultureInfo
	{
		private const string			CultureName				= "en-US";
		private static readonly
		DateTimeFormatInfo				m_dateTimeFormatInfo	= null;
		/// <summary>
		/// Indexed by month minus one, so January is entry 0. February holds 29 so that leap years
		/// fit.
		/// </summary>
		public  static readonly
		int[]							MonthMaxDays			= new int[]{ 31, 29, 31, 30, 31, 30, 31, 31, 30, 31, 30, 31 };

		static HeatNetCultureInfo()
		{
			m_dateTimeFormatInfo = CultureInfo.GetCultureInfo(HeatNetCultureInfo.CultureName).DateTimeFormat;
		}

		public static DateTimeFormatInfo DateTimeFormatInfo
		{
			get { return m_dateTimeFormatInfo; }
		}
	}
}
