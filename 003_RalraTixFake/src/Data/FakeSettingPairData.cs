/*
 * Supplies code and name pairs as one list built once, when the class is first used, and shared
 * through SettingPairs.
 */
#region

using System.Collections.Generic;
using RalraTix.Common.Models;

#endregion

namespace RalraTix.Fake.Data
{
    /// <summary>
    /// Holds code/name pairs 1 to 4. Name holds a country name.
    /// </summary>
    public static class FakeSettingPairData
    {
        public static List<SettingPair> SettingPairs { get; } = SampleSettingPairs;

        private static List<SettingPair> SampleSettingPairs
        {
            get
            {
                var items = new List<SettingPair>();
                items.Add(new SettingPair {Code = 1, Name = "France"});
                items.Add(new SettingPair {Code = 2, Name = "Singapore"});
                // The name is "United kingdom" with a lower-case k, so an ordinal comparison with
                // the "United Kingdom" used in other lists fails.
                items.Add(new SettingPair {Code = 3, Name = "United kingdom"});
                items.Add(new SettingPair {Code = 4, Name = "Germany"});
                return items;
            }
        }
    }
}
