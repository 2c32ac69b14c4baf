/*
 * Wraps a titled description field in a Grid whose labels and editor are named elements created by
 * InitializeComponent. Three one-way string properties (title, placeholder, view value) each copy
 * any non-null new value into their own label. EditValueString is two-way and kept in step with
 * the editor in both directions: typing writes the property, and setting the property writes the
 * editor text. Equality checks on both sides stop the two updates from feeding each other.
 */
using System;
using RalraTix.Converters;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Forms9Patch;
using RalraTix.Triggers;
using FormsCommunityToolkit.Effects;

namespace RalraTix.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DescriptionPanelControl : Grid
    {
        /// <summary>
        /// Defaults to "Title String"; the change callback only runs when the value changes, so the
        /// label keeps its own text until a different value is set.
        /// </summary>
        public static readonly BindableProperty TitleStringProperty = BindableProperty.Create(
           "TitleString",
           typeof(string),
           typeof(DescriptionPanelControl),
           "Title String",
           BindingMode.OneWay,
           null,
           TitleStringPropertyChanged);

        public static readonly BindableProperty PlaceholderStringProperty = BindableProperty.Create(
           "PlaceholderString",
           typeof(string),
           typeof(DescriptionPanelControl),
           "Placeholder String",
           BindingMode.OneWay,
           null,
           PlaceholderStringPropertyChanged);

        public static readonly BindableProperty ViewValueStringProperty = BindableProperty.Create(
           "ViewValueString",
           typeof(string),
           typeof(DescriptionPanelControl),
           "View Value String",
           BindingMode.OneWay,
           null,
           ViewValueStringPropertyChanged);

        /// <summary>
        /// TwoWay by default so a bound source receives the user's edits without declaring a mode;
        /// starts as an empty string rather than sample text.
        /// </summary>
        public static readonly BindableProperty EditValueStringProperty = BindableProperty.Create(
           "EditValueString",
           typeof(string),
           typeof(DescriptionPanelControl),
           string.Empty,
           BindingMode.TwoWay,
           null,
           EditValueStringPropertyChanged);

        public DescriptionPanelControl()
        {
            // Creates TitleLabel, PlaceholderValueLabel, ViewValueLabel and ValueEditor, which
            // every change callback below dereferences.
            InitializeComponent();
        }

        /// <summary>
        /// Pushes each keystroke into EditValueString; typing "ab" sets it to "ab", and the
        /// callback then finds the editor already holds "ab" and stops.
        /// </summary>
        void ValueEditor_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            EditValueString = ValueEditor.Text;
        }

        static void TitleStringPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // A null value is ignored, so the label keeps its previous text instead of being
            // cleared.
            if (newValue == null)
            {
                return;
            }

            ((DescriptionPanelControl)bindable).TitleLabel.Text = (string)newValue;
        }

        public string TitleString
        {
            get
            {
                return (string)GetValue(TitleStringProperty);
            }
            set
            {
                // Returns early when the value is unchanged, so neither SetValue nor the extra
                // named notification runs.
                if (TitleString == value)
                {
                    return;
                }

                SetValue(TitleStringProperty, value);
                OnPropertyChanged("TitleString");
            }
        }

        static void PlaceholderStringPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (newValue == null)
            {
                return;
            }

            ((DescriptionPanelControl)bindable).PlaceholderValueLabel.Text = (string)newValue;
        }

        public string PlaceholderString
        {
            get
            {
                return (string)GetValue(PlaceholderStringProperty);
            }
            set
            {
                if (PlaceholderString == value)
                {
                    return;
                }

                SetValue(PlaceholderStringProperty, value);
                OnPropertyChanged("PlaceholderString");
            }
        }

        /// <summary>
        /// Same pattern as the title: a non-null value is copied into ViewValueLabel, null leaves
        /// it unchanged.
        /// </summary>
        static void ViewValueStringPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (newValue == null)
            {
                return;
            }

            ((DescriptionPanelControl)bindable).ViewValueLabel.Text = (string)newValue;
        }

        public string ViewValueString
        {
            get
            {
                return (string)GetValue(ViewValueStringProperty);
            }
            set
            {
                if (ViewValueString == value)
                {
                    return;
                }

                SetValue(ViewValueStringProperty, value);
                OnPropertyChanged("ViewValueString");
            }
        }

        static void EditValueStringPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (newValue == null)
            {
                return;
            }

            // Skips the write when the editor already shows this text, which ends the loop started
            // by ValueEditor_OnTextChanged and avoids a redundant TextChanged event.
            if (((DescriptionPanelControl) bindable).ValueEditor.Text == (string)newValue)
            {
                return;
            }

            ((DescriptionPanelControl) bindable).ValueEditor.Text = (string) newValue;
        }

        public string EditValueString
        {
            get
            {
                return (string)GetValue(EditValueStringProperty);
            }
            set
            {
                // Guarding here as well means a value coming back from the editor that equals the
                // current one causes no second property-change round trip.
                if (EditValueString == value)
                {
                    return;
                }

                SetValue(EditValueStringProperty, value);
                OnPropertyChanged("EditValueString");
            }
        }
    }
}
