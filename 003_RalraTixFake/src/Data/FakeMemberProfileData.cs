#region

using System.Collections.Generic;
using System.Linq;
using RalraTix.Common.Models;

#endregion

namespace RalraTix.Fake.Data
{
    /// <summary>
    /// Each profile is built from FakeMemberData, FakeEducationData and FakeNextOfKinData, matched
    /// by MemberId.
    /// </summary>
    public static class FakeMemberProfileData
    {
        public static List<MemberProfile> Members
        {
            get
            {
                var items = new List<MemberProfile>();
                // Members[0] has MemberId 1, so it gets two education records and one next of kin.
                items.Add(new MemberProfile {Member = FakeMemberData.Members[0], EducationDetails = FakeEducationData.Educations.Where(x => x.MemberId == FakeMemberData.Members[0].MemberId).ToList(), NextOfKinDetails = FakeNextOfKinData.NextOfKins.Where(x => x.MemberId == FakeMemberData.Members[0].MemberId).ToList()});
                // Members[1] has MemberId 71, which matches no education or next-of-kin record, so
                // both lists come back empty rather than null.
                items.Add(new MemberProfile {Member = FakeMemberData.Members[1], EducationDetails = FakeEducationData.Educations.Where(x => x.MemberId == FakeMemberData.Members[1].MemberId).ToList(), NextOfKinDetails = FakeNextOfKinData.NextOfKins.Where(x => x.MemberId == FakeMemberData.Members[1].MemberId).ToList()});
                return items;
            }
        }
    }
}
