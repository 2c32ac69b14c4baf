/*
 * Runs a home screen: a footer banner, the member's photo, a completeness or sea-time figure, a
 * status picker, and four expandable sections for alerts, announcements, calendar events and news.
 * SetViewModel fetches all of this in sequence from services resolved through UnityResolver. It
 * keeps each section's full item list in a field and publishes one flat ItemSource that holds the
 * four section headers. GetItems, the first callback handed to each HomeAccordionViewModel,
 * inserts up to three items after a header, plus a load-more entry when there are more;
 * AddMoreItems inserts the rest, and RemoveItems, the second callback, takes them out. Items shown
 * unread are reported to the member service, and the section's count is recomputed.
 */
using Acr.UserDialogs;
using Forms9Patch;
using RalraTix.Common.Enums;
using RalraTix.Common.Interfaces;
using RalraTix.Common.Models;
using RalraTix.HomePageCells;
using RalraTix.Infrastructure;
using RalraTix.Interfaces;
using RalraTix.ViewModels.HomePageCells;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamariners.Core.Shared.Common.Logger;
using System.Collections;
using Unity;
using ImageSource = Xamarin.Forms.ImageSource;

namespace RalraTix
{
    public class HomePageViewModel : ViewModelBase
    {
        #region Fields

        /// <summary>
        /// Every service field is filled from the UnityResolver container in the constructor,
        /// before SetViewModel first uses them.
        /// </summary>
        private readonly IMainViewModel _mainViewModel;
        private readonly IMemberService _memberService;
        private readonly IGeneralService _generalService;
        private readonly IDocumentService _documentService;
        private readonly IPageDialogService _pageDialogService;
        private readonly IRalraTixClientState _state;
        private readonly IAlertService _alertServices;
        private readonly IAnnouncementService _announcementService;
        private readonly IEventService _eventService;
        private readonly INavigationService _navigationService;
        private readonly IUserDialogs _userDialogs;
        private readonly ILogger _logger;

        /// <summary>
        /// Backs Progress, which is taken from Member.Completeness and decides whether the sea-time
        /// view or the profile view is shown.
        /// </summary>
        private double _progress;
        /// <summary>
        /// Years and months come from Member.SeaTime, index 0 and index 1, and both feed
        /// FormattedSeaTime.
        /// </summary>
        private int _seaTimeYear;
        private int _seaTimeMonths;
        private ImageSource _banner;
        /// <summary>
        /// Set as a side effect of GetBanner, so the banner image and its link always come from the
        /// same fetched image.
        /// </summary>
        private string _bannerUrl;
        private List<UserStatus> _statusList;
        private UserStatus _selectedStatus;

        //Homepage Items
        private List<IHomeItemViewModel> _events;
        /// <summary>
        /// Each section pairs a header item with a list field holding every item fetched for it.
        /// The header's callbacks read these fields when they run, not when they are built, so a
        /// reload that replaces the lists is seen by them.
        /// </summary>
        private IHomeItemViewModel _eventsSection;
        private List<IHomeItemViewModel> _news;
        private IHomeItemViewModel _newsSection;
        private List<IHomeItemViewModel> _announcements;
        private IHomeItemViewModel _announcementsSection;
        private List<IHomeItemViewModel> _alerts;
        private IHomeItemViewModel _alertSection;
        /// <summary>
        /// A flat list for the view: the four section headers in fixed order, with the items of any
        /// expanded section inserted directly after its header.
        /// </summary>
        private ObservableCollection<IHomeItemViewModel> _itemSource;

        private ImageSource _profileImage;
        #endregion
        /// <summary>
        /// Resolves dependencies from the container, then starts loading. SetViewModel is async
        /// void, so the constructor returns as soon as the first await is reached, and the
        /// properties fill in later.
        /// </summary>
        public HomePageViewModel()
        {

            _memberService = UnityResolver.Instance.Resolve<IMemberService>();
            _generalService = UnityResolver.Instance.Resolve<IGeneralService>();
            _documentService = UnityResolver.Instance.Resolve<IDocumentService>();
            _mainViewModel = UnityResolver.Instance.Resolve<IMainViewModel>();
            _pageDialogService = UnityResolver.Instance.Resolve<IPageDialogService>();
            _state = UnityResolver.Instance.Resolve<IRalraTixClientState>();
            _alertServices = UnityResolver.Instance.Resolve<IAlertService>();
            _announcementService = UnityResolver.Instance.Resolve<IAnnouncementService>();
            _eventService = UnityResolver.Instance.Resolve<IEventService>();
            _userDialogs = UnityResolver.Instance.Resolve<IUserDialogs>();
            _logger = UnityResolver.Instance.Resolve<ILogger>();
            _navigationService = UnityResolver.Instance.Resolve<INavigationService>();

            SetViewModel();
        }

        #region Properties
        /// <summary>
        /// For example, a completeness of 100 or more gives true, and ProfileTitle then reads "Sea
        /// Time" instead of "Profile".
        /// </summary>
        public bool ShowSeaTime => Progress >= 100;

        public string ProfileTitle => ShowSeaTime ? "Sea Time" : "Profile";

        public double Progress
        {
            get { return _progress; }
            set
            {
                // ShowSeaTime and ProfileTitle are computed from Progress and have no setters, so
                // their change notices are raised here by hand.
                if (_progress == value) return;
                _progress = value;
                RaisePropertyChanged(nameof(ShowSeaTime));
                RaisePropertyChanged(nameof(ProfileTitle));
                RaisePropertyChanged(nameof(Progress));
            }
        }

        public int SeaTimeYear
        {
            get { return _seaTimeYear; }
            set
            {
                // FormattedSeaTime is rebuilt from both sea-time values on every read, so it is
                // renotified whenever either value changes.
                if (_seaTimeYear == value) return;
                _seaTimeYear = value;
                RaisePropertyChanged(nameof(FormattedSeaTime));
                RaisePropertyChanged(nameof(SeaTimeYear));
            }
        }

        public int SeaTimeMonths
        {
            get { return _seaTimeMonths; }
            set
            {
                if (_seaTimeMonths == value) return;
                _seaTimeMonths = value;
                RaisePropertyChanged(nameof(FormattedSeaTime));
                RaisePropertyChanged(nameof(SeaTimeMonths));
            }
        }

        public ImageSource Banner
        {
            get { return _banner; }
            set
            {
                if (_banner == value) return;
                _banner = value;
                RaisePropertyChanged(nameof(Banner));
            }
        }
        public string BannerUrl
        {
            get { return _bannerUrl; }
            set
            {
                if (_bannerUrl == value) return;
                _bannerUrl = value;
                // BannerClickCommand builds a new command on each read, so announcing it makes
                // bindings pick up a command that sees the new URL.
                RaisePropertyChanged(nameof(BannerClickCommand));
                RaisePropertyChanged(nameof(BannerUrl));
            }
        }

        /// <summary>
        /// An empty or null BannerUrl makes the command do nothing.
        /// </summary>
        public ICommand BannerClickCommand => new DelegateCommand(() =>
        {
            if (!string.IsNullOrEmpty(BannerUrl))
            {
                Device.OpenUri(new Uri(BannerUrl));
            }
        });

        public List<UserStatus> StatusList
        {
            get { return _statusList; }
            set
            {
                if (_statusList == value) return;
                _statusList = value;
                RaisePropertyChanged(nameof(StatusList));
            }
        }

        public ObservableCollection<IHomeItemViewModel> ItemSource
        {
            get { return _itemSource; }
            set
            {
                if (_itemSource == value) return;
                _itemSource = value;
                RaisePropertyChanged(nameof(ItemSource));
            }
        }

        public ImageSource ProfileImage
        {
            get { return _profileImage; }
            set
            {
                if (_profileImage == value) return;
                _profileImage = value;
                RaisePropertyChanged(nameof(ProfileImage));
            }
        }

        public UserStatus SelectedStatus
        {
            get { return _selectedStatus; }
            set
            {
                // Null values and repeated selections are ignored, so the bound picker can never
                // clear the selection.
                if (Equals(_selectedStatus, value) || value == null || _selectedStatus == value) return;
                // The update is sent only when a previous selection exists. On the first load
                // _selectedStatus is still null, so filling the picker from the member's stored
                // status does not echo it back to the server.
                if (_selectedStatus != null && value.StatusId != null)
                {
                    // Runs on the UI thread without being awaited. A failed update shows the alert
                    // inside UpdateMemberStatus, and an exception is shown and logged here.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        try
                        {
                            await UpdateMemberStatus(_mainViewModel.Member.MemberId, value);
                        }
                        catch (Exception ex)
                        {
                            await _pageDialogService.DisplayAlertAsync("Warning", ex.Message, "OK");
                            _logger.LogAction(ex, LogType.Exception);
                        }
                    });
                }
                // The field is set at once, without waiting for the server call queued above, so
                // the picker reflects the choice immediately.
                SetProperty(ref _selectedStatus, value);
            }
        }

        /// <summary>
        /// For SeaTimeYear 3 and SeaTimeMonths 5, this yields the spans "3", "yrs ", "5", "mths",
        /// with the numbers bold at size 12 and the units grey at size 10.
        /// </summary>
        public FormattedString FormattedSeaTime
        {
            get
            {
                var formattedString = new FormattedString();
                formattedString.Spans.Add(new Span { Text = SeaTimeYear.ToString(), FontSize = 12, FontAttributes = FontAttributes.Bold, ForegroundColor = Color.Black });
                formattedString.Spans.Add(new Span { Text = "yrs ", FontSize = 10, ForegroundColor = Color.FromHex("#555555") });
                formattedString.Spans.Add(new Span { Text = SeaTimeMonths.ToString(), FontSize = 12, FontAttributes = FontAttributes.Bold, ForegroundColor = Color.Black });
                formattedString.Spans.Add(new Span { Text = "mths", FontSize = 10, ForegroundColor = Color.FromHex("#555555") });

                return formattedString;
            }
        }
        /// <summary>
        /// Shows a loading indicator for the length of the navigation and removes it on both the
        /// success path and the failure path.
        /// </summary>
        public DelegateCommand NavigateToProfileCommand => new DelegateCommand(async () =>
        {
            _userDialogs.ShowLoading("Loading Profile");
            try
            {
                // A faulted navigation goes to the catch block, which hides the loading.
                await _navigationService.NavigateAsync("ProfilePage");
                _userDialogs.HideLoading();
            }
            catch (Exception ex)
            {
                _userDialogs.HideLoading();
                await _pageDialogService.DisplayAlertAsync("Warning", ex.Message, "OK");
                _logger.LogAction(ex, LogType.Exception);
            }
        });
        #endregion

        /// <summary>
        /// Loads or reloads the whole page in a fixed order: banner, photo, progress and sea time,
        /// statuses, then alerts, announcements, events and news one after another. Only after all
        /// that are the section headers built and published. A fetch that fails inside its helper
        /// yields null and an empty-looking section. An exception anywhere stops the remaining
        /// steps, hides the loading indicator and shows the message.
        /// </summary>
        protected sealed override async void SetViewModel()
        {
            _userDialogs.ShowLoading("Loading");
            try
            {
                // GetBanner also sets BannerUrl, and it returns null when the request fails or no
                // image exists.
                Banner = await GetBanner();

                // The image source opens a new MemoryStream over the photo bytes each time it is
                // asked, rather than holding one open stream.
                if (_mainViewModel.Member?.Photo != null)
                    ProfileImage = ImageSource.FromStream(() => new MemoryStream(_mainViewModel.Member.Photo));

                Progress = _mainViewModel.Member.Completeness;
                // For SeaTime [3], this gives 3 years and 0 months; for [3, 5], 3 years and 5
                // months. When SeaTime is null, the previous values stay.
                if (_mainViewModel.Member.SeaTime != null)
                {
                    SeaTimeYear = _mainViewModel.Member.SeaTime.Length > 0 ? _mainViewModel.Member.SeaTime[0] : 0;
                    SeaTimeMonths = _mainViewModel.Member.SeaTime.Length > 1 ? _mainViewModel.Member.SeaTime[1] : 0;
                }

                //Statuses
                StatusList = _mainViewModel.Statuses.Select(x => new UserStatus
                {
                    StatusId = x.LookupId,
                    Status = x.Value
                }).ToList();
                // Falls back to the first status when the member's status id matches none of the
                // lookups, and to null when the list is empty, which the setter then ignores.
                SelectedStatus = StatusList.FirstOrDefault(x => x.StatusId == _mainViewModel.Member.Status.StatusId) ??
                                 StatusList.FirstOrDefault();

                //Alert/Warnings
                var alertSummary = await GetAlerts();
                // The helpers return null on a failed response, so each list may be null; the
                // section builders below treat that as having no items.
                _alerts = alertSummary?.Item1;

                //Announcements
                var announcementSummary = await GetAnnouncements();
                _announcements = announcementSummary?.Item1;

                //Events
                var eventSummary = await GetEvents();
                _events = eventSummary?.Item1;

                //News
                _news = await GetNews();

                // BackgroundStatus falls back to 'B' when the list is missing or empty; otherwise
                // it is the colour worked out by GetAccordionColor. Total starts at the server's
                // count, or 0 when the fetch failed.
                _alertSection = new HomeAccordionViewModel(() => GetItems<AlertItemViewModel>(_alertSection, _alerts),
                    RemoveItems<AlertItemViewModel>)
                {
                    Title = "Alerts",
                    Icon = Forms9Patch.ImageSource.FromMultiResource(
                        "RalraTix.Resources.Images.Views.HomePage.dashboard_alerticon"),
                    Total = alertSummary?.Item3 ?? 0,
                    BackgroundStatus = _alerts?.Count > 0 && alertSummary != null ? alertSummary.Item2 : 'B'
                };
                // No Total is set for announcements, so it keeps whatever HomeAccordionViewModel
                // gives by default.
                _announcementsSection = new HomeAccordionViewModel(
                    () => GetItems<AnnouncementItemViewModel>(_announcementsSection, _announcements),
                    RemoveItems<AnnouncementItemViewModel>)
                {
                    Title = "Announcements",
                    Icon = Forms9Patch.ImageSource.FromMultiResource(
                        "RalraTix.Resources.Images.Views.HomePage.dashboard_annoucementsicon"),
                    BackgroundStatus = _announcements?.Count > 0 && announcementSummary != null
                        ? announcementSummary.Item2
                        : 'B'
                };
                _eventsSection = new HomeAccordionViewModel(() => GetItems<EventItemViewModel>(_eventsSection, _events),
                    RemoveItems<EventItemViewModel>)
                {
                    Title = "Calendar",
                    Icon = Forms9Patch.ImageSource.FromMultiResource(
                        "RalraTix.Resources.Images.Views.HomePage.dashboard_eventsicon"),
                    Total = eventSummary?.Item3 ?? 0,
                    BackgroundStatus = _events?.Count > 0 && eventSummary != null ? eventSummary.Item2 : 'B'
                };
                // News has no colour summary, so it uses 'D' when any news exists and 'B'
                // otherwise.
                _newsSection = new HomeAccordionViewModel(() => GetItems<NewsItemViewModel>(_newsSection, _news),
                    RemoveItems<NewsItemViewModel>)
                {
                    Title = "News",
                    Icon = Forms9Patch.ImageSource.FromMultiResource(
                        "RalraTix.Resources.Images.Views.HomePage.dashboard_newsicon"),
                    BackgroundStatus = _news?.Count > 0 ? 'D' : 'B'
                };

                // The header order here fixes the order of sections on screen, and GetItems finds
                // each header's current position by reference.
                var sectionItems = new ObservableCollection<IHomeItemViewModel>();
                sectionItems.Add(_alertSection);
                sectionItems.Add(_announcementsSection);
                sectionItems.Add(_eventsSection);
                sectionItems.Add(_newsSection);

                // ItemSource must hold the headers before anything calls GetItems, which locates a
                // header with ItemSource.IndexOf. The news section's ItemClicked call follows
                // this.
                ItemSource = sectionItems;

                ((HomeAccordionViewModel)_newsSection).ItemClicked();
                _userDialogs.HideLoading();
            }
            catch (Exception ex)
            {
                // The loading indicator is hidden first, so the alert is not covered by it.
                _userDialogs.HideLoading();
                await _pageDialogService.DisplayAlertAsync("Warning", ex.Message, "OK");
                _logger.LogAction(ex, LogType.Exception);
            }
        }


        /// <summary>
        /// Asks for footer banner images for the member's location and uses only the first one. A
        /// failure is logged, not shown, and yields a null banner.
        /// </summary>
        private async Task<ImageSource> GetBanner()
        {
            var response = await _generalService.GetImages(ContentType.FooterBanner, _state.MemberPreferences.LocationId);

            if (!response.IsOK())
            {
                _logger.LogAction(new Exception(!string.IsNullOrEmpty(response.ErrorMessage) ? response.ErrorMessage : "Error Getting Banner"), LogType.Exception);
                return null;
            }

            var banner = response.GetData().FirstOrDefault();
            BannerUrl = banner?.LinkedUrl;
            // The stream factory reads the banner's bytes each time the image source is loaded.
            return banner != null ? ImageSource.FromStream(() => new MemoryStream(banner?.FileContent)) : null;
        }

        /// <summary>
        /// Inserts items just after the element at index and returns the position after the last
        /// one inserted. For example, with a header at 2 and three items, they land at 3, 4 and 5,
        /// and 6 is returned. GetItems uses that return value as the place for the load-more entry.
        /// </summary>
        private int InsertListToItemSource<T>(int index, IList<IHomeItemViewModel> items)
        {
            var ind = index + 1;
            // An empty list is replaced by one DefaultItemViewModel<T> placeholder, so an opened
            // empty section still shows a row that RemoveItems can later find by type.
            if (items.Count <= 0)
            {
                items = new List<IHomeItemViewModel> { new DefaultItemViewModel<T> { Title = "Default", Id = ind, IsRead = false } };
            }
            // On Android the items are inserted one by one into the bound collection. On other
            // platforms a copy is edited and then assigned to ItemSource, which raises a single
            // property change instead of a change per item.
            if (Device.RuntimePlatform == "Android")
            {
                foreach (var item in items)
                {
                    ItemSource.Insert(ind, item);
                    ind++;
                }
            }
            else
            {
                var newSource = new ObservableCollection<IHomeItemViewModel>(ItemSource);
                foreach (var item in items)
                {
                    newSource.Insert(ind, item);
                    ind++;
                }

                ItemSource = new ObservableCollection<IHomeItemViewModel>(newSource);
                newSource.Clear();
                newSource = null;
            }

            return ind;
        }

        /// <summary>
        /// Returns the alert items, the section colour from their colour codes, and the server's
        /// total; it returns null after logging when the response fails.
        /// </summary>
        public async Task<Tuple<List<IHomeItemViewModel>, char, int>> GetAlerts()
        {
            var alertsResponse = await _alertServices.GetAlertSummary(_mainViewModel.Member.MemberId);

            if (!alertsResponse.IsOK())
            {
                _logger.LogAction(new Exception(!string.IsNullOrEmpty(alertsResponse.ErrorMessage) ? alertsResponse.ErrorMessage : "Error Getting Alert Summary"), LogType.Exception);
                return null;
            }
            var alerts = alertsResponse.GetData();
            var accordionColor = GetAccordionColor(alerts.Summary.Select(x => x.ColorCode).ToList());
            var total = alerts.Total;
            // Each row's IconStatus is the first character of its colour code, and its Id is the
            // reminder id that MarkItemsAsRead sends to the member service.
            var alertsVM = alerts?.Summary
                .Select(alert => new AlertItemViewModel()
                {
                    Title = alert.DocTitle,
                    IconStatus = alert.ColorCode[0],
                    Id = alert.ReminderId,
                    IsRead = alert.IsRead
                }).Cast<IHomeItemViewModel>().ToList();

            if (alertsVM == null)
            {
                alertsVM = new List<IHomeItemViewModel>();
            }
            return new Tuple<List<IHomeItemViewModel>, char, int>(alertsVM, accordionColor, total);
        }

        /// <summary>
        /// Announcements are built with IsRead already true, so MarkItemsAsRead never reports them
        /// and the unread count it computes for them stays 0.
        /// </summary>
        public async Task<Tuple<List<IHomeItemViewModel>, char, int>> GetAnnouncements()
        {
            var announceResponse =
                await _announcementService.GetAnnouncementSummary(_state.MemberPreferences.LocationId);

            if (!announceResponse.IsOK())
            {
                _logger.LogAction(new Exception(!string.IsNullOrEmpty(announceResponse.ErrorMessage) ? announceResponse.ErrorMessage : "Error Getting Announcement Summary"), LogType.Exception);
                return null;
            }

            var announce = announceResponse.GetData();
            var accordionColor = GetAccordionColor(announce.Summary.Select(x => x.ColorCode).ToList());
            var total = announce.Total;
            var announceVM = announce?.Summary.Select(announcement => new AnnouncementItemViewModel
            {
                Title = announcement.ContentTitle,
                IconStatus = announcement.ColorCode[0],
                IsRead = true
            }).Cast<IHomeItemViewModel>().ToList();
            if (announceVM == null)
            {
                announceVM = new List<IHomeItemViewModel>();
            }
            return new Tuple<List<IHomeItemViewModel>, char, int>(announceVM, accordionColor, total);
        }

        /// <summary>
        /// Events are ordered newest start date first before mapping, so the first three shown by
        /// GetItems are the latest ones.
        /// </summary>
        public async Task<Tuple<List<IHomeItemViewModel>, char, int>> GetEvents()
        {
            var eventResponse = await _eventService.GetEventSummary(_mainViewModel.Member.MemberId);

            if (!eventResponse.IsOK())
            {
                _logger.LogAction(new Exception(!string.IsNullOrEmpty(eventResponse.ErrorMessage) ? eventResponse.ErrorMessage : "Error Getting Event Summary"), LogType.Exception);
                return null;
            }

            var events = eventResponse.GetData();
            var accordionColor = GetAccordionColor(events.Summary.Select(x => x.ColorCode).ToList());
            var total = events.Total;
            var eventVM = events?.Summary.OrderByDescending(x => x.StartDate)
                .Select(EventItemViewModel.GenerateFromEvent).Cast<IHomeItemViewModel>().ToList();
            if (eventVM == null)
            {
                eventVM = new List<IHomeItemViewModel>();
            }

            return new Tuple<List<IHomeItemViewModel>, char, int>(eventVM, accordionColor, total);
        }
        /// <summary>
        /// Returns news newest first. A failed response gives null, while a successful response
        /// with no data gives an empty list.
        /// </summary>
        public async Task<List<IHomeItemViewModel>> GetNews()
        {
            var newsResponse = await _generalService.GetPublicNews(_state.MemberPreferences.LocationId);
            if (!newsResponse.IsOK())
            {
                _logger.LogAction(new Exception(!string.IsNullOrEmpty(newsResponse.ErrorMessage) ? newsResponse.ErrorMessage : "Error Getting News"), LogType.Exception);
                return null;
            }

            var news = newsResponse.GetData();
            return news?.OrderByDescending(newsItem => newsItem.PostedDate)
                .Select(NewsItemViewModel.GenerateFromMedia)
                .Cast<IHomeItemViewModel>()
                .ToList() ?? new List<IHomeItemViewModel>();
        }

        /// <summary>
        /// Expands one section: the first three cached items go right after the section header,
        /// then the unread ones are marked as read. If more than three exist, a T whose
        /// IsLoadMoreVisible is true is appended to serve as the load-more row. A null cache
        /// behaves like an empty one and produces the single placeholder row.
        /// </summary>
        public async void GetItems<T>(IHomeItemViewModel sectionItem, List<IHomeItemViewModel> cache) where T : ILoadMoreButton, IHomeItemViewModel, new()
        {
            if (cache == null)
            {
                cache = new List<IHomeItemViewModel>();
            }
            var items = cache.Take(3).ToList();

            var index = ItemSource.IndexOf(sectionItem);
            var ind = InsertListToItemSource<T>(index, items);

            // This awaits the server calls before the load-more row is added, so that row appears
            // only after the first items are reported.
            await MarkItemsAsRead(items, sectionItem, cache);

            // For example, with five cached items and a header at index 2, the items take 3 to 5
            // and the load-more row goes to 6.
            if (cache.Count > 3)
            {
                if (Device.RuntimePlatform == "Android")
                {
                    ItemSource.Insert(ind, new T()
                    {
                        IsLoadMoreVisible = true,
                        LoadMoreAction = () => AddMoreItems<T>(sectionItem)
                    });
                }
                else
                {
                    var newSource = new ObservableCollection<IHomeItemViewModel>(ItemSource);
                    newSource.Insert(ind, new T
                    {
                        IsLoadMoreVisible = true,
                        LoadMoreAction = () => AddMoreItems<T>(sectionItem)
                    });

                    ItemSource = new ObservableCollection<IHomeItemViewModel>(newSource);
                    newSource.Clear();
                    newSource = null;
                }

            }
        }

        /// <summary>
        /// Removes every row of type T together with T's placeholder, including the load-more row,
        /// since that is also a T; the header has a different type and stays.
        /// </summary>
        public void RemoveItems<T>()
        {
            var items = ItemSource.Where(o => o is T || o is DefaultItemViewModel<T>).ToList();
            foreach (var item in items)
            {
                ItemSource.Remove(item);
            }
        }

        /// <summary>
        /// Replaces the load-more row of type T with the items from the fourth onward. The rows are
        /// inserted after the button and then the button is removed, so they slide up into its
        /// place. For example, with the button at 6 and two extra items, these go to 7 and 8, then
        /// end at 6 and 7.
        /// </summary>
        public async void AddMoreItems<T>(IHomeItemViewModel accordion) where T : IHomeItemViewModel
        {
            var moreButton = ItemSource.FirstOrDefault(o => o is T && ((ILoadMoreButton)o).IsLoadMoreVisible);
            if (moreButton != null)
            {
                var index = ItemSource.IndexOf(moreButton);

                List<IHomeItemViewModel> cache = null;
                // The cache is picked by the row type, so the four section fields and the four
                // item types must stay paired one to one.
                if (typeof(T) == typeof(AlertItemViewModel))
                {
                    cache = _alerts;
                }
                if (typeof(T) == typeof(AnnouncementItemViewModel))
                {
                    cache = _announcements;
                }
                if (typeof(T) == typeof(EventItemViewModel))
                {
                    cache = _events;
                }
                if (typeof(T) == typeof(NewsItemViewModel))
                {
                    cache = _news;
                }
                if (cache != null)
                {
                    // Skips the three items GetItems already showed; for a cache of five, this
                    // takes the items at 3 and 4.
                    var remainingCache = cache.GetRange(3, cache.Count - 3);
                    InsertListToItemSource<T>(index, remainingCache);
                    await MarkItemsAsRead(remainingCache, accordion, cache);

                    //Remove Load More Button.
                }
                // The button is removed even when no cache matches T, so a tap never leaves a
                // stale button behind.
                ItemSource.Remove(moreButton);

            }
        }

        /// <summary>
        /// Picks the most severe colour present: any "R" gives 'R', otherwise any "O" gives 'O',
        /// otherwise 'Y'. An empty or null list also gives 'Y'. For example, ["Y", "O"] gives 'O'.
        /// </summary>
        private char GetAccordionColor(IList<string> colors)
        {
            if (colors == null || !colors.Any()) return 'Y';
            if (colors.Contains("R")) return 'R';
            return colors.Contains("O") ? 'O' : 'Y';
        }

        /// <summary>
        /// Reports each unread shown item to the member service, one call at a time, and flags it
        /// as read only after its call returns. It then sets the section's Total to the number of
        /// items in the whole cache still unread. For example, five unread items with three shown
        /// leave a total of 2, and after load-more the total is 0.
        /// </summary>
        private async Task MarkItemsAsRead(List<IHomeItemViewModel> items, IHomeItemViewModel accordion, List<IHomeItemViewModel> cache)
        {
            foreach (var item in items.Where(x => !((HomeItemViewModelBase)x).IsRead))
            {
                await _memberService.UpdateMemberAction(_mainViewModel.Member.MemberId, ((HomeItemViewModelBase)item).Id);
                ((HomeItemViewModelBase)item).IsRead = true;
            }

            var allItems = cache.Where(x => !((HomeItemViewModelBase)x).IsRead);

            ((HomeAccordionViewModel)accordion).Total = allItems.Count();
        }

        /// <summary>
        /// Sends the chosen status id, which must be non-null, and shows and logs a warning when
        /// the response is not OK. Member.Status is then set to the StatusList entry with the same
        /// id, or null when none matches.
        /// </summary>
        private async Task UpdateMemberStatus(int memberId, UserStatus status)
        {
            var response = await _memberService.UpdateMemberStatus(memberId, status.StatusId.Value);
            if (!response.IsOK())
            {
                await _pageDialogService.DisplayAlertAsync("Warning", !string.IsNullOrEmpty(response.ErrorMessage) ? response.ErrorMessage : "Error Updating Member Status", "OK");
                _logger.LogAction(new Exception(!string.IsNullOrEmpty(response.ErrorMessage) ? response.ErrorMessage : "Error Updating Member Status"), LogType.Exception);
            }
            _mainViewModel.Member.Status = StatusList.FirstOrDefault(x => x.StatusId == status.StatusId);
        }

        /// <summary>
        /// On arrival, calls ItemClicked on the news section when it is loaded and not open. The
        /// nullable isOpen covers the time before SetViewModel has built the section.
        /// </summary>
        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            var isOpen = ((HomeAccordionViewModel)_newsSection)?.IsOpen;
            if (isOpen != null && (bool)!isOpen)
            {
                ((HomeAccordionViewModel)_newsSection)?.ItemClicked();
            }
            base.OnNavigatedTo(parameters);
        }

        /// <summary>
        /// On leaving, calls ItemClicked on the news section when it is open, so arrival and
        /// departure act as a pair.
        /// </summary>
        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
            var isOpen = ((HomeAccordionViewModel)_newsSection)?.IsOpen;
            if (isOpen != null && (bool)isOpen)
            {
                ((HomeAccordionViewModel)_newsSection)?.ItemClicked();
            }
            base.OnNavigatedFrom(parameters);
        }

        /// <summary>
        /// Returning to this page by back navigation reruns the full load, so the banner, statuses
        /// and sections are fetched again and ItemSource is replaced.
        /// </summary>
        public override void OnNavigatingTo(NavigationParameters parameters)
        {
            if (parameters.ContainsKey("__NavigationMode") &&
                parameters.GetNavigationMode() == NavigationMode.Back)
            {
                SetViewModel();
            }

            base.OnNavigatingTo(parameters);
        }
    }
}
