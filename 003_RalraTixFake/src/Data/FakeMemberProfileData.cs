#region

using System.Collections.Generic;
using System.Linq;
using RalraTix.Common.Models;

#endregion

namespace RalraTix.Fake.Data
{
    /// <summary>
    /// Each profile is built from FakeMemberData, FakeEducationData and FakeNextOfKinData, matched
    /// by MemberId. It is rebuilt on each read, so it shows the changes kept in those lists.
    /// </summary>
    public static class FakeMemberProfileData
    {
        public static List<MemberProfile> Members
        {
            get
            {
                var items = new List<MemberProfile>();
                var member1 = FakeMemberData.Members.Find(x => x.MemberId == 1);
                var member71 = FakeMemberData.Members.Find(x => x.MemberId == 71);
                // Member 1 gets two education records and one next of kin.
                items.Add(new MemberProfile {Member = member1, EducationDetails = FakeEducationData.Educations.Where(x => x.MemberId == member1.MemberId).ToList(), NextOfKinDetails = FakeNextOfKinData.NextOfKins.Where(x => x.MemberId == member1.MemberId).ToList()});
                // Member 71 matches no education or next-of-kin record, so
                // both lists come back empty rather than null.
                items.Add(new MemberProfile {Member = member71, EducationDetails = FakeEducationData.Educations.Where(x => x.MemberId == member71.MemberId).ToList(), NextOfKinDetails = FakeNextOfKinData.NextOfKins.Where(x => x.MemberId == member71.MemberId).ToList()});
                return items;
            }
        }
    }
}
