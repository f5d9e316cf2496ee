using System;

namespace LORRIRIA.HeatNetOnline.Browser
{
	/// <summary>
	/// A time zone as the device stores it: offsets in seconds and DST start and end as text, taken
	/// from the adjustment rule in force now.
	/// </summary>
	public sealed class DeviceTimeZoneInfo
	{
		public enum DSTTimeMode : byte
		{
			None = 0,
			Fixed = 1,
			Floating = 2,
		}

		/// <summary>
		/// A DST start or end time in the text form the time editors parse.
		/// </summary>
		public sealed class DSTTime
		{
			internal DSTTime(string value)
			{
				Value = value;
			}

			public string Value { get; private set; }

			public override string ToString()
			{
				return Value;
			}
		}

		public DeviceTimeZoneInfo(TimeZoneInfo info)
		{
			if (info == null) throw new ArgumentNullException();

			Name = info.DisplayName;
			ZoneEnabled = true;
			ZoneOffset = (int)info.BaseUtcOffset.TotalSeconds;
			DSTMode = DSTTimeMode.None;
			DSTStartTime = new DSTTime(string.Empty);
			DSTEndTime = new DSTTime(string.Empty);

			// Some runtimes split the years into one rule per daylight period with standard-time
			// rules between them, so the rule in force is the first daylight rule not yet ended.
			TimeZoneInfo.AdjustmentRule rule = null;
			DateTime today = DateTime.Today;
			if (info.SupportsDaylightSavingTime)
			{
				foreach (TimeZoneInfo.AdjustmentRule candidate in info.GetAdjustmentRules())
				{
					if (candidate.DateEnd < today || candidate.DaylightDelta == TimeSpan.Zero) continue;
					if (rule == null || candidate.DateStart < rule.DateStart) rule = candidate;
				}
			}

			if (rule != null)
			{
				// A fixed-date rule that covers a single daylight period stands for the weekday of
				// the month it falls on, as the runtime writes out a recurring rule year by year.
				bool perPeriod = (rule.DateEnd - rule.DateStart).TotalDays < 366;
				bool floating = perPeriod || !rule.DaylightTransitionStart.IsFixedDateRule;

				DSTEnabled = true;
				DSTOffset = (int)rule.DaylightDelta.TotalSeconds;
				DSTMode = floating ? DSTTimeMode.Floating : DSTTimeMode.Fixed;
				DSTStartTime = new DSTTime(FormatTransition(rule.DaylightTransitionStart, rule.DateStart.Year, floating));
				DSTEndTime = new DSTTime(FormatTransition(rule.DaylightTransitionEnd, rule.DateEnd.Year, floating));
			}
		}

		private static string FormatTransition(TimeZoneInfo.TransitionTime time, int year, bool floating)
		{
			TimeSpan t = time.TimeOfDay.TimeOfDay;
			if (t.Seconds == 59) t = t.Add(TimeSpan.FromSeconds(1));
			if (t.Days > 0) t = t.Subtract(TimeSpan.FromDays(1));
			byte hour = (byte)t.Hours, minute = (byte)t.Minutes, second = (byte)t.Seconds;

			if (!floating)
				return new MonthDayTime((byte)time.Month, (byte)time.Day, hour, minute, second).ToString();

			int week = time.Week;
			DayOfWeek day = time.DayOfWeek;
			if (time.IsFixedDateRule)
			{
				day = new DateTime(year, time.Month, time.Day).DayOfWeek;
				week = (time.Day + 7 > DateTime.DaysInMonth(year, time.Month)) ? MonthWeekDayTime.MaxWeek : (time.Day - 1) / 7 + 1;
			}
			return new MonthWeekDayTime((byte)time.Month, (byte)week, (byte)day, hour, minute, second).ToString();
		}

		/// <summary>
		/// Start and end text is compared in the editors' own format, so "3,2,0 2:00:00" and
		/// "03,2,0 02:00:00" give the same key.
		/// </summary>
		private static string NormalizeTime(DSTTimeMode mode, string text)
		{
			text = text ?? string.Empty;
			MonthDayTime fixedTime;
			MonthWeekDayTime floatingTime;
			if (mode == DSTTimeMode.Fixed && MonthDayTime.TryParse(text, out fixedTime)) return fixedTime.ToString();
			if (mode == DSTTimeMode.Floating && MonthWeekDayTime.TryParse(text, out floatingTime)) return floatingTime.ToString();
			return text.Trim();
		}

		public static string GenerateKey(bool zoneEnabled, int zoneOffset, bool dstEnabled, DSTTimeMode dstMode, int dstOffset, string dstStart, string dstEnd)
		{
			return string.Format("{0}|{1}|{2}|{3}|{4}|{5}|{6}", zoneEnabled ? 1 : 0, zoneOffset, dstEnabled ? 1 : 0, (byte)dstMode, dstOffset,
				NormalizeTime(dstMode, dstStart), NormalizeTime(dstMode, dstEnd));
		}

		public string Name { get; private set; }
		public bool ZoneEnabled { get; private set; }
		public int ZoneOffset { get; private set; }
		public bool DSTEnabled { get; private set; }
		public DSTTimeMode DSTMode { get; private set; }
		public int DSTOffset { get; private set; }
		public DSTTime DSTStartTime { get; private set; }
		public DSTTime DSTEndTime { get; private set; }

		public string Key
		{
			get { return GenerateKey(ZoneEnabled, ZoneOffset, DSTEnabled, DSTMode, DSTOffset, DSTStartTime.Value, DSTEndTime.Value); }
		}
	}
}
