/*
 * A reminder panel switches between three layouts: view, edit and "not applicable". It rebuilds
 * its grid rows and toggles which named children are visible. Each property-changed callback reads
 * the other flag's current value, so the final layout depends on both flags and on the order in
 * which they change. Row heights come from Device.OnPlatform, whose arguments are the iOS, Android
 * and Windows Phone values.
 */
using Xamarin.Forms;

namespace RalraTix.Controls
{
    public partial class ReminderPanelControl : Grid
    {
        public static readonly BindableProperty IsEditModeProperty =
            BindableProperty.Create(nameof(IsEditMode), typeof(bool), typeof(ReminderPanelControl), false,
                BindingMode.Default, propertyChanged: IsEditModePropertyChanged);

        /// <summary>
        /// TwoWay, so a change made inside the control flows back to the bound source.
        /// </summary>
        public static readonly BindableProperty IsReminderAvailableProperty =
            BindableProperty.Create(nameof(IsReminderAvailable), typeof(bool), typeof(ReminderPanelControl), false,
                BindingMode.TwoWay, propertyChanged: IsReminderAvailablePropertyChanged);

        public ReminderPanelControl()
        {
            InitializeComponent();
            // Must follow InitializeComponent, because it touches named children created there.
            ActivateReminderDisabledViewMode();
        }

        public bool IsEditMode
        {
            get { return (bool)GetValue(IsEditModeProperty); }
            // Bindings call SetValue directly and skip this setter, so layout logic lives in the
            // propertyChanged callbacks.
            set
            {
                if (IsEditMode == value)
                {
                    return;
                }

                SetValue(IsEditModeProperty, value);
                OnPropertyChanged(nameof(IsEditMode));
            }
        }

        public bool IsReminderAvailable
        {
            get { return (bool)GetValue(IsReminderAvailableProperty); }
            set
            {
                if (IsReminderAvailable == value)
                {
                    return;
                }

                SetValue(IsReminderAvailableProperty, value);
                OnPropertyChanged(nameof(IsReminderAvailable));
            }
        }

        private static void IsEditModePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (ReminderPanelControl)bindable;

            if ((bool)newValue)
            {
                // With no reminder, the two disabled-mode rows are replaced by one header row: 17
                // units on iOS, 20 elsewhere.
                if (!control.IsReminderAvailable)
                {
                    control.RowDefinitions.Clear();
                    control.RowDefinitions.Add(new RowDefinition { Height = new GridLength(Device.OnPlatform(17, 20, 20), GridUnitType.Absolute) });
                }

                control.ReminderButtonImage.IsVisible = true;
                control.ReminderButtonLabel.IsVisible = true;
                control.ReminderTitileLabel.IsVisible = false;
                control.ReminderNotApplicableLabel.IsVisible = false;
                return;
            }

            control.ReminderButtonImage.IsVisible = false;
            control.ReminderButtonLabel.IsVisible = false;
            control.ReminderTitileLabel.IsVisible = true;

            // Leaving edit mode without a reminder restores the disabled layout. The rows are
            // cleared first because ActivateReminderDisabledViewMode only appends.
            if (!control.IsReminderAvailable)
            {
                control.ReminderViewEditBodyContent.IsVisible = false;
                control.RowDefinitions.Clear();
                control.ActivateReminderDisabledViewMode();
            }
        }

        private static void IsReminderAvailablePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (ReminderPanelControl)bindable;

            if ((bool)newValue)
            {
                // Outside edit mode the grid becomes a header row plus a body row, for example 17
                // and 53 on iOS.
                if (!control.IsEditMode)
                {
                    control.RowDefinitions.Clear();
                    control.RowDefinitions.Add(new RowDefinition { Height = new GridLength(Device.OnPlatform(17, 20, 20), GridUnitType.Absolute) });
                    control.ReminderTitileLabel.IsVisible = true;
                    control.ReminderNotApplicableLabel.IsVisible = false;
                    control.RowDefinitions.Add(new RowDefinition { Height = new GridLength(Device.OnPlatform(53, 55, 55), GridUnitType.Absolute) });
                    control.ReminderViewEditBodyContent.IsVisible = true;
                    return;
                }

                // In edit mode the existing header row is kept and only a body row is appended,
                // giving 17 and 53 on iOS after the edit-mode header.
                control.RowDefinitions.Add(new RowDefinition { Height = new GridLength(Device.OnPlatform(53, 55, 55), GridUnitType.Absolute) });
                control.ReminderViewEditBodyContent.IsVisible = true;
                return;
            }

            if (!control.IsEditMode)
            {
                control.ReminderViewEditBodyContent.IsVisible = false;
                control.RowDefinitions.Clear();
                control.ActivateReminderDisabledViewMode();
                return;
            }

            // Removing the reminder during edit mode keeps the header. The body row is dropped
            // only when exactly two rows exist.
            control.ReminderViewEditBodyContent.IsVisible = false;
            if (control.RowDefinitions.Count == 2)
            {
                control.RowDefinitions.RemoveAt(1);
            }
        }

        /// <summary>
        /// Appends rows without clearing, so the callbacks clear RowDefinitions first to avoid
        /// stacking extra rows.
        /// </summary>
        private void ActivateReminderDisabledViewMode()
        {
            RowDefinitions.Add(new RowDefinition { Height = new GridLength(20d, GridUnitType.Absolute) });
            RowDefinitions.Add(new RowDefinition { Height = new GridLength(Device.OnPlatform(20, 25, 25), GridUnitType.Absolute) });
            ReminderTitileLabel.IsVisible = true;
            ReminderNotApplicableLabel.IsVisible = true;
        }
    }
}
