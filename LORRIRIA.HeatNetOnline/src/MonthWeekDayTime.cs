/*
 * Holds a recurring point in the year, given as month, week of the month, weekday and time of day.
 * The six-argument constructor and the public properties send every value through private setters
 * that throw ArgumentException when a value is out of range. Text comes in through TryParse or
 * Parse and goes out through ToString in the form "month,week,weekday hour:minute:second", and the
 * two directions read each other's output. MinValue and MaxValue are built from the range
 * constants.
 */
using System;

namespace LORRIRIA.HeatNetOnline
{
	public sealed class MonthWeekDayTime
	{
		public const char DateSeparator = ',';
		public const char TimeSeparator = ':';

		public const int	MinMonth	= 1;
		public const int	MaxMonth	= 12;
		public const int	MinWeek		= 1;
		public const int	MaxWeek		= 5;
		public const int	MinWeekDay	= 0;
		public const int	MaxWeekDay	= 6;
		public const int	MinHour		= 0;
		public const int	MaxHour		= 23;
		public const int	MinMinute	= 0;
		public const int	MaxMinute	= 59;
		public const int	MinSecond	= 0;
		public const int	MaxSecond	= 59;

		/// <summary>
		/// Each field initializer sets the lowest valid value of its part, so a new instance
		/// already equals MinValue. The parameterless constructor does not assign m_week and relies
		/// on this initializer.
		/// </summary>
		private byte		m_month		= MinMonth;
		private byte		m_week		= MinWeek;
		private byte		m_weekday	= MinWeekDay;
		private byte		m_hour		= MinHour;
		private byte		m_minute	= MinMinute;
		private byte		m_second	= MinSecond;

		public MonthWeekDayTime()
		{
			this.m_month	= MinMonth;
			this.m_weekday	= MinWeekDay;
			this.m_hour		= MinHour;
			this.m_minute	= MinMinute;
			this.m_second	= MinSecond;
		}
		public MonthWeekDayTime(byte month, byte week, byte day, byte hour, byte minute, byte second)
		{
			this.SetMonth(month);
			this.SetWeek(week);
			this.SetWeekDay(day);
			this.SetHour(hour);
			this.SetMinute(minute);
			this.SetSecond(second);
		}
		/// <summary>
		/// Copies the fields directly without running the range checks again. The source can only
		/// hold values that already passed those checks. A null argument raises
		/// NullReferenceException.
		/// </summary>
		public MonthWeekDayTime(MonthWeekDayTime mwdt)
		{
			this.m_month	= mwdt.m_month;
			this.m_week		= mwdt.m_week;
			this.m_weekday	= mwdt.m_weekday;
			this.m_hour		= mwdt.m_hour;
			this.m_minute	= mwdt.m_minute;
			this.m_second	= mwdt.m_second;
		}

		/// <summary>
		/// Throws ArgumentException when the text is malformed or out of range. A null string
		/// raises ArgumentNullException from TryParse.
		/// </summary>
		public static MonthWeekDayTime Parse(string s)
		{
			MonthWeekDayTime result;
			if(!TryParse(s, out result))
				throw new ArgumentException();
			return result;
		}
		/// <summary>
		/// A null string throws instead of returning false. Any other bad input returns false and
		/// leaves result null.
		/// </summary>
		public static bool TryParse(string s, out MonthWeekDayTime result)
		{
			if(s == null)
				throw new ArgumentNullException();
			result	= null;
			s		= s.Trim();
			// Splitting on a single space means two spaces between the date and the time give
			// three fields, which fails the count check.
			string[] fields	= s.Split(' ');
			if(fields.Length != 2)
				return false;
			string[] dateFields	= fields[0].Split(MonthWeekDayTime.DateSeparator);
			if(dateFields.Length != 3)
				return false;
			string[] timeFields	= fields[1].Split(MonthWeekDayTime.TimeSeparator);
			if(timeFields.Length != 3)
				return false;

			byte month;
			byte week;
			byte day;
			byte hour;
			byte minute;
			byte second;

			// Each part must parse as a byte, so negative numbers or numbers above 255 fail here,
			// before the range checks below.
			if(!byte.TryParse(dateFields[0], out month))
				return false;
			if(!byte.TryParse(dateFields[1], out week))
				return false;
			if(!byte.TryParse(dateFields[2], out day))
				return false;
			if(!byte.TryParse(timeFields[0], out hour))
				return false;
			if(!byte.TryParse(timeFields[1], out minute))
				return false;
			if(!byte.TryParse(timeFields[2], out second))
				return false;
			// Example: "3,5,0 2:00:00" passes every check and builds month 3, week 5, weekday 0
			// and the time 02:00:00.
			if(month < MonthWeekDayTime.MinMonth || month > MonthWeekDayTime.MaxMonth)
				return false;
			if(week < MonthWeekDayTime.MinWeek || week > MonthWeekDayTime.MaxWeek)
				return false;
			if(day < MonthWeekDayTime.MinWeekDay || day > MonthWeekDayTime.MaxWeekDay)
				return false;
			if(hour < MonthWeekDayTime.MinHour || hour > MonthWeekDayTime.MaxHour)
				return false;
			if(minute < MonthWeekDayTime.MinMinute || minute > MonthWeekDayTime.MaxMinute)
				return false;
			if(second < MonthWeekDayTime.MinSecond || second > MonthWeekDayTime.MaxSecond)
				return false;
			if(day > HeatNetCultureInfo.MonthMaxDays[month - 1])
				return false;

			// Every range was checked above, so the setters inside this constructor do not throw
			// here.
			result = new MonthWeekDayTime(month, week, day, hour, minute, second);
			return true;
		}

		/// <summary>
		/// Each setter rejects an out-of-range value with ArgumentException and leaves the stored
		/// field unchanged.
		/// </summary>
		private void SetMonth(byte value)
		{
			if(value < MonthWeekDayTime.MinMonth)
				throw new ArgumentException();
			if(value > MonthWeekDayTime.MaxMonth)
				throw new ArgumentException();
			this.m_month	= value;
		}
		private void SetWeek(byte value)
		{
			if(value < MonthWeekDayTime.MinWeek)
				throw new ArgumentException();
			if(value > MonthWeekDayTime.MaxWeek)
				throw new ArgumentException();
			this.m_week	= value;
		}
		private void SetWeekDay(byte value)
		{
			if(value < MonthWeekDayTime.MinWeekDay)
				throw new ArgumentException();
			if(value > MonthWeekDayTime.MaxWeekDay)
				throw new ArgumentException();
			this.m_weekday	= value;
		}
		private void SetHour(byte value)
		{
			if(value < MonthWeekDayTime.MinHour)
				throw new ArgumentException();
			if(value > MonthWeekDayTime.MaxHour)
				throw new ArgumentException();
			this.m_hour	= value;
		}
		private void SetMinute(byte value)
		{
			if(value < MonthWeekDayTime.MinMinute)
				throw new ArgumentException();
			if(value > MonthWeekDayTime.MaxMinute)
				throw new ArgumentException();
			this.m_minute	= value;
		}
		private void SetSecond(byte value)
		{
			if(value < MonthWeekDayTime.MinSecond)
				throw new ArgumentException();
			if(value > MonthWeekDayTime.MaxSecond)
				throw new ArgumentException();
			this.m_second	= value;
		}

		public byte Month
		{
			get { return this.m_month; }
			set { this.SetMonth(value); }
		}
		public byte Week
		{
			get { return this.m_week; }
			set { this.SetWeek(value); }
		}
		public byte WeekDay
		{
			get { return this.m_weekday; }
			set { this.SetWeekDay(value); }
		}
		public byte Hour
		{
			get { return this.m_hour; }
			set { this.SetHour(value); }
		}
		public byte Minute
		{
			get { return this.m_minute; }
			set { this.SetMinute(value); }
		}
		public byte Second
		{
			get { return this.m_second; }
			set { this.SetSecond(value); }
		}

		/// <summary>
		/// Month, hour, minute and second are padded to two digits, and week and weekday to one.
		/// The example above prints as "03,5,0 02:00:00", and TryParse reads that back to the same
		/// values.
		/// </summary>
		public override string ToString()
		{
			return string.Format
			(
				"{2:00}{0}{3:0}{0}{4:0} {5:00}{1}{6:00}{1}{7:00}",
				MonthWeekDayTime.DateSeparator,
				MonthWeekDayTime.TimeSeparator,
				this.m_month,
				this.m_week,
				this.m_weekday,
				this.m_hour,
				this.m_minute,
				this.m_second
			);
		}

		/// <summary>
		/// Both instances are built through the checked constructor, so MaxValue prints as "12,5,6
		/// 23:59:59".
		/// </summary>
		public static readonly MonthWeekDayTime	MinValue = new MonthWeekDayTime(MinMonth, MinWeek, MinWeekDay, MinHour, MinMinute, MinSecond);
		public static readonly MonthWeekDayTime	MaxValue = new MonthWeekDayTime(MaxMonth, MaxWeek, MaxWeekDay, MaxHour, MaxMinute, MaxSecond);
	}
}
