/*
 * Supplies the sample document alerts as one shared list. The private getter builds a new list on
 * each call, but the Alerts initializer calls it once when the class is first used and keeps that
 * instance. Every reader sees the same list, and any item added or removed stays for the rest of
 * the process.
 */
using System.Collections.Generic;
using RalraTix.Common.Models;

namespace RalraTix.Fake.Data
{
    /// <summary>
    /// Holds five alerts with colour codes "R", "O", "Y", "Y", "Y". The dates appear
    /// only inside DocTitle text, so nothing here sorts or filters by them.
    /// </summary>
    public static class FakeAlertData
    {
        public static List<Alert> Alerts { get; } = SampleAlerts;

        private static List<Alert> SampleAlerts
        {
            get
            {
                var items = new List<Alert>();
                items.Add(new Alert
                {
                    DocTitle = "Certificate of Competency expired on 6 Sep 2015",
                    ColorCode = "R"
                });

                items.Add(new Alert
                {
                    DocTitle = "Driving License expiring on 18 Dec 2016",
                    ColorCode = "O"
                });
                // These three rows differ only in the date inside DocTitle and set no id, so code
                // that matches alerts by ColorCode finds all three.
                items.Add(new Alert
                {
                    DocTitle = "Medical Certificare renewal due on 24 Sep 2017",
                    ColorCode = "Y"
                });
                items.Add(new Alert
                {
                    DocTitle = "Medical Certificare renewal due on 25 Sep 2017",
                    ColorCode = "Y"
                });
                items.Add(new Alert
                {
                    DocTitle = "Medical Certificare renewal due on 26 Sep 2017",
                    ColorCode = "Y"
                });

                return items;
            }
        }

    }
}
