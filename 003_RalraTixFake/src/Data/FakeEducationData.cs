#region

using System;
using System.Collections.Generic;
using RalraTix.Common.Models;

#endregion

namespace RalraTix.Fake.Data
{
    /// <summary>
    /// Education records are linked to members by MemberId. Member 1 has two entries and member 100
    /// has one.
    /// </summary>
    public static class FakeEducationData
    {
        public static List<RalraTix.Common.Models.Education> Educations { get; } = SampleEducations;

        private static List<RalraTix.Common.Models.Education> SampleEducations
        {
            // The dates are taken from the clock once, when the list is first built.
            get
            {
                var items = new List<RalraTix.Common.Models.Education>();
                // Each course starts two years before that and ends the day before it, so it
                // always shows as finished.
                items.Add(new RalraTix.Common.Models.Education {MemberId = 1, EducationId = 1, StartDate = DateTime.UtcNow.AddYears(-2), Institution = "Tianjin University", Specialization = "Hydraulic Engineering", EducationLevel = "Masters", EndDate = DateTime.UtcNow.AddDays(-1)});
                items.Add(new RalraTix.Common.Models.Education {MemberId = 1, EducationId = 2, StartDate = DateTime.UtcNow.AddYears(-2), Institution = "University of Sunderland", Specialization = "Marine Engineering", EducationLevel = "Bachelor of Engineering", EndDate = DateTime.UtcNow.AddDays(-1)});
                items.Add(new RalraTix.Common.Models.Education {MemberId = 100, EducationId = 100, StartDate = DateTime.UtcNow.AddYears(-3), Institution = "INSTEAD", Specialization = "Square Pusher", EducationLevel = "Great High", EndDate = DateTime.UtcNow.AddDays(-2)});
                return items;
            }
        }
    }
}
