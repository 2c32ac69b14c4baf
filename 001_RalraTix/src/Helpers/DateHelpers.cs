using System;
using System.Collections.Generic;

namespace RalraTix.Helpers
{
    public static class DateHelpers
    {
        /// <summary>
        /// Splits start..end into periods of intervalDays, in order: each period starts where the
        /// one before it ends, and the last one is cut at endDate. For example 24 Nov to 13 Dec in
        /// 7 days gives 24 Nov-1 Dec, 1 Dec-8 Dec, 8 Dec-13 Dec.
        /// </summary>
        public static List<KeyValuePair<DateTime, DateTime>> GetIntervalDates(DateTime startDate, DateTime endDate, int intervalDays)
        {
            var intervals = new List<KeyValuePair<DateTime, DateTime>>();
            for (var start = startDate; start < endDate; start = start.AddDays(intervalDays))
            {
                var end = start.AddDays(intervalDays);
                intervals.Add(new KeyValuePair<DateTime, DateTime>(start, end < endDate ? end : endDate));
            }
            return intervals;
        }
    }
}
