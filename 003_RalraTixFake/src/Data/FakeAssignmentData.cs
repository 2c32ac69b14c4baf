/*
 * Supplies the sample work history as one list built once, when the class is first used, and
 * shared by every reader of Assignments. Each date is parsed from text at that moment. Because
 * this runs during type initialization, a string that failed to parse would surface as a
 * TypeInitializationException on every later use of the class. The last assignment is filled in by
 * separate statements and given a list of Rotational periods before it is appended.
 */
#region

using System.Collections.Generic;
using RalraTix.Common.Models;
using System;
using System.Globalization;

#endregion

namespace RalraTix.Fake.Data
{
    /// <summary>
    /// Starts with six assignments, ordered newest first by start date. Only the last one
    /// carries rotational detail.
    /// </summary>
    public static class FakeAssignmentData
    {
        /// <summary>
        /// The dates are parsed with DateTime.Parse and the invariant culture, which reads English
        /// month abbreviations such as "Jul" whatever the device's culture.
        /// </summary>
        public static List<Assignment> Assignments { get; } = SampleAssignments;

        private static List<Assignment> SampleAssignments
        {
            get
            {
                var items = new List<Assignment>();
                // AssignmentId runs 1 to 6 in list order, so each item sits at index AssignmentId
                // − 1 until the list is changed. The first five use AssignmentType 1 and the sixth
                // uses 0.
                items.Add(new Assignment {AssignmentId = 1, Company = "Starlord Shipping Core", Department = "Columnbia Ship Management", RankName = "Second Officer", StartDate = DateTime.Parse("4 Jul 2015", CultureInfo.InvariantCulture), EndDate = DateTime.Parse("1 Sep 2015", CultureInfo.InvariantCulture), IsRotational = false, AssignmentType = 1});
                // This one has IsRotational true but sets no RotationalAssignments, so a reader
                // must not take the flag to mean the list is present.
                items.Add(new Assignment {AssignmentId = 2, Company = "Maestro Corp.", Department = "Nothern Oils", RankName = "Chief Officer", StartDate = DateTime.Parse("31 Mar 2015", CultureInfo.InvariantCulture), EndDate = DateTime.Parse("28 May 2015", CultureInfo.InvariantCulture), IsRotational = true, AssignmentType = 1});
                items.Add(new Assignment {AssignmentId = 3, Company = "Lollipop Shipping", Department = "James Fisher", RankName = "Second Officer", StartDate = DateTime.Parse("12 Nov 2014", CultureInfo.InvariantCulture), EndDate = DateTime.Parse("8 Dec 2014", CultureInfo.InvariantCulture), IsRotational = false, AssignmentType = 1});
                items.Add(new Assignment {AssignmentId = 4, Company = "Scooby Doo & Co.", Department = "Maersk International", RankName = "Senior Consultant", StartDate = DateTime.Parse("9 Sep 2014", CultureInfo.InvariantCulture), EndDate = DateTime.Parse("8 Oct 2014", CultureInfo.InvariantCulture), IsRotational = false, AssignmentType = 1});
                items.Add(new Assignment {AssignmentId = 5, Company = "Legendary", Department = "Stolt Tankers B.C", RankName = "Second Officer", StartDate = DateTime.Parse("14 Feb 2013", CultureInfo.InvariantCulture), EndDate = DateTime.Parse("8 Jul 2013", CultureInfo.InvariantCulture), IsRotational = false, AssignmentType = 1});
                Assignment assignment = new Assignment();
                assignment.AssignmentId = 6;
                assignment.Company = "K & P Shipping Co.";
                assignment.Department = "Norbulk";
                assignment.RankId = 0;
                assignment.RankName = "Third Officer";
                // PortOfRegistry and RankId are set only on this assignment; the other five leave
                // them unset.
                assignment.PortOfRegistry = "Kingstown";
                assignment.StartDate = DateTime.Parse("24 Nov 2012", CultureInfo.InvariantCulture);
                assignment.EndDate = DateTime.Parse("13 Dec 2012", CultureInfo.InvariantCulture);
                assignment.IsRotational = true;
                assignment.AssignmentType = 0;
                assignment.RotationalUnitInDays = 3;

                var rotationals = new List<Rotational>();
                // The periods chain end to start: 24 Nov–01 Dec, 01–08 Dec and 08–13 Dec. That is
                // 7 + 7 + 5 = 19 days, from the assignment's own StartDate to its EndDate. Each
                // boundary date is both an end and the next start, so counting days inclusively
                // per period would count 01 Dec and 08 Dec twice.
                rotationals.Add(new Rotational {RankName = "Third Officer", StartDate = DateTime.Parse("24 Nov 2012", CultureInfo.InvariantCulture), EndDate = DateTime.Parse("01 Dec 2012", CultureInfo.InvariantCulture)});
                rotationals.Add(new Rotational {RankName = "Third Officer", StartDate = DateTime.Parse("01 Dec 2012", CultureInfo.InvariantCulture), EndDate = DateTime.Parse("08 Dec 2012", CultureInfo.InvariantCulture)});
                rotationals.Add(new Rotational {RankName = "Third Officer", StartDate = DateTime.Parse("08 Dec 2012", CultureInfo.InvariantCulture), EndDate = DateTime.Parse("13 Dec 2012", CultureInfo.InvariantCulture)});
                rotationals.Add(new Rotational {RankName = "Third Officer", StartDate = DateTime.Parse("15 Dec 2012", CultureInfo.InvariantCulture), EndDate = DateTime.Parse("13 Dec 2012", CultureInfo.InvariantCulture)});
                // The list is attached before the assignment is added, so the stored item already
                // holds all four periods.
                assignment.RotationalAssignments = rotationals;
                items.Add(assignment);
                return items;
            }
        }
    }
}
