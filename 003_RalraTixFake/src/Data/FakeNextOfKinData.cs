/*
 * Supplies sample next-of-kin rows as one list built once, when the class is first used. Each row
 * is linked to a member only by MemberId.
 */
#region

using System.Collections.Generic;
using RalraTix.Common.Models;

#endregion

namespace RalraTix.Fake.Data
{
    public static class FakeNextOfKinData
    {
        public static List<NextOfKin> NextOfKins { get; } = SampleNextOfKins;

        private static List<NextOfKin> SampleNextOfKins
        {
            get
            {
                var items = new List<NextOfKin>();
                items.Add(new NextOfKin {MemberId = 1, Fullname = "Lisa June Smith", Relationship = "Wife", Telephone = "12345679", Email = "kin.one@mail.example", ZipCode = "123456", CountryId = 1, NextOfKinId = 1, Address1 = "1 fascination street", Address2 = "big buikding", Address3 = "penthouse", City = "Laputa", Country = "El Dorado"});
                // This row sets no Fullname. Its MemberId 100 gets no profile in
                // FakeMemberProfileData, so only member 1's row appears there.
                items.Add(new NextOfKin {MemberId = 100, Relationship = "Compadre", Telephone = "11111111", Email = "kin.two@mail.example", ZipCode = "999999", CountryId = 2, NextOfKinId = 100, Address1 = "1 bread street", Address2 = "small buikding", Address3 = "basement", City = "New London", Country = "Paquador"});
                return items;
            }
        }
    }
}
