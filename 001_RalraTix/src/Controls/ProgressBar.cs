/*
 * Draws a horizontal progress bar: an AbsoluteLayout with a fixed background colour holds a
 * coloured BoxView whose proportional width follows Progress, and a small white centred label
 * above it shows the percentage. Progress is a two-way bindable integer. When it changes, the
 * OnPropertyChanged override rewrites the label and resizes the fill, so values from 0 to 100 run
 * from an empty bar to a full one. FrontColor is a plain property that recolours the fill
 * directly.
 */
using System;
using System.Linq;
using Xamarin.Forms;

namespace RalraTix.Controls
{
    public class ProgressBar : ContentView
    {
        /// <summary>
        /// TwoWay by default, so a binding that states no mode also writes changes back to its
        /// source.
        /// </summary>
        public static readonly BindableProperty ProgressProperty =
            BindableProperty.Create("Progress", typeof(int), typeof(ProgressBar),
                default(int), BindingMode.TwoWay);

        private Color _frontColor = Color.FromHex("#F5C833");
        public Color FrontColor
        {
            get { return _frontColor; }
            // The new colour is stored and given to the fill BoxView, which repaints the bar.
            set
            {
                // Skipping an equal colour avoids a needless repaint and change notice.
                if (Equals(_frontColor, value))
                    return;

                _frontColor = value;
                _progressBoxView.Color = value;
                OnPropertyChanged(nameof(FrontColor));
            }
        }

        public int Progress
        {
            get { return (int)GetValue(ProgressProperty); }
            set
            {
                if (Progress == value)
                    return;

                // Both this call and the next line notify under the name "Progress", which is the
                // name the override below matches before it redraws.
                SetValue(ProgressProperty, value);
                OnPropertyChanged(nameof(Progress));
            }
        }

        private Label _label;
        private AbsoluteLayout _mainLayout;
        private BoxView _progressBoxView;


        public ProgressBar()
        {
            _label = new Label
            {
                TextColor = Color.White,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = 9
            };

            _mainLayout = new AbsoluteLayout
            {
                Margin = new Thickness(0, 4),
                BackgroundColor = Color.FromHex("#4B4A49")
            };

            AbsoluteLayout.SetLayoutBounds(_label, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(_label, AbsoluteLayoutFlags.All);

            _progressBoxView = new BoxView
            {
                Color = FrontColor
            };
            // Proportional flags make the width a fraction of the track, so Progress 40 gives 0.4.
            // During construction Progress is still 0, so the fill starts empty and the label
            // stays blank.
            AbsoluteLayout.SetLayoutBounds(_progressBoxView, new Rectangle(0, 0, Progress / 100f, 1));
            AbsoluteLayout.SetLayoutFlags(_progressBoxView, AbsoluteLayoutFlags.All);

            if (Progress > 0)
            {
                _label.Text = $"{Progress}%";
            }

            _mainLayout.Children.Add(_progressBoxView);
            // Added after the fill, so the label is drawn above it.
            _mainLayout.Children.Add(_label);

            Content = _mainLayout;
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == ProgressProperty.PropertyName)
            {
                // The text is only set for positive values; dropping back to 0 clears it, as at
                // construction.
                if (Progress > 0)
                {
                    _label.Text = $"{Progress}%";
                }
                else
                {
                    _label.Text = null;
                }

                AbsoluteLayout.SetLayoutBounds(_progressBoxView, new Rectangle(0, 0, Progress / 100f, 1));
            }
        }
    }
}
