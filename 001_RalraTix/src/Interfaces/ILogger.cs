/*
 * Logging contract with one call that takes an exception, a LogType defaulting to
 * default(LogType), and an optional message.
 */
using Xamariners.Core.Shared.Common.Logger;
using System;

namespace RalraTix.Interfaces
{
    public interface ILogger
    {
        void LogAction(Exception exception, LogType logType = default(LogType), string message = null);
    }
}
