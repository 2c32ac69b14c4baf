/*
 * Collects view-model errors in a pending list and handles them in one pass. Each error is logged,
 * shown in a dialog, both, or neither according to its Action, and its description is always
 * written to the trace. Afterwards the pending errors move to TrashCan when
 * ClearErrorsAfterProcessing is true, which is its initial value. AddError and GetErrors return
 * the live pending list, so callers see later additions and the clearing.
 */
using RalraTix.Infrastructure;
using RalraTix.Interfaces;
using Acr.UserDialogs;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamariners.Core.Shared.Common.Helpers;

namespace RalraTix.Services.Internal
{
    public class ErrorService : IErrorService
    {
        /// <summary>
        /// Accumulates every processed error, and nothing here ever empties it.
        /// </summary>
        public List<ViewModelError> TrashCan { get; private set; }
        private List<ViewModelError> _errors;
        private readonly IPageDialogService _pageDialogService;
        private readonly ILogger _logger;
        private readonly IUserDialogs _userDialogs;

        /// <summary>
        /// When false, the same errors are handled again on the next ProcessErrors call.
        /// </summary>
        public bool ClearErrorsAfterProcessing { get; set; }

        public ErrorService(IPageDialogService pageDialogService, ILogger logger, IUserDialogs userDialogs)
        {
            _pageDialogService = pageDialogService;
            _logger = logger;
            _errors = new List<ViewModelError>();
            TrashCan = new List<ViewModelError>();
            _userDialogs = userDialogs;
            ClearErrorsAfterProcessing = true;
        }

        /// <summary>
        /// A null title is allowed; DisplayError then uses the severity name.
        /// </summary>
        public List<ViewModelError> AddError(string description, ViewModelError.ErrorAction action, ViewModelError.ErrorSeverity severity, string title = null, List<string> errorItems = null, Exception ex = null)
        {
            var error = new ViewModelError(title, description, action, severity, errorItems, ex);
            _errors.Add(error);
            return _errors;
        }

        /// <summary>
        /// Errors are handled in the order they were added; after the loop the pending list is
        /// moved to TrashCan unless ClearErrorsAfterProcessing is off.
        /// </summary>
        public void ProcessErrors()
        {
            foreach (var error in _errors)
            {
                switch (error.Action)
                {
                    case ViewModelError.ErrorAction.Log:
                        LogError(error);
                        break;
                    case ViewModelError.ErrorAction.Display:
                        DisplayError(error);
                        break;
                    case ViewModelError.ErrorAction.DisplayAndLog:
                        LogError(error);
                        DisplayError(error);
                        break;
                    case ViewModelError.ErrorAction.None:
                        break;
                }
                // Runs for every error, including those with Action None.
                TraceHelpers.WriteToTrace(error.Description);
            }
            if (ClearErrorsAfterProcessing)
                ErrorClear();
        }

        /// <summary>
        /// The errors are copied into TrashCan before the pending list is cleared, so they stay
        /// reachable after processing.
        /// </summary>
        protected virtual void ErrorClear()
        {
            TrashCan.AddRange(_errors);
            _errors.Clear();
        }

        public List<ViewModelError> GetErrors()
        {
            return _errors;
        }

        /// <summary>
        /// async void: ProcessErrors does not wait for the dialog, so the loop goes on and several
        /// alerts may be requested one after another.
        /// </summary>
        private async void DisplayError(ViewModelError error)
        {
            // Hides any loading indicator before the alert is requested.
            _userDialogs.HideLoading();
            // A null title falls back to the severity name, so a Warning error without a title is
            // shown as "Warning".
            var alert = new ErrorAlert
                            {
                                Description = error.Description,
                                Title = error.Title ?? error.Severity.ToString(),
                                ErrorItems = error.ErrorItems?.Distinct().ToDictionary(x => x, x => x),
                                ViewModelType = GetType(),
                                Severity = error.Severity
                            };
            await _pageDialogService.DisplayAlertAsync(alert.Title, alert.Description, "OK");
        }

        private void LogError(ViewModelError error)
        {
            // When no exception is attached, the description is wrapped in a new Exception so the
            // logger always receives one.
            _logger.LogAction(error.Exception ?? new Exception(error.Description));
        }
    }
}
