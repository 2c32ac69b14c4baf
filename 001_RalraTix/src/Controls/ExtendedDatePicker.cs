using System;
using Xamarin.Forms;

namespace RalraTix.Controls
{
    /// <summary>
    /// DatePicker with a nullable date. Setting NullableDate to a value moves Date to it, and a
    /// picked Date is copied back to NullableDate before other DateSelected handlers run. A null
    /// NullableDate leaves Date as it is.
    /// </summary>
    public class ExtendedDatePicker : DatePicker
    {
        public static readonly BindableProperty NullableDateProperty =
            BindableProperty.Create(nameof(NullableDate), typeof(DateTime?), typeof(ExtendedDatePicker),
                null, BindingMode.TwoWay, propertyChanged: OnNullableDateChanged);

        public DateTime? NullableDate
        {
            get { return (DateTime?)GetValue(NullableDateProperty); }
            set { SetValue(NullableDateProperty, value); }
        }

        public ExtendedDatePicker()
        {
            DateSelected += (sender, args) => NullableDate = args.NewDate;
            // Closing the picker on the date it already shows raises no DateSelected; that date is the one picked.
            Unfocused += (sender, args) => NullableDate = Date;
        }

        private static void OnNullableDateChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (newValue is DateTime date)
            {
                ((ExtendedDatePicker)bindable).Date = date;
            }
        }
    }
}
