using System;
/// <summary>
/// Month, day, and time where the units have a 2 decimal digit representation
/// </summary>
namespace LORRIRIA.HeatNetOnline
{
	/// <summary>Represents a month, day, hour, minute, and second</summary>
	public sealed class MonthDayTime
	{
		#region fields 
		// Date format separator
		public const char DateSeparator = '/';

		// Time format separator
		public const char TimeSeparator = ':';

		// Acceptable values for properties
		public const int MinMonth = 1;
		public const int MaxMonth = 12;

		public const int MinDay = 1;
		public const int MaxDay = 31;

		public const int MinHour = 0;
		public const int MaxHour = 23;

		public const int MinMinute = 0;
		public const int MaxMinute = 59;

		public const int MinSecond = 0;
		public const int MaxSecond = 59;

		#endregion

		#region private fields

		/// <summary>
		/// These defaults make a new instance 01/01 00:00:00.
		/// </summary>
		private byte m_month = MinMonth;
		private byte m_day = MinDay;
		private byte m_hour = MinHour;
		private byte m_minute = MinMinute;
		private byte m_second = MinSecond;

		#endregion

		#region construction

        /// <summary>Default constructor</summary>
		public MonthDayTime()
		{
			m_month = MinMonth;
			m_day = MinDay;
			m_hour = MinHour;
			m_minute = MinMinute;
			m_second = MinSecond;
		}

        /// <summary>Constructor which takes month, day, time</summary>
        /// <param name="month">Range: (1 to 12)</param>
        /// <param name="day">Range: (1 to 31)</param>
        /// <param name="hour">Range: (0 to 23)</param>
        /// <param name="minute">Range: (0 to 59)</param>
        /// <param name="second">Range: (0 to 59)</param>
		public MonthDayTime(byte month, byte day, byte hour, byte minute, byte second)
		{
			// Each setter throws ArgumentException when its value is out of range. Day is checked
			// only against 1 to 31, not against the month's length, so 02/31 is accepted here
			// while TryParse rejects it.
			SetMonth(month);
			SetDay(day);
			SetHour(hour);
			SetMinute(minute);
			SetSecond(second);
		}

		/// <summary>Copy constructor</summary>
		/// <param name="mdt">Constructor argument</param>
		public MonthDayTime(MonthDayTime mdt)
		{
			// A null argument throws NullReferenceException.
			m_month = mdt.m_month;
			m_day = mdt.m_day;
			m_hour = mdt.m_hour;
			m_minute = mdt.m_minute;
			m_second = mdt.m_second;
		}

		#endregion

		#region parsing methods

		/// <summary>Converts a string to a MonthDayTime</summary>
		/// <param name="s">Input string</param>
		/// <returns>MonthDayTime</returns>
		public static MonthDayTime Parse(string s)
		{
			MonthDayTime mdt;
			// Malformed or out-of-range text throws ArgumentException; null throws
			// ArgumentNullException from TryParse.
			if (!TryParse(s, out mdt))
				throw new System.ArgumentException();
			return mdt;
		}

		/// <summary>Converts a string to a MonthDayTime</summary>
		/// <param name="s">Input string</param>
		/// <param name="result">Output object</param>
		/// <returns>True on success</returns>
		public static bool TryParse(string s, out MonthDayTime result)
		{
			// Null throws instead of returning false, unlike the other failures.
			if (s == null)
				throw new ArgumentNullException();

			result = null;

			// Remove extra whitespace 
			s = s.Trim();

			// Expected format is fields are separated by a single space
			// MM/DD hh:mm:ss
			string[] fields = s.Split(' ');
			// Splitting on a single space means "03/15 08:05:09" parses, but "03/15  08:05:09"
			// yields three fields and is rejected.
			if (fields.Length != 2)
				return false;

			string[] dateFields = fields[0].Split(DateSeparator);
			if (dateFields.Length != 2)
				return false;

			string[] timeFields = fields[1].Split(TimeSeparator);
			if (timeFields.Length != 3)
				return false;

			// Convert to real type
			byte month;
			// byte.TryParse rejects negative numbers and values above 255 before the range checks.
			// Single digits such as "3/5 8:5:9" are accepted.
			if (!byte.TryParse(dateFields[0], out month)) return false;

			byte day;
			if (!byte.TryParse(dateFields[1], out day)) return false;

			byte hour;
			if (!byte.TryParse(timeFields[0], out hour)) return false;

			byte minute;
			if (!byte.TryParse(timeFields[1], out minute)) return false;

			byte second;
			if (!byte.TryParse(timeFields[2], out second)) return false;

			// Range check
			if (month < MinMonth || month > MaxMonth) return false;
			if (day < MinDay || day > MaxDay) return false;
			if (hour < MinHour || hour > MaxHour) return false;
			if (minute < MinMinute || minute > MaxMinute) return false;
			if (second < MinSecond || second > MaxSecond) return false;

			// More range checking
			if (day > HeatNetCultureInfo.MonthMaxDays[month - 1]) return false;

			// Construct output
			result = new MonthDayTime(month, day, hour, minute, second);
			return true;
		}

		#endregion

		#region property setter helpers

		private void SetMonth(byte value)
		{
			if (value < MinMonth) throw new System.ArgumentException();
			if (value > MaxMonth) throw new System.ArgumentException();
			m_month = value;
		}

		private void SetDay(byte value)
		{
			if (value < MinDay) throw new System.ArgumentException();
			if (value > MaxDay) throw new System.ArgumentException();
			m_day = value;
		}

		private void SetHour(byte value)
		{
			if (value < MinHour) throw new System.ArgumentException();
			if (value > MaxHour) throw new System.ArgumentException();
			m_hour = value;
		}

		private void SetMinute(byte value)
		{
			if (value < MinMinute) throw new System.ArgumentException();
			if (value > MaxMinute) throw new System.ArgumentException();
			m_minute = value;
		}
		private void SetSecond(byte value)
		{
			if (value < MinSecond) throw new System.ArgumentException();
			if (value > MaxSecond) throw new System.ArgumentException();
			m_second = value;
		}
		#endregion

		#region properties

		public byte Month { get { return m_month; } set { SetMonth(value); } }

		public byte Day { get { return m_day; } set { SetDay(value); } }

		public byte Hour { get { return m_hour; } set { SetHour(value); } }

		public byte Minute { get { return m_minute; } set { SetMinute(value); } }

		public byte Second { get { return m_second; } set { SetSecond(value); } }

		#endregion

		#region Object overrides

		//-----------------------------------------------------------------------------
		// Override: ToString
		//-----------------------------------------------------------------------------

		public override string ToString()
		{
			// Arguments 0 and 1 are the separators and 2 to 6 are zero-padded fields. Month 3, day
			// 5, 8:05:09 gives "03/05 08:05:09", which TryParse reads back.
			return string.Format("{2:00}{0}{3:00} {4:00}{1}{5:00}{1}{6:00}", DateSeparator, TimeSeparator, m_month, m_day, m_hour, m_minute, m_second);
		}
		#endregion

		#region static fields

		public static readonly MonthDayTime MinValue = new MonthDayTime(MinMonth, MinDay, MinHour, MinMinute, MinSecond);

		/// <summary>
		/// MaxValue is 12/31 23:59:59 and MinValue is 01/01 00:00:00.
		/// </summary>
		public static readonly MonthDayTime MaxValue = new MonthDayTime(MaxMonth, MaxDay, MaxHour, MaxMinute, MaxSecond);

		#endregion
	}
}
