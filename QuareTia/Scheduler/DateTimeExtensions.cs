/*
 * Calendar helpers for the scheduler: StartOfWeek finds the midnight that begins a date's week,
 * and DayOfMonth finds the n-th given weekday in a date's month, keeping the time of day.
 */
using System;

namespace QuareTia.Scheduler
{
    public static class DateTimeExtensions
    {
        public static DateTime StartOfWeek(this DateTime dt, DayOfWeek startOfWeek)
        {
            // Wraps the difference into 0..6: Sunday (0) with a Monday start gives -1, then 6, so
            // the result is six days back.
            int diff = dt.DayOfWeek - startOfWeek;
            if (diff < 0)
            {
                diff += 7;
            }

            return dt.AddDays(-diff).Date;
        }

        public static DateTime DayOfMonth(this DateTime dt, WeekOfMonth weekOfMonth, DayOfWeek dayOfWeek)
        {
            DateTime firstOfMonth = dt.AddDays(1 - dt.Day);

            // Steps to the first matching weekday: with a Thursday (4) first and Monday (1), -3
            // plus 7 gives 4, so the 5th.
            if (dayOfWeek - firstOfMonth.DayOfWeek < 0)
            {
                firstOfMonth = firstOfMonth.AddDays(Math.Abs(dayOfWeek - firstOfMonth.DayOfWeek + 7));
            }
            else
            {
                firstOfMonth = firstOfMonth.AddDays(Math.Abs(dayOfWeek - firstOfMonth.DayOfWeek));
            }

            int dayToAdd = 0;

            switch (weekOfMonth)
            {
                case WeekOfMonth.First:
                    break;
                case WeekOfMonth.Second:
                    dayToAdd++;
                    break;
                case WeekOfMonth.Third:
                    dayToAdd += 2;
                    break;
                case WeekOfMonth.Forth:
                    dayToAdd += 3;
                    break;
                case WeekOfMonth.Last:
                    dayToAdd += 4;
                    break;
            }

            int daysInMonth = DateTime.DaysInMonth(firstOfMonth.Year, firstOfMonth.Month);

            // Adds a week per step but stops before leaving the month: from the 5th, Last reaches
            // 12, 19 and 26, and 33 would pass the month end.
            for (int i = 0; i < dayToAdd; i++)
            {
                if ((firstOfMonth.Day + 7) > daysInMonth)
                    break;

                firstOfMonth = firstOfMonth.AddDays(7);
            }

            return firstOfMonth;
        }

    }
}
