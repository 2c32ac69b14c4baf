/*
 * Home page event cell model built from an Event data model by GenerateFromEvent, which copies the
 * name, colour code, reminder id and read flag, and formats the start date into day, weekday and
 * detail text. The icon follows IconStatus: 'O' gives the orange event image, any other code the
 * yellow one.
 */
using System;

using Xamarin.Forms;

using RalraTix.Common.Models;
using RalraTix.ViewModels.HomePageCells;

namespace RalraTix.HomePageCells
{
    public class EventItemViewModel : HomeItemViewModelBase
    {
        public char IconStatus
        {
            get
            {
                return _iconStatus;
            }
            set
            {
                if (_iconStatus == value)
                {
                    return;
                }

                _iconStatus = value;
                RaisePropertyChanged("Icon");
                RaisePropertyChanged("IconStatus");
            }
        }

        private char _iconStatus = 'Y';

        public override ImageSource Icon
        {
            get
            {
                switch (IconStatus)
                {
                    case 'O':
                        return Forms9Patch.ImageSource.FromMultiResource("RalraTix.Resources.Images.Views.HomePage.dashboard_event_orange");

                    default:
                        return Forms9Patch.ImageSource.FromMultiResource("RalraTix.Resources.Images.Views.HomePage.dashboard_event_yellow");
                }
            }
            // Ignores writes; set IconStatus instead, whose setter also raises the Icon notice.
            set { }
        }

        public string Day
        {
            get
            {
                return _day;
            }
            set
            {
                if (string.Equals(_day, value))
                {
                    return;
                }

                _day = value;
                RaisePropertyChanged("Day");
            }
        }

        public string DayOfWeek
        {
            get
            {
                return _dayOfWeek;
            }
            set
            {
                if (string.Equals(_dayOfWeek, value))
                {
                    return;
                }

                _dayOfWeek = value;
                RaisePropertyChanged("DayOfWeek");
            }
        }

        public string Detail
        {
            get
            {
                return _detail;
            }
            set
            {
                if (string.Equals(_detail, value))
                {
                    return;
                }

                _detail = value;
                RaisePropertyChanged("Detail");
            }
        }

        /// <summary>
        /// Takes only the first character of ColorCode as the status, so ColorCode must hold at
        /// least one character; an empty string throws IndexOutOfRangeException and a null one a
        /// NullReferenceException.
        /// </summary>
        public static EventItemViewModel GenerateFromEvent(Event dataModel)
        {
            var result = new EventItemViewModel()
            {
                Title = dataModel.Name,
                IconStatus = dataModel.ColorCode[0],
                Id = dataModel.ReminderId,
                IsRead = dataModel.IsRead
            };

            // Day and weekday use the current culture: a start on the fifth of a month gives "05",
            // and the weekday comes out abbreviated, such as "Tue" in English.
            result.Day = dataModel.StartDate.ToString("dd");
            result.DayOfWeek = dataModel.StartDate.ToString("ddd");
            // A start at 14:30 gives "02:30 PM - " followed by venue and country, since hh is the
            // 12-hour form; the AM/PM marker also follows the current culture.
            result.Detail = string.Format("{0:hh:mm tt} - {1}, {2}", dataModel.StartDate, dataModel.Venue, dataModel.Country);

            return result;
        }

        private string _day;
        private string _dayOfWeek;
        private string _detail;

        public EventItemViewModel()
        {
        }
    }
}
