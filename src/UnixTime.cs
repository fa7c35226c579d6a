using System;
using System.Reflection;

namespace Reason.rsTime;

public static class UnixTime
{
    [Obfuscation(Exclude = true)]
    public enum Unit
    {
        /// <summary>Seconds Unit type</summary>
        SECONDS,
        /// <summary>Milliseconds Unit Type</summary>
        MILLISECONDS,
    }

    /// <summary>
    /// Convert from a date to unix timestamp
    /// </summary>
    /// <param name="date">The date to convert</param>
    /// <param name="unit">seconds or milliseconds
    /// Default: seconds</param>
    /// <returns>Unix timestamp representing the given date</returns>
    public static long FromDate(DateTime date, Unit unit = Unit.SECONDS)
    {
        // Local and Unspecified dates are both treated as local time and shifted to UTC first, so
        // the subtraction from the UTC epoch is correct.
        if (date.Kind != DateTimeKind.Utc)
        {
            date = date.ToUniversalTime();
        }

        TimeSpan difference = date - Epoch(DateTimeKind.Utc);
        double result = unit == Unit.SECONDS ? difference.TotalSeconds : difference.TotalMilliseconds;
        // Dates before the epoch give a negative difference, which is clamped to 0, so FromDate
        // never returns a negative timestamp. The cast truncates toward zero, so 1.9 seconds
        // becomes 1.
        return (long)Math.Max(0, result);
    }

    /// <summary>
    /// Convert from a unix timestamp to a date
    /// </summary>
    /// <param name="timestamp">The unix time to convert</param>
    /// <param name="kind">Utc or Local of the requested date</param>
    /// <param name="unit">seconds or milliseconds
    ///     Default: seconds</param>
    /// <returns>Date representing the given unix timestamp</returns>
    public static DateTime ToDate(long timestamp, DateTimeKind kind, Unit unit = Unit.SECONDS)
    {
        DateTime result = Epoch(DateTimeKind.Utc);
        // Zero and negative timestamps are skipped and yield the epoch itself, matching the clamp
        // in FromDate.
        if (timestamp > 0)
        {
            result = unit == Unit.SECONDS ? result.AddSeconds(timestamp) : result.AddMilliseconds(timestamp);
        }

        // Any kind other than Local, including Unspecified, returns the UTC date.
        if (kind == DateTimeKind.Local)
        {
            result = result.ToLocalTime();
        }
        return result;
    }

    /// <summary>
    /// Current unix timestamp
    /// </summary>
    /// <param name="unit">seconds or milliseconds
    ///     Default: seconds</param>
    /// <returns>Unix timestamp of the current time</returns>
    public static long Now(Unit unit = Unit.SECONDS)
    {
        return FromDate(DateTime.UtcNow, unit);
    }

    /// <summary>
    /// Unix epoch date-time: 1970-01-01T00:00:00.0
    /// </summary>
    /// <param name="kind">Local or Utc.</param>
    /// <returns>Date at the time of the unix epoch (1970-01-01T00:00).</returns>
    public static DateTime Epoch(DateTimeKind kind)
    {
        return new DateTime(1970, 1, 1, 0, 0, 0, 0, kind);
    }

    /// <summary>
    /// Get elapsed time since a given nullable time
    /// </summary>
    /// <param name="time">Unix time</param>
    /// <param name="unit">seconds or milliseconds
    ///     Default: seconds</param>
    /// <returns>Nullable value of elapsed time</returns>
    public static long? OptionalAge(long? time, Unit unit = Unit.SECONDS)
    {
        // A negative time counts as missing. A lifted comparison with null is false, so the null
        // check still catches it after the first test.
        if (time < 0 || time == null)
        {
            return null;
        }

        // The time must be in the same unit as the one requested, since it is compared directly
        // with Now.
        long now = Now(unit);
        // A time in the future has no elapsed age yet, so the result is 0 rather than negative.
        return
            time < now ? now - time :
            0;
    }

    /// <summary>
    /// Get elapsed time since a given time
    /// </summary>
    /// <param name="time">Unix time</param>
    /// <param name="unit">seconds or milliseconds
    ///     Default: seconds</param>
    /// <returns>Value of elapsed time</returns>
    public static long Age(long time, Unit unit = Unit.SECONDS)
    {
        // Unlike OptionalAge, a negative time gives 0 here, because the return type cannot carry
        // null.
        if (time < 0)
        {
            return 0;
        }

        long now = Now(unit);
        return
            time < now ? now - time :
            0;
    }

    /// <summary>
    /// Get remaining time from a nullable unix time.
    /// </summary>
    /// <param name="time">Unix time</param>
    /// <param name="unit">seconds or milliseconds
    ///     Default: seconds</param>
    /// <returns>Nullable value of remaining time</returns>
    public static long? OptionalRemaining(long? time, Unit unit = Unit.SECONDS)
    {
        if (time == null || time < 0)
        {
            return null;
        }

        long now = Now(unit);
        return
            now >= time ? 0 :
            time - now;
    }

    /// <summary>
    /// Get remaining time from a unix time
    /// </summary>
    /// <param name="time">Unix time</param>
    /// <param name="unit">seconds or milliseconds
    ///     Default: seconds</param>
    /// <param name="allowNegative">Return a negative value when the time has passed</param>
    /// <returns>Value of remaining time</returns>
    public static long Remaining(long time, Unit unit = Unit.SECONDS, bool allowNegative = false)
    {
        if (time < 0)
        {
            return 0;
        }

        long now = Now(unit);
        // With allowNegative, a past time gives a negative value, for example time 100 and now 130
        // give -30. Otherwise the result is clamped to 0.
        return
            allowNegative ? time - now :
            time > now ? time - now :
            0;
    }
}
