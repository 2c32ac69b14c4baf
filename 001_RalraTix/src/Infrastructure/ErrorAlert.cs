/*
 * Holds what is shown for one error: its text, title, severity, the type that raised it, and its
 * error items.
 */
using System;
using System.Collections.Generic;

namespace RalraTix.Infrastructure
{
    public class ErrorAlert
    {
        public ErrorAlert()
        {

        }

        public string Description { get; set; }

        /// <summary>
        /// ErrorService fills this with each distinct item as both key and value.
        /// </summary>
        public Dictionary<string, string> ErrorItems { get; set; }

        public string Title { get; set; }

        public Type ViewModelType { get; set; }

        public ViewModelError.ErrorSeverity Severity { get; set; }
    }
}
