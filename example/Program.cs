using System;
using System.Globalization;

namespace Reason.rsTime.Example;

/// <summary>
/// Prints what UnixTime tells of one unix timestamp in seconds or one date.
/// </summary>
public static class Program
{
    /// <summary>
    /// Reads a timestamp such as 1709208000 or a date such as 2024-02-29T12:00:00Z and prints its conversions.
    /// </summary>
    /// <param name="args">One timestamp in seconds or one date; a date with no suffix is local time</param>
    /// <returns>0, or 1 after a usage line when the argument is missing or unreadable</returns>
    public static int Main(string[] args)
    {
        DateTime date;
        if (args.Length == 1 && long.TryParse(args[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out long seconds))
        {
            date = UnixTime.ToDate(seconds, DateTimeKind.Utc);
        }
        else if (args.Length != 1 || !DateTime.TryParse(args[0], CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out date))
        {
            Console.Error.WriteLine("usage: dotnet run --project example -- <unix timestamp in seconds | date such as 2024-02-29T12:00:00Z>");
            return 1;
        }

        long timestamp = UnixTime.FromDate(date);
        Console.WriteLine($"seconds:      {timestamp}");
        Console.WriteLine($"milliseconds: {UnixTime.FromDate(date, UnixTime.Unit.MILLISECONDS)}");
        Console.WriteLine($"utc:          {UnixTime.ToDate(timestamp, DateTimeKind.Utc):O}");
        Console.WriteLine($"local:        {UnixTime.ToDate(timestamp, DateTimeKind.Local):O}");
        Console.WriteLine($"epoch:        {UnixTime.Epoch(DateTimeKind.Utc):O}");
        Console.WriteLine($"now:          {UnixTime.Now()}");
        Console.WriteLine($"age:          {UnixTime.Age(timestamp)}");
        Console.WriteLine($"remaining:    {UnixTime.Remaining(timestamp)}");
        return 0;
    }
}
