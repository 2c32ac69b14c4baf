/*
 * Describes one view-model error, how severe it is, and whether the error service should display
 * it, log it, do both, or do neither.
 */
using Xamariners.Core.Shared.Common.Helpers;
using System;
using System.Collections.Generic;

namespace RalraTix.Infrastructure
{
    public class ViewModelError
    {
        public enum ErrorAction
        {
            Display,
            Log,
            DisplayAndLog,
            None
        }

        /// <summary>
        /// The values rise with severity from 0 to 2, and ErrorService uses the member name as a
        /// title when none is given.
        /// </summary>
        public enum ErrorSeverity
        {
            Info = 0,
            Warning = 1,
            Error = 2
        }

        /// <summary>
        /// When the exception wraps inner exceptions and the given description equals its top-level
        /// message, the description becomes the innermost message. For example, passing ex.Message
        /// for a wrapper around a timeout gives the timeout's own message. Any other description is
        /// kept as given.
        /// </summary>
        public ViewModelError(string title, string description, ErrorAction errorAction, ErrorSeverity errorSeverity, List<string> errorItems = null, Exception exception = null)
        {
            if (exception != null)
            {
                if (ExceptionHelpers.HasInnerExceptions(exception))
                    description = exception.Message == description
                        ? ExceptionHelpers.GetInnermostExceptionMessage(exception)
                        : description;
            }
            Title = title;
            Description = description;
            Action = errorAction;
            Severity = errorSeverity;
            ErrorItems = errorItems;
            Exception = exception;
        }

        public string Title { get; set; }

        public string Description { get; set; }

        public List<string> ErrorItems { get; set; }

        public Exception Exception { get; set; }

        public ErrorAction Action { get; set; }

        public ErrorSeverity Severity { get; set; }
    }
}
