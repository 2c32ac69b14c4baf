/*
 * A Xamarin.Forms list cell whose constructor loads its XAML-defined layout through
 * InitializeComponent.
 */
using Xamarin.Forms;

namespace RalraTix
{
    public partial class HomePageAccordionCell : ViewCell
	{
		public HomePageAccordionCell()
		{
			InitializeComponent();
		}
	}
}
