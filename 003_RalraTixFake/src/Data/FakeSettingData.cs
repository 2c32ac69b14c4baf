/*
 * Supplies the lookup tables as one flat list of Setting rows, built once when the class is first
 * used and shared through Settings. A caller picks one table by filtering on CategoryId and gets
 * its rows in the order they were added, since nothing here sorts them. A ParentId can be resolved
 * only by searching this same list for the row with that LookupId.
 */
#region

using System.Collections.Generic;
using RalraTix.Common.Enums;
using RalraTix.Common.Models;

#endregion

namespace RalraTix.Fake.Data
{
    /// <summary>
    /// Holds lookup rows grouped by CategoryId. The LookupId values are unique across
    /// all categories, not just within one.
    /// </summary>
    public static class FakeSettingData
    {
        /// <summary>
        /// Every read returns the one instance built at type initialization, so a row added or
        /// removed through Settings changes the lookups seen by all later readers.
        /// </summary>
        public static List<Setting> Settings { get; } = SampleSettings;

        private static List<Setting> SampleSettings
        {
            get
            {
                var items = new List<Setting>();
                // The CONTINENTS rows set no ParentId, unlike every later row, which sets it
                // either to 0 or to another row's id.
                items.Add(new Setting {CategoryId = LookupCategory.CONTINENTS, LookupId = 1, Value = "Europe"});
                items.Add(new Setting {CategoryId = LookupCategory.CONTINENTS, LookupId = 2, Value = "Asia"});
                items.Add(new Setting {CategoryId = LookupCategory.CONTINENTS, LookupId = 3, Value = "America"});
                // Each category uses its own block of ids: STATUS 11–15, MARITALSTATUS 21–26,
                // PlaceType 30–33, DOCUMENTTYPES 40–42, Contact 50–52, COUNTRIES 60–62,
                // DEPARTMENTS 67–70 and VESSELTYPES 80–83.
                items.Add(new Setting {CategoryId = LookupCategory.STATUS, LookupId = 11, Value = "Available", ParentId = 0});
                items.Add(new Setting {CategoryId = LookupCategory.STATUS, LookupId = 12, Value = "On Board", ParentId = 0});
                items.Add(new Setting {CategoryId = LookupCategory.STATUS, LookupId = 13, Value = "On Study Leave", ParentId = 0});
                items.Add(new Setting {CategoryId = LookupCategory.STATUS, LookupId = 14, Value = "On Sick Leave", ParentId = 0});
                items.Add(new Setting {CategoryId = LookupCategory.STATUS, LookupId = 15, Value = "Vacation", ParentId = 0});
                // Rows hold only display text. Member records store marital status as text such as
                // "Married", which matches the Value of LookupId 22 but carries no id.
                items.Add(new Setting {CategoryId = LookupCategory.MARITALSTATUS, LookupId = 21, Value = "Single", ParentId = 0});
                items.Add(new Setting {CategoryId = LookupCategory.MARITALSTATUS, LookupId = 22, Value = "Married", ParentId = 0});
                items.Add(new Setting {CategoryId = LookupCategory.MARITALSTATUS, LookupId = 23, Value = "Widowed", ParentId = 0});
                items.Add(new Setting {CategoryId = LookupCategory.MARITALSTATUS, LookupId = 24, Value = "Separated (but legally married)", ParentId = 0});
                items.Add(new Setting {CategoryId = LookupCategory.MARITALSTATUS, LookupId = 25, Value = "Divorced", ParentId = 0});
                items.Add(new Setting {CategoryId = LookupCategory.MARITALSTATUS, LookupId = 26, Value = "Re-Married", ParentId = 0});
                // PlaceType starts with an "All" row at 30, so listing this category in stored
                // order puts "All" first.
                items.Add(new Setting {CategoryId = LookupCategory.PlaceType, LookupId = 30, Value = "All", ParentId = 0});
                items.Add(new Setting {CategoryId = LookupCategory.PlaceType, LookupId = 31, Value = "Type 1", ParentId = 0});
                items.Add(new Setting {CategoryId = LookupCategory.PlaceType, LookupId = 32, Value = "Type 2", ParentId = 0});
                items.Add(new Setting {CategoryId = LookupCategory.PlaceType, LookupId = 33, Value = "Type 3", ParentId = 0});
                items.Add(new Setting {CategoryId = LookupCategory.DOCUMENTTYPES, LookupId = 40, Value = "Travel", ParentId = 0});
                items.Add(new Setting {CategoryId = LookupCategory.DOCUMENTTYPES, LookupId = 41, Value = "Passport", ParentId = 0});
                items.Add(new Setting {CategoryId = LookupCategory.DOCUMENTTYPES, LookupId = 42, Value = "Captain License", ParentId = 0});
                items.Add(new Setting {CategoryId = LookupCategory.Contact, LookupId = 50, Value = "British Embassy", ParentId = 0});
                items.Add(new Setting {CategoryId = LookupCategory.Contact, LookupId = 51, Value = "The President", ParentId = 0});
                items.Add(new Setting {CategoryId = LookupCategory.Contact, LookupId = 52, Value = "The Hoff", ParentId = 0});
                // The COUNTRIES rows are the only ones with a non-zero ParentId, which points at
                // another row. Of their parents only LookupId 3 (America) is in this list; 4 and 5
                // are not found.
                items.Add(new Setting {CategoryId = LookupCategory.COUNTRIES, LookupId = 60, Value = "France", ParentId = 5});
                // For example, resolving USA (62) follows ParentId 3 to the CONTINENTS row
                // America. Resolving China (61) looks for LookupId 4 and finds none, so a First
                // call would throw while FirstOrDefault returns null.
                items.Add(new Setting {CategoryId = LookupCategory.COUNTRIES, LookupId = 61, Value = "China", ParentId = 4});
                items.Add(new Setting {CategoryId = LookupCategory.COUNTRIES, LookupId = 62, Value = "USA", ParentId = 3});
                // Both DEPARTMENTS and VESSELTYPES begin with an "Others" row. Since the two have
                // different ids, a value must be looked up together with its category.
                items.Add(new Setting {CategoryId = LookupCategory.DEPARTMENTS, LookupId = 67, Value = "Others", ParentId = 0});
                items.Add(new Setting {CategoryId = LookupCategory.DEPARTMENTS, LookupId = 68, Value = "Catering Department", ParentId = 0});
                items.Add(new Setting {CategoryId = LookupCategory.DEPARTMENTS, LookupId = 69, Value = "Deck Department", ParentId = 0});
                items.Add(new Setting {CategoryId = LookupCategory.DEPARTMENTS, LookupId = 70, Value = "Engineering Department", ParentId = 0});
                // Matching on Value "Others" alone returns two rows, 67 and 80, so a caller that
                // takes the first hit gets the department row.
                items.Add(new Setting {CategoryId = LookupCategory.VESSELTYPES, LookupId = 80, Value = "Others", ParentId = 0});
                items.Add(new Setting {CategoryId = LookupCategory.VESSELTYPES, LookupId = 81, Value = "Container", ParentId = 0});
                items.Add(new Setting {CategoryId = LookupCategory.VESSELTYPES, LookupId = 82, Value = "Choco Land", ParentId = 0});
                items.Add(new Setting {CategoryId = LookupCategory.VESSELTYPES, LookupId = 83, Value = "Toffe Island", ParentId = 0});
                // The returned list has 35 rows: 3 continents, 5 statuses, 6 marital statuses, 4
                // place types, 3 document types, 3 contacts, 3 countries, 4 departments and 4
                // vessel types.
                return items;
            }
        }
    }
}
