/*
 * Contract for collecting view-model errors: AddError takes a description, an action and a
 * severity, plus an optional title, item list and exception, and returns a list of ViewModelError;
 * GetErrors and ProcessErrors also work on errors, and TrashCan exposes a further read-only list.
 */
using System;
using System.Collections.Generic;
using RalraTix.Infrastructure;

namespace RalraTix.Interfaces
{
    public interface IErrorService
    {
        List<RalraTix.Infrastructure.ViewModelError> AddError(string description, RalraTix.Infrastructure.ViewModelError.ErrorAction action, RalraTix.Infrastructure.ViewModelError.ErrorSeverity severity, string title = null, List<string> errorItems = null, Exception ex = null);
        List<RalraTix.Infrastructure.ViewModelError> GetErrors();
        void ProcessErrors();

        List<ViewModelError> TrashCan { get; }
    }
}
