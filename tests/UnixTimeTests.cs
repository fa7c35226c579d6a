using System;
using Xunit;

namespace Reason.rsTime.Tests;

/// <summary>
/// Tests of UnixTime, run in Asia/Kolkata (UTC+05:30) as tz.runsettings sets.
/// </summary>
public class UnixTimeTests
{
    private const long Leap = 1709208000;
    private static readonly DateTime LeapUtc = new DateTime(2024, 2, 29, 12, 0, 0, DateTimeKind.Utc);
    private static readonly DateTime LeapKolkata = new DateTime(2024, 2, 29, 17, 30, 0);

    /// <summary>Seconds by default, or milliseconds.</summary>
    [Fact]
    public void FromDateConvertsInEitherUnit()
    {
        Assert.Equal(Leap, UnixTime.FromDate(LeapUtc));
        Assert.Equal(Leap * 1000 + 250, UnixTime.FromDate(LeapUtc.AddMilliseconds(250), UnixTime.Unit.MILLISECONDS));
    }

    /// <summary>Local and Unspecified dates are read as local time.</summary>
    [Theory]
    [InlineData(DateTimeKind.Local)]
    [InlineData(DateTimeKind.Unspecified)]
    public void FromDateShiftsLocalAndUnspecifiedToUtc(DateTimeKind kind)
    {
        Assert.Equal(Leap, UnixTime.FromDate(DateTime.SpecifyKind(LeapKolkata, kind)));
    }

    /// <summary>Before the epoch gives 0; fractions are truncated.</summary>
    [Fact]
    public void FromDateClampsBeforeEpochAndTruncates()
    {
        Assert.Equal(0, UnixTime.FromDate(new DateTime(1969, 12, 31, 23, 59, 59, DateTimeKind.Utc)));
        Assert.Equal(Leap, UnixTime.FromDate(LeapUtc.AddMilliseconds(999)));
    }

    /// <summary>Seconds or milliseconds; a negative timestamp gives the epoch.</summary>
    [Fact]
    public void ToDateConvertsInEitherUnit()
    {
        Assert.Equal(LeapUtc, UnixTime.ToDate(Leap, DateTimeKind.Utc));
        Assert.Equal(LeapUtc.AddMilliseconds(250), UnixTime.ToDate(Leap * 1000 + 250, DateTimeKind.Utc, UnixTime.Unit.MILLISECONDS));
        Assert.Equal(UnixTime.Epoch(DateTimeKind.Utc), UnixTime.ToDate(-1, DateTimeKind.Utc));
    }

    /// <summary>Local gives local time; any other kind the UTC date.</summary>
    [Fact]
    public void ToDateGivesLocalTimeOnlyForLocalKind()
    {
        DateTime local = UnixTime.ToDate(Leap, DateTimeKind.Local);
        Assert.Equal((LeapKolkata, DateTimeKind.Local), (local, local.Kind));
        DateTime unspecified = UnixTime.ToDate(Leap, DateTimeKind.Unspecified);
        Assert.Equal((LeapUtc, DateTimeKind.Utc), (unspecified, unspecified.Kind));
    }

    /// <summary>Now lies between clock reads around it.</summary>
    [Fact]
    public void NowReadsTheClockInEitherUnit()
    {
        long before = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        long seconds = UnixTime.Now();
        long milliseconds = UnixTime.Now(UnixTime.Unit.MILLISECONDS);
        long after = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        Assert.InRange(seconds, before / 1000, after / 1000);
        Assert.InRange(milliseconds, before, after);
    }

    /// <summary>1970-01-01T00:00 of the given kind.</summary>
    [Fact]
    public void EpochIsStartOf1970InTheGivenKind()
    {
        DateTime epoch = UnixTime.Epoch(DateTimeKind.Local);
        Assert.Equal((new DateTime(1970, 1, 1), DateTimeKind.Local), (epoch, epoch.Kind));
    }

    /// <summary>The time since a past time.</summary>
    [Fact]
    public void AgeCountsTimeSinceAPastTime()
    {
        long before = UnixTime.Now(UnixTime.Unit.MILLISECONDS);
        long age = UnixTime.Age(before - 5000, UnixTime.Unit.MILLISECONDS);
        long? optional = UnixTime.OptionalAge(before - 5000, UnixTime.Unit.MILLISECONDS);
        long slack = UnixTime.Now(UnixTime.Unit.MILLISECONDS) - before;
        Assert.InRange(age, 5000, 5000 + slack);
        Assert.InRange(optional!.Value, 5000, 5000 + slack);
    }

    /// <summary>A future time gives 0; a negative time 0 or null; null gives null.</summary>
    [Fact]
    public void AgeOfAFutureNegativeOrMissingTime()
    {
        long future = UnixTime.Now() + 3600;
        Assert.Equal(0, UnixTime.Age(future));
        Assert.Equal(0L, UnixTime.OptionalAge(future));
        Assert.Equal(0, UnixTime.Age(-1));
        Assert.Null(UnixTime.OptionalAge(-1));
        Assert.Null(UnixTime.OptionalAge(null));
    }

    /// <summary>The time left to a future time.</summary>
    [Fact]
    public void RemainingCountsTimeToAFutureTime()
    {
        long before = UnixTime.Now();
        long remaining = UnixTime.Remaining(before + 3600);
        long? optional = UnixTime.OptionalRemaining(before + 3600);
        long slack = UnixTime.Now() - before;
        Assert.InRange(remaining, 3600 - slack, 3600);
        Assert.InRange(optional!.Value, 3600 - slack, 3600);
    }

    /// <summary>A past time gives 0, or the negative difference with allowNegative.</summary>
    [Fact]
    public void RemainingToAPastTimeIsZeroUnlessNegativeIsAllowed()
    {
        long before = UnixTime.Now();
        Assert.Equal(0, UnixTime.Remaining(before - 3600));
        Assert.Equal(0L, UnixTime.OptionalRemaining(before - 3600));
        long negative = UnixTime.Remaining(before - 3600, allowNegative: true);
        long slack = UnixTime.Now() - before;
        Assert.InRange(negative, -3600 - slack, -3600);
    }

    /// <summary>A negative time gives 0, even with allowNegative, or null; null gives null.</summary>
    [Fact]
    public void RemainingToANegativeOrMissingTime()
    {
        Assert.Equal(0, UnixTime.Remaining(-1, allowNegative: true));
        Assert.Null(UnixTime.OptionalRemaining(-1));
        Assert.Null(UnixTime.OptionalRemaining(null));
    }
}
