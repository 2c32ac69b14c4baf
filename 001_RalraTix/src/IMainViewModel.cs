/*
 * Contract for the app-wide view model: the current Document, authentication and session-start
 * flags, lists of Setting lookups (maritals, countries, genders and others), a SettingPair country
 * list for unauthenticated use, document templates, a read-only Member, and four events.
 */
using RalraTix.Common.Models;
using System;
using System.Collections.Generic;

namespace RalraTix
{
    public interface IMainViewModel
    {
        Document CurrentDocument { get; set; }

        bool IsAuthenticated { get; set; }
        bool IsSessionStarted { get; set; }
        List<SettingPair> CountriesUnauthenticated { get; set; }
        List<Setting> Maritals { get; set; }
        List<Setting> Countries { get; set; }
        List<Setting> Genders { get; set; }
        List<Setting> Statuses { get; set; }
        List<Setting> Nationalities { get; set; }
        List<Setting> AssignmentTypes { get; set; }
        List<Setting> VesselTypes { get; set; }
        List<Setting> DocumentTypes { get; set; }
        List<Setting> DocumentSubTypes { get; set; }

        List<DocumentTemplate> DocumentTemplates { get; set; }

        List<Setting> Departments { get; set; }

        Member Member { get; }

        /// <summary>
        /// The events come in pairs: one for authentication and one for session start, each with a
        /// Completed counterpart.
        /// </summary>
        event EventHandler OnAuthenticated;
        event EventHandler OnSessionStarted;
        event EventHandler OnAuthenticatedCompleted;
        event EventHandler OnSessionStartedCompleted;
    }
}
