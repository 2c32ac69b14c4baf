using Xamarin.Forms;

namespace RalraTix.Controls
{
    /// <summary>
    /// Picker whose items show the property named by DisplayProperty.
    /// </summary>
    public class BindablePicker : Picker
    {
        private string _displayProperty;

        public string DisplayProperty
        {
            get { return _displayProperty; }
            set
            {
                _displayProperty = value;
                ItemDisplayBinding = new Binding(value);
            }
        }
    }
}
