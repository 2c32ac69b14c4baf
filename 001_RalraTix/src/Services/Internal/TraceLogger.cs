using System;
using System.Diagnostics;
using RalraTix.Interfaces;
using Xamariners.Core.Shared.Common.Logger;

namespace RalraTix.Services.Internal
{
    /// <summary>
    /// Writes each logged item to the trace. Logging never throws, so it is safe inside catch
    /// blocks.
    /// </summary>
    public class TraceLogger : ILogger
    {
        public void LogAction(Exception exception, LogType logType = default(LogType), string message = null)
        {
            try
            {
                Trace.WriteLine($"[{logType}] {message} {exception}");
            }
            catch (Exception)
            {
            }
        }
    }
}
