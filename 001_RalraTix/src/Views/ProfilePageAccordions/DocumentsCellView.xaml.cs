/*
 * Code-behind for a Xamarin.Forms ContentView whose content is declared in its paired XAML markup;
 * the constructor only loads that markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


#pragma warning disable CS1591 
#pragma warning disable RECS0029 // Warns about property or indexer setters and event adders or removers that do not use the value parameter
#pragma warning disable CS0105
#pragma warning disable RECS0017 // Possible compare of value type with 'null'
#pragma warning disable CS3021

namespace RalraTix.Views.ProfilePageAccordions
{
	public partial class DocumentsCellView : ContentView
	{

		public DocumentsCellView ()
		{
			// Builds the XAML-declared elements; without this call the view renders empty and
			// named elements stay null.
			this.InitializeComponent ();
		}
	}
}
