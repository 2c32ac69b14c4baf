/*
 * Supplies sample announcements as one list built once, when the class is first used. Every read
 * of Announcements returns that same instance, so edits to it last while the process runs.
 */
using RalraTix.Common.Models;
using System.Collections.Generic;

namespace RalraTix.Fake.Data
{
    /// <summary>
    /// Holds four announcements. Only the first is distinct; the other three have the
    /// same title and colour.
    /// </summary>
    public static class FakeAnnouncementData
    {
        public static List<Announcement> Announcements { get; } = SampleAnnouncements;

        private static List<Announcement> SampleAnnouncements
        {
            get
            {
                var items = new List<Announcement>();
                items.Add(new Announcement
                {
                    ContentTitle = "New version of our application is released",
                    ColorCode = "O"
                });

                // This row and the next two set the same title and colour and nothing else, so a
                // search by either field returns all three and only their position in the list
                // tells them apart.
                items.Add(new Announcement
                {
                    ContentTitle = "IMO has introduced additional process for re-newal of COC",
                    ColorCode = "Y"
                });
                items.Add(new Announcement
                {
                    ContentTitle = "IMO has introduced additional process for re-newal of COC",
                    ColorCode = "Y"
                });
                items.Add(new Announcement
                {
                    ContentTitle = "IMO has introduced additional process for re-newal of COC",
                    ColorCode = "Y"
                });

                return items;
            }
        }

    }
}
