/*
 * Supplies two sample events as one list built once, when the class is first used, and then shared
 * by every reader.
 */
using RalraTix.Common.Models;
using System;
using System.Collections.Generic;

namespace RalraTix.Fake.Data
{
    /// <summary>
    /// Holds two events with fixed local start times.
    /// </summary>
    public static class FakeEventData
    {
        public static List<Event> Events { get; } = SampleEvents;

        private static List<Event> SampleEvents
        {
            get
            {
                var items = new List<Event>();
                // The DateTime constructor gives an Unspecified Kind with no time zone. This 22
                // March event comes before the 21 March one, so the list is not in date order.
                items.Add(new Event
                {
                    Name = "Salvage & Wreck Awards 2016",
                    Venue = "Hilton london Tower Bridge",
                    Country = "London",
                    ColorCode = "O",
                    StartDate = new DateTime(2017, 3, 22, 11, 0, 0)
                });

                items.Add(new Event
                {
                    Name = "Seatrade Maritime Training",
                    Venue = "Marina Bay Sands",
                    Country = "Singapore",
                    ColorCode = "O",
                    StartDate = new DateTime(2017, 3, 21, 11, 0, 0)
                });
                return items;
            }
        }

    }
}
