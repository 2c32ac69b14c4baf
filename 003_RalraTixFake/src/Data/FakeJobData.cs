/*
 * Supplies one shared list, built once when the class is first used, holding a single Job created
 * with no properties set.
 */
using RalraTix.Common.Models;
using System.Collections.Generic;

namespace RalraTix.Fake.Data
{
    public static class FakeJobData
    {
        public static List<Job> Jobs { get; } = SampleJobs;

        private static List<Job> SampleJobs
        {
            get
            {
                var items = new List<Job>();
                items.Add(new Job
                {
                    
                });
                return items;
            }
        }

    }
}
