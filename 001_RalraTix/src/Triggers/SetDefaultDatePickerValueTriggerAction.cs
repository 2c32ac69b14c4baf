/*
 * Trigger action that gives a focused date picker the current date when it still holds a
 * placeholder date.
 */
using System;
using Xamarin.Forms;

namespace RalraTix.Triggers
{
    public class SetDefaultDatePickerValueTriggerAction : TriggerAction<DatePicker>
    {
        protected override void Invoke(DatePicker datepicker)
        {
            if (datepicker.IsFocused == true)
            {
                // For example, a focused picker showing 1 January 1900 becomes DateTime.Now, time
                // of day included; any other date is left alone.
                if (datepicker.Date == new DateTime(1900, 1, 1) || datepicker.Date == DateTime.MinValue || datepicker.Date == new DateTime())
                    datepicker.Date = DateTime.Now;
            }
        }
    }
}
