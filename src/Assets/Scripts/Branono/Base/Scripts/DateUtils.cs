/*
 * Converts between DateTime and Unix timestamps counted in whole seconds from the UTC epoch.
 */
using System;

namespace Branono
{
	public static class DateUtils
	{
		public static DateTime GetUnixEpoch()
		{
			return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		}

		public static long TimeStamp()
		{
			return TimeStamp(DateTime.UtcNow);
		}

		public static long TimeStamp(DateTime date)
		{
			// The cast truncates toward zero: 1.9 seconds after the epoch gives 1. Subtraction
			// ignores DateTimeKind, so a local time is counted as if it were UTC.
			return (long)(date - GetUnixEpoch()).TotalSeconds;
		}

		public static DateTime UnixTimeStampToDateTime(long timeStamp)
		{
			return GetUnixEpoch().AddSeconds(timeStamp);
		}
	}
}
