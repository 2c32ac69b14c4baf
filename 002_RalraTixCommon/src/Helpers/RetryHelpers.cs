/*
 * Runs an async check repeatedly until it reports true, waiting a fixed interval after each
 * attempt that returns false or throws. Success returns true at once; otherwise any collected
 * exceptions are rethrown, one alone or several as an AggregateException, and with none it returns
 * false.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

#endregion

namespace RalraTix.Common.Helpers
{
    public static class RetryHelpers
    {
        /// <param name="interval">Millseconds</param>
        public static async Task<bool> Retry(Func<Task<bool>> action, int interval, int retryCount = 3)
        {
            var isCompleted = false;
            var exceptions = new List<Exception>();
            var retryInterval = TimeSpan.FromMilliseconds(interval);
            // retryCount is the total number of attempts, not retries after the first; zero or
            // less runs nothing and returns false. The wait also follows the final failed attempt.
            for (var retry = 0; retry < retryCount; retry++)
            {
                try
                {
                    isCompleted = await action();
                    if (isCompleted)
                    {
                        return true;
                    }

                    await Task.Delay(retryInterval);
                }
                catch (Exception ex)
                {
                    // Exceptions are kept only once per message, so three attempts failing with
                    // the same text yield a single exception.
                    if (exceptions.All(x => x.Message != ex.Message))
                    {
                        exceptions.Add(ex);
                    }

                    await Task.Delay(retryInterval);
                }
            }

            // Success has already returned, so reaching here means failure; a mix of false results
            // and exceptions still throws.
            if (!isCompleted && !exceptions.Any())
            {
                return false;
            }

            if (exceptions.Count() == 1)
            {
                throw exceptions[0];
            }

            if (exceptions.Count() > 1)
            {
                throw new AggregateException(exceptions);
            }

            return isCompleted;
        }
    }
}
