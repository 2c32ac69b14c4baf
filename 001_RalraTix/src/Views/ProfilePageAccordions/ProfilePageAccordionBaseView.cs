/*
 * A collapsible section whose header row holds a full-width bar, a plus/minus icon and the title,
 * with a content row below it. Tapping the bar flips IsExpanded, and OnPropertyChanged reacts by
 * swapping the icon and adding or removing the T view in the content row. The T view is built
 * once, on the first expand, and reused after that.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace RalraTix.Views.ProfilePageAccordions {
    public class ProfilePageAccordionBaseView<T> : ContentView where T : ContentView, new() {
        private readonly Grid _mainLayout;
        private readonly Image _icon;

        private T _expandedView;

        /// <summary>
        /// Defaults to false, so the section starts collapsed. TwoWay lets a bound view-model both
        /// open the section and see taps.
        /// </summary>
        public static readonly BindableProperty IsExpandedProperty = BindableProperty.Create(nameof(IsExpanded), typeof(bool), typeof(ProfilePageAccordionBaseView<T>), false, BindingMode.TwoWay);

        public bool IsExpanded {
            get { return (bool)GetValue(IsExpandedProperty); }
            set {
                // Bindings write through SetValue and skip this setter, so the expand and collapse
                // logic lives in OnPropertyChanged to cover both paths.
                if (IsExpanded == value) {
                    return;
                }
                // SetValue raises the change that adds or removes the view.
                SetValue(IsExpandedProperty, value);
            }
        }

        public ProfilePageAccordionBaseView(string title) {
            _mainLayout = new Grid() {
                Padding = new Thickness(0),
                RowSpacing = 0
            };
            // Row 0 is the fixed 35-unit header and row 1 sizes to the expanded content. Column 0
            // is 25 units for the icon and column 1 takes the rest for the title.
            _mainLayout.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(35, GridUnitType.Absolute) });
            _mainLayout.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(0, GridUnitType.Auto) });
            _mainLayout.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(25, GridUnitType.Absolute) });
            _mainLayout.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });


            var line = new BoxView() {
                Color = Color.FromRgb(176, 187, 188)
            };
            line.GestureRecognizers.Add(new TapGestureRecognizer() {
                Command = new Command(() => IsExpanded = !IsExpanded)
            });
            // The right and bottom indexes are exclusive, so (0, 2, 0, 1) spans both header
            // columns. The bar is the only tap target because the icon and label are
            // InputTransparent.
            _mainLayout.Children.Add(line, 0, 2, 0, 1);

            _icon = new Image() {
                InputTransparent = true,
                Margin = 5,
                Source = Forms9Patch.ImageSource.FromMultiResource("RalraTix.Resources.Images.Views.ProfilePage.contact_plus")
            };
            _mainLayout.Children.Add(_icon, 0, 0);

            var label = new Label() {
                TextColor = Color.FromRgb(51, 80, 89),
                FontSize = 17,
                FontFamily = "RalraTix.Resources.Fonts.Raleway-Regular.ttf",
                Text = title,
                InputTransparent = true,
                VerticalTextAlignment = TextAlignment.Center
            };
            label.Effects.Add(new RalraTix.Effects.CustomFontsLoaderEffect());

            _mainLayout.Children.Add(label, 1, 2, 0, 1);

            this.Content = _mainLayout;
        }

        protected override void OnPropertyChanged(string propertyName = null) {
            base.OnPropertyChanged(propertyName);

            if (propertyName == IsExpandedProperty.PropertyName) {
                if (IsExpanded) {
                    _icon.Source = Forms9Patch.ImageSource.FromMultiResource("RalraTix.Resources.Images.Views.ProfilePage.contact_minus");
                    ExpandView();
                } else {
                    _icon.Source = Forms9Patch.ImageSource.FromMultiResource("RalraTix.Resources.Images.Views.ProfilePage.contact_plus");
                    CloseView();
                }
            }
        }

        private void ExpandView() {
            // Lazy creation: BindingContext is set explicitly from the accordion's context as it
            // is at this moment.
            if (_expandedView == null) {
                _expandedView = new T() { BindingContext = this.BindingContext };
            }
            // (0, 2, 1, 2) places the view across both columns of row 1.
            _mainLayout.Children.Add(_expandedView, 0, 2, 1, 2);
        }

        private void CloseView() {
            _mainLayout.Children.Remove(_expandedView);
        }
    }
}
