/*
 * Supplies the sample member accounts as one list built once, when the class is first used, and
 * shared through Members, so any edit to it is seen by every later reader. Login times are offsets
 * from the UTC clock at build time, while birth and modified dates are fixed values. The first two
 * members carry a full contact and residence record; the other four set only names, username,
 * login date and a few settings.
 */
using System.Collections.Generic;
using RalraTix.Common.Models;
using System;

namespace RalraTix.Fake.Data
{
    /// <summary>
    /// Starts with six members in a fixed order. FakeMemberProfileData picks members 1 and 71 by
    /// MemberId, so the services' remove-then-add edits do not change which profiles it builds.
    /// </summary>
    public static class FakeMemberData
    {
        /// <summary>
        /// FakeMemberProfileData looks up MemberId 1 and 71 with List.Find, which returns null when
        /// nothing matches, and then reads MemberId from the result. Removing either member without
        /// adding it back makes every profile read throw a NullReferenceException.
        /// </summary>
        public static List<Member> Members { get; } = SampleMembers;

        private static List<Member> SampleMembers
        {
            get
            {
                var items = new List<Member>();
                // LastLoggedInDate comes from DateTime.UtcNow and has Kind Utc, while
                // LastModifiedDate and DateOfBirth use the DateTime constructor and have Kind
                // Unspecified. DateTime comparisons ignore Kind, so comparing these fields
                // compares raw ticks with no time-zone shift.
                items.Add(new Member
                {
                    FirstName = "Demo",
                    MiddleName = "@",
                    LastName = "ralratix",
                    IsPrivate = false,
                    Username = "mail@crewportal.example",
                    Email1 = "mail@crewportal.example",
                    MemberId = 1,
                    LastLoggedInDate = DateTime.UtcNow.AddDays(-3),
                    LastModifiedDate = new System.DateTime(2015, 11, 24),
                    Password = "DEMO_PASSWORD",
                    Nickname = "ralratix",
                    PrimaryContact = "+44 2079460000",
                    Citizenship = "United Kingdom",
                    Gender = "Male",
                    MaritalStatus = "Married",
                    PlaceOfBirth = "London",
                    DateOfBirth = new DateTime(1972, 10, 10),
                    SecondaryContact = "+44 2079460001",
                    Email2 = "alex.morgan@mail.example",
                    ResidentCountry = "United Kingdom",
                    ResidentAddress1 = "Harbour House",
                    ResidentAddress2 = "12 Quay Road",
                    ResidentAddress3 = "Glasgow",
                    ResidentCity = "Glasgow",
                    ResidentZipCode = "G11AA",
                    Languages = "English, Gaelic",
                    ResidentCountryId = 1,
                    SeaTime = new[] { 1, 2 },
                    Completeness = 100
                });
                // Apart from the names, Username, Email1 and MemberId, this record repeats member
                // 1's values, so contact or address fields alone cannot tell the two apart.
                items.Add(new Member
                {
                    FirstName = "Sam",
                    MiddleName = "R",
                    LastName = "Porter",
                    IsPrivate = false,
                    Username = "sam@travelco.example",
                    Email1 = "sam@travelco.example",
                    MemberId = 71,
                    LastLoggedInDate = DateTime.UtcNow.AddDays(-3),
                    LastModifiedDate = new System.DateTime(2015, 11, 24),
                    Password = "DEMO_PASSWORD",
                    Nickname = "ralratix",
                    PrimaryContact = "+44 2079460000",
                    Citizenship = "United Kingdom",
                    Gender = "Male",
                    MaritalStatus = "Married",
                    PlaceOfBirth = "London",
                    DateOfBirth = new DateTime(1972, 10, 10),
                    SecondaryContact = "+44 2079460001",
                    Email2 = "alex.morgan@mail.example",
                    ResidentCountry = "United Kingdom",
                    ResidentAddress1 = "Harbour House",
                    ResidentAddress2 = "12 Quay Road",
                    ResidentAddress3 = "Glasgow",
                    ResidentCity = "Glasgow",
                    ResidentZipCode = "G11AA",
                    Languages = "English, Gaelic",
                    ResidentCountryId = 1,
                    SeaTime = new[] { 1, 2 },
                    Completeness = 100
                });
                // MemberId 100 is the only member besides 1 with matching education and
                // next-of-kin rows, but FakeMemberProfileData builds profiles only for 1 and 71,
                // so those rows never reach a profile. Completeness is 70 here, against 100 for
                // the first two.
                items.Add(new Member
                {
                    FirstName = "Barry",
                    MiddleName = "Albert",
                    LastName = "Allen",
                    IsPrivate = false,
                    Username = "barry.allen@speedster.example",
                    MemberId = 100,
                    LastLoggedInDate = DateTime.UtcNow.AddDays(-5),
                    Password = "TEST_PASSWORD",
                    Nickname = "localhost",
                    ResidentCountryId = 1,
                    Completeness = 70
                });
                // Members 36 and 37 leave Email1 and Completeness unset.
                items.Add(new Member
                {
                    FirstName = "Rory",
                    MiddleName = "Dean",
                    LastName = "Holt",
                    IsPrivate = false,
                    Username = "rory@studio.example",
                    MemberId = 36,
                    LastLoggedInDate = DateTime.UtcNow.AddDays(-3),
                    Password = "DEMO_PASSWORD",
                    Nickname = "ralratix",
                    ResidentCountryId = 1
                });
                items.Add(new Member
                {
                    FirstName = "Nina",
                    MiddleName = "",
                    LastName = "Clarke",
                    IsPrivate = false,
                    Username = "nina@studio.example",
                    MemberId = 37,
                    LastLoggedInDate = DateTime.UtcNow.AddDays(-4),
                    Password = "DEMO_PASSWORD",
                    Nickname = "ralratix",
                    ResidentCountryId = 1
                });
                // The MemberId values run 1, 71, 100, 36, 37, 200, so the list is not sorted by id
                // and a lookup must search by MemberId rather than by index.
                items.Add(new Member
                {
                    FirstName = "Kelly",
                    MiddleName = "Bloop",
                    LastName = "Doo",
                    IsPrivate = false,
                    Username = "kelly@mail.example",
                    Email1 = "kelly@mail.example",
                    MemberId = 200,
                    LastLoggedInDate = DateTime.UtcNow.AddDays(-5),
                    Password = "DEMO_PASSWORD",
                    Nickname = "ralratix",
                    ResidentCountryId = 1
                });

                return items;
            }
        }

    }
}
