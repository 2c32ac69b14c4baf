using RalraTix.Common.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalraTix.Controls
{
    /// <summary>
    /// A search entry and its results, bound to an AutoCompleteViewModel ("Issued by", vessel, rank).
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AutoCompleteView : StackLayout
    {
        public AutoCompleteView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Each text change goes to the value-changed command, which searches on the first character.
        /// </summary>
        void Entry_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            (BindingContext as AutoCompleteViewModel)?.AutoCompleteValueChangedCommand.Execute(e.NewTextValue ?? "");
        }

        /// <summary>
        /// A tapped search result becomes the selection.
        /// </summary>
        void List_OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            (BindingContext as AutoCompleteViewModel)?.AutoCompleteSelectionChangedCommand.Execute(((SearchResult)e.Item).Name);
        }
    }
}
