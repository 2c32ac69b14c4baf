// Stand-in for Acr.UserDialogs, written from the RalraTix callers alone: the one busy overlay
// (ShowLoading/HideLoading, callable from any thread) and the toast configuration.
namespace Acr.UserDialogs
{
    public interface IUserDialogs
    {
        void ShowLoading(string title);

        void HideLoading();
    }

    /// <summary>
    /// The busy overlay as state: LoadingText is the text shown, or null while hidden.
    /// </summary>
    public class UserDialogs : IUserDialogs
    {
        private volatile string _loadingText;

        public static IUserDialogs Instance { get; } = new UserDialogs();

        public string LoadingText => _loadingText;

        /// <summary>
        /// Shows the overlay, or replaces its text.
        /// </summary>
        public void ShowLoading(string title)
        {
            _loadingText = title ?? string.Empty;
        }

        /// <summary>
        /// Hides the overlay; does nothing when it is hidden.
        /// </summary>
        public void HideLoading()
        {
            _loadingText = null;
        }
    }

    /// <summary>
    /// The configuration of a toast; building it shows nothing.
    /// </summary>
    public class ToastAction
    {
        public string Text { get; private set; }

        public ToastAction SetText(string text)
        {
            Text = text;
            return this;
        }
    }
}
