/*
 * Constant resource identifiers for page-specific images, each built from the NS prefix, a page
 * segment and an image name, so HomePage_shipicon becomes
 * "RalraTix.Resources.Images.Views.HomePage.shipicon". Fields are grouped by page, and the part of
 * each field name before the first underscore names the page segment it uses, except in the
 * MasterDetailPage group. No identifier here carries a file extension. Being const, every value is
 * fixed at compile time and copied into the code that uses it.
 */
namespace RalraTix.Resources.Images
{
    public static class Views
    {
        /// <summary>
        /// The trailing dot lets each constant append "Page.name" directly, without a separator of
        /// its own.
        /// </summary>
        private const string NS = "RalraTix.Resources.Images.Views.";
        /// <summary>
        /// Login screen images: a test icon, a header arrow, white icons for the username and
        /// password fields, and white icons named for three social networks.
        /// </summary>
        public const string LoginPage_test_icon = NS + "LoginPage.test_icon";
        public const string LoginPage_header_arrow_left = NS + "LoginPage.header_arrow_left";
        public const string LoginPage_password_white = NS + "LoginPage.password_white";
        public const string LoginPage_username_white = NS + "LoginPage.username_white";
        public const string LoginPage_linkedin_white = NS + "LoginPage.linkedin_white";
        public const string LoginPage_googleplus_white = NS + "LoginPage.googleplus_white";
        public const string LoginPage_facebook_white = NS + "LoginPage.facebook_white";
        /// <summary>
        /// Dashboard images: five tab icons for assignment, calendar, document, home and job
        /// search, then the header background, the logo and the hamburger.
        /// </summary>
        public const string DashboardPage_assignment_tabicon = NS + "DashboardPage.assignment_tabicon";
        public const string DashboardPage_calendar_tabicon = NS + "DashboardPage.calendar_tabicon";
        public const string DashboardPage_document_tabicon = NS + "DashboardPage.document_tabicon";
        public const string DashboardPage_home_tabicon = NS + "DashboardPage.home_tabicon";
        public const string DashboardPage_jobsearch_tabicon = NS + "DashboardPage.jobsearch_tabicon";
        public const string DashboardPage_header_background = NS + "DashboardPage.header_background";
        public const string DashboardPage_header_logo = NS + "DashboardPage.header_logo";
        public const string DashboardPage_hamburger = NS + "DashboardPage.hamburger";
        /// <summary>
        /// Home page images. Most of them carry a dashboard_ prefix in both the field and the path,
        /// so the name after the page segment keeps that prefix, as in
        /// "HomePage.dashboard_alerticon".
        /// </summary>
        public const string HomePage_shipicon = NS + "HomePage.shipicon";
        public const string HomePage_footerbanner = NS + "HomePage.footerbanner";
        public const string HomePage_dashboard_alertcountcircle = NS + "HomePage.dashboard_alertcountcircle";
        public const string HomePage_dashboard_alerticon = NS + "HomePage.dashboard_alerticon";
        public const string HomePage_dashboard_alertitemfirsticon = NS + "HomePage.dashboard_alertitemfirsticon";
        public const string HomePage_dashboard_alertorange = NS + "HomePage.dashboard_alertorange";
        public const string HomePage_dashboard_alertred = NS + "HomePage.dashboard_alertred";
        public const string HomePage_dashboard_alertsdownarrow = NS + "HomePage.dashboard_alertsdownarrow";
        public const string HomePage_dashboard_annoucementsicon = NS + "HomePage.dashboard_annoucementsicon";
        public const string HomePage_dashboard_annoucementsicon_orange = NS + "HomePage.dashboard_annoucementsicon_orange";
        public const string HomePage_dashboard_annoucementsyellow = NS + "HomePage.dashboard_annoucementsyellow";
        public const string HomePage_dashboard_bgalerts = NS + "HomePage.dashboard_bgalerts";
        public const string HomePage_dashboard_bgalertsexpired = NS + "HomePage.dashboard_bgalertsexpired";
        public const string HomePage_dashboard_bgannouncementshighalert = NS + "HomePage.dashboard_bgannouncementshighalert";
        public const string HomePage_dashboard_bgeventsfirstalert = NS + "HomePage.dashboard_bgeventsfirstalert";
        public const string HomePage_dashboard_event_orange = NS + "HomePage.dashboard_event_orange";
        public const string HomePage_dashboard_event_yellow = NS + "HomePage.dashboard_event_yellow";
        public const string HomePage_dashboard_eventsicon = NS + "HomePage.dashboard_eventsicon";
        public const string HomePage_dashboard_newsicon = NS + "HomePage.dashboard_newsicon";
        /// <summary>
        /// These last three, like the first two, have no dashboard_ prefix.
        /// </summary>
        public const string HomePage_more_item = NS + "HomePage.more_item";
        public const string HomePage_news_arrowright = NS + "HomePage.news_arrowright";
        public const string HomePage_newsimage = NS + "HomePage.newsimage";
        /// <summary>
        /// These fields are named MasterDetailPage_ but resolve under the MainMasterDetailPage
        /// segment, so a search by field prefix will not match the path.
        /// </summary>
        public const string MasterDetailPage_hamburgerbackground = NS + "MainMasterDetailPage.hamburgerbackground";
        public const string MasterDetailPage_sidebar_abouticon = NS + "MainMasterDetailPage.sidebar_abouticon";
        public const string MasterDetailPage_sidebar_logouticon = NS + "MainMasterDetailPage.sidebar_logouticon";
        public const string MasterDetailPage_sidebar_settingsicon = NS + "MainMasterDetailPage.sidebar_settingsicon";
        /// <summary>
        /// Welcome screen images: a header background and logo, a main background and a white logo.
        /// </summary>
        public const string WelcomePage_header_background = NS + "WelcomePage.header_background";
        public const string WelcomePage_header_logo = NS + "WelcomePage.header_logo";
        public const string WelcomePage_main_background = NS + "WelcomePage.main_background";
        public const string WelcomePage_white_logo = NS + "WelcomePage.white_logo";
        /// <summary>
        /// Document list images; the mail icon comes in an enabled form and a disabled form.
        /// </summary>
        public const string DocumentListPage_AddIcon = NS + "DocumentListPage.AddIcon";
        public const string DocumentListPage_MailIcon = NS + "DocumentListPage.MailIcon";
        /// <summary>
        /// Resolves to "…DocumentListPage.MailIcon_disabled", spelled as the string value shows
        /// rather than as the field name shows.
        /// </summary>
        public const string DocumentListPage_MailIcon_disbaled = NS + "DocumentListPage.MailIcon_disabled";
        public const string DocumentListPage_passporticon = NS + "DocumentListPage.passporticon";
        public const string DocumentListPage_LockIcon = NS + "DocumentListPage.LockIcon";
        /// <summary>
        /// Three alert icons in red, orange and yellow, differing only in the last path segment.
        /// </summary>
        public const string DocumentListPage_AlertRed = NS + "DocumentListPage.AlertRed";
        public const string DocumentListPage_AlertOrange = NS + "DocumentListPage.AlertOrange";
        public const string DocumentListPage_AlertYellow = NS + "DocumentListPage.AlertYellow";
        /// <summary>
        /// Assignment list icons for ship, corporate and rotational entries.
        /// </summary>
        public const string AssignmentListPage_ShipIcon = NS + "AssignmentListPage.ShipIcon";
        public const string AssignmentListPage_CorporateIcon = NS + "AssignmentListPage.CorporateIcon";
        public const string AssignmentListPage_RotationalIcon = NS + "AssignmentListPage.RotationalIcon";
        /// <summary>
        /// Profile page fields start with capitals but their path names are lowercase, so
        /// Photo_edit_icon resolves to "ProfilePage.photo_edit_icon".
        /// </summary>
        public const string ProfilePage_Photo_edit_icon = NS + "ProfilePage.photo_edit_icon";
        public const string ProfilePage_Contact_plus = NS + "ProfilePage.contact_plus";
        public const string ProfilePage_Contact_minus = NS + "ProfilePage.contact_minus";
        /// <summary>
        /// Add_document resolves to a name with an extra _icon suffix:
        /// "ProfilePage.add_document_icon".
        /// </summary>
        public const string ProfilePage_Add_document = NS + "ProfilePage.add_document_icon";
        /// <summary>
        /// Document details images: search, camera, file picker, view, remove, checked and
        /// unchecked, back, delete and edit icons.
        /// </summary>
        public const string DocumentDetailsPage_SearchIcon = NS + "DocumentDetailsPage.SearchIcon";
        public const string DocumentDetailsPage_CameraIcon = NS + "DocumentDetailsPage.CameraIcon";
        public const string DocumentDetailsPage_ChooseFileIcon = NS + "DocumentDetailsPage.ChooseFileIcon";
        public const string DocumentDetailsPage_ViewDocumentIcon = NS + "DocumentDetailsPage.ViewDocumentIcon";
        public const string DocumentDetailsPage_RemoveIcon = NS + "DocumentDetailsPage.RemoveIcon";
        public const string DocumentDetailsPage_CheckedIcon = NS + "DocumentDetailsPage.CheckedIcon";
        public const string DocumentDetailsPage_UncheckedIcon = NS + "DocumentDetailsPage.UncheckedIcon";
        public const string DocumentDetailsPage_BackArrow = NS + "DocumentDetailsPage.BackArrow";
        public const string DocumentDetailsPage_DeleteIcon = NS + "DocumentDetailsPage.DeleteIcon";
        public const string DocumentDetailsPage_EditIcon = NS + "DocumentDetailsPage.EditIcon";
        /// <summary>
        /// The calendar and job list pages share the Comming_Soon name, each under its own page
        /// segment.
        /// </summary>
        public const string CalendarListPage_Comming_Soon = NS + "CalendarListPage.Comming_Soon";
        public const string JobsListPage_Comming_Soon = NS + "JobsListPage.Comming_Soon";
    }
}
