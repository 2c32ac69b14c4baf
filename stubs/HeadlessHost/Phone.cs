// Stands in for the phone (platform, screen and touch): Xamarin.Forms set up without a renderer on
// one main thread, RalraTix.App started as the launcher would, the screen drawn as text and touch
// taken as typed commands (tap, type, pick, toggle, date, answer, back).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Prism.Unity;
using Unity;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace HeadlessHost
{
    /// <summary>
    /// One running app on the phone. Start it, read Screen, send commands with Do, Dispose to close it.
    /// </summary>
    public sealed class Phone : IDisposable
    {
        private static readonly TimeSpan Quiet = TimeSpan.FromMilliseconds(250);
        private static readonly TimeSpan SettleTimeout = TimeSpan.FromSeconds(15);

        private readonly Queue<Action> _queue = new Queue<Action>();
        private readonly List<AlertArguments> _alerts = new List<AlertArguments>();
        private readonly List<string> _notes = new List<string>();
        private readonly HashSet<Timer> _timers = new HashSet<Timer>();
        private readonly string _home;
        private Thread _thread;
        private bool _busy;
        private bool _stopping;
        private int _operations;
        private DateTime _lastWork;
        private List<Page> _shown = new List<Page>();

        private Phone(string home)
        {
            _home = home;
        }

        /// <summary>
        /// Loads App.config (then the given settings over it), starts the main thread and launches the app.
        /// Application.Current.Properties are kept in home (default: RALRATIX_HOME, else local app data/RalraTix).
        /// </summary>
        public static Phone Start(IDictionary<string, string> settings = null, string home = null)
        {
            var phone = new Phone(home ?? Environment.GetEnvironmentVariable("RALRATIX_HOME")
                ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "RalraTix"));
            phone._thread = new Thread(phone.Run) { IsBackground = true, Name = "main" };
            phone._thread.Start();
            try
            {
                phone.Invoke(() => phone.Launch(settings));
                phone.Settle();
                return phone;
            }
            catch
            {
                phone.Dispose();
                throw;
            }
        }

        /// <summary>
        /// The screen as text: the page on top, its numbered elements, then alert, loading overlay and notes.
        /// </summary>
        public string Screen => Invoke(() => Draw(new List<Element>()));

        /// <summary>
        /// Runs one command on the main thread, waits until the app settles and returns the screen
        /// (preceded by a "! ..." line when the command could not be done).
        /// </summary>
        public string Do(string command)
        {
            var error = Invoke(() =>
            {
                _notes.Clear();
                try
                {
                    return Touch(command.Trim());
                }
                catch (Exception ex)
                {
                    return "crash: " + ex.GetType().Name + ": " + ex.Message;
                }
            });
            Settle();
            return (error == null ? string.Empty : "! " + error + Environment.NewLine) + Screen;
        }

        /// <summary>
        /// Polls the screen until it contains text or the timeout passes; returns the last screen.
        /// </summary>
        public string WaitFor(string text, TimeSpan timeout)
        {
            var deadline = DateTime.UtcNow + timeout;
            var screen = Screen;
            while (!screen.Contains(text) && DateTime.UtcNow < deadline)
            {
                Thread.Sleep(100);
                screen = Screen;
            }
            return screen;
        }

        /// <summary>
        /// Closes the app as a phone does (OnSleep, properties saved), ends the main thread and clears
        /// Application.Current so another app can start.
        /// </summary>
        public void Dispose()
        {
            if (_thread.IsAlive && !_stopping)
            {
                Invoke(() =>
                {
                    Application.Current?.SendSleep();
                    MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName);
                    Application.Current = null;
                });
            }
            lock (_queue)
            {
                _stopping = true;
                Monitor.PulseAll(_queue);
            }
            _thread.Join(SettleTimeout);
            lock (_timers)
            {
                foreach (var timer in _timers)
                    timer.Dispose();
                _timers.Clear();
            }
            UserDialogs.Instance.HideLoading();
        }

        private void Launch(IDictionary<string, string> settings)
        {
            Device.PlatformServices = new Platform(this);
            Device.Info = new Display();
            // The idiom is always Phone, so Device.Idiom branches for tablet or desktop never run
            // here.
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.RegisterSingleton<ISystemResourcesProvider>(new Platform(this));
            // Properties go to a plain file under home instead of the platform's app storage, so
            // they carry over between phones started with the same home.
            DependencyService.RegisterSingleton<IDeserializer>(new PropertyStore(Path.Combine(_home, "PropertyStore.forms")));
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, alert) =>
            {
                lock (_alerts)
                    _alerts.Add(alert);
            });

            using (var config = File.OpenRead(Path.Combine(AppContext.BaseDirectory, "App.config")))
                PCLAppConfig.ConfigurationManager.Initialise(config);
            foreach (var setting in settings ?? new Dictionary<string, string>())
                PCLAppConfig.ConfigurationManager.AppSettings[setting.Key] = setting.Value;

            var app = new RalraTix.App(new PlatformInitializer());
            app.SendStart();
        }

        // ---- main thread ----

        private void Run()
        {
            SynchronizationContext.SetSynchronizationContext(new MainContext(this));
            while (true)
            {
                Action action;
                bool idle;
                lock (_queue)
                {
                    while (_queue.Count == 0 && !_stopping)
                        Monitor.Wait(_queue);
                    if (_stopping)
                        return;
                    action = _queue.Dequeue();
                    _busy = true;
                }
                try
                {
                    action();
                    lock (_queue)
                        idle = _queue.Count == 0;
                    if (idle)
                        ShowPages();
                }
                catch (Exception ex)
                {
                    _notes.Add("crash: " + ex.GetType().Name + ": " + ex.Message);
                }
                lock (_queue)
                {
                    _busy = false;
                    _lastWork = DateTime.UtcNow;
                }
            }
        }

        private void Post(Action action)
        {
            lock (_queue)
            {
                if (_stopping)
                    return;
                _queue.Enqueue(action);
                Monitor.Pulse(_queue);
            }
        }

        private T Invoke<T>(Func<T> func)
        {
            if (Thread.CurrentThread == _thread)
                return func();
            var result = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            Post(() =>
            {
                try
                {
                    result.SetResult(func());
                }
                catch (Exception ex)
                {
                    result.SetException(ex);
                }
            });
            if (Task.WhenAny(result.Task, Task.Delay(SettleTimeout)).GetAwaiter().GetResult() != result.Task)
                throw new TimeoutException("The main thread is still busy.");
            return result.Task.GetAwaiter().GetResult();
        }

        private void Invoke(Action action)
        {
            Invoke(() =>
            {
                action();
                return true;
            });
        }

        /// <summary>
        /// Waits until the main thread has been idle for a quiet period and no async void work it
        /// started is still running (unless an alert waits for the user), at most SettleTimeout.
        /// </summary>
        private void Settle()
        {
            var deadline = DateTime.UtcNow + SettleTimeout;
            while (DateTime.UtcNow < deadline)
            {
                Thread.Sleep(50);
                lock (_queue)
                {
                    if (_queue.Count > 0 || _busy || DateTime.UtcNow - _lastWork < Quiet)
                        continue;
                }
                lock (_alerts)
                {
                    if (Volatile.Read(ref _operations) == 0 || _alerts.Count > 0)
                        return;
                }
            }
        }

        /// <summary>
        /// What the renderers do when the main thread is idle: pages now on screen become platform
        /// enabled (so their pending alerts show) and get Appearing; pages gone get Disappearing.
        /// </summary>
        private void ShowPages()
        {
            var shown = new List<Page>();
            var root = Application.Current?.MainPage;
            if (root != null)
                Collect(root.Navigation.ModalStack.LastOrDefault() ?? root, shown);
            foreach (var page in _shown.Except(shown))
                page.SendDisappearing();
            _shown = shown;
            foreach (var page in shown)
            {
                page.IsPlatformEnabled = true;
                page.SendAppearing();
            }
        }

        private static void Collect(Page page, List<Page> pages)
        {
            pages.Add(page);
            if (page is MasterDetailPage masterDetail)
            {
                if (masterDetail.IsPresented)
                    pages.Add(masterDetail.Master);
                Collect(masterDetail.Detail, pages);
            }
            else if (page is IPageContainer<Page> container && container.CurrentPage != null)
                Collect(container.CurrentPage, pages);
        }

        private static Page TopPage()
        {
            var page = Application.Current?.MainPage;
            page = page?.Navigation.ModalStack.LastOrDefault() ?? page;
            while (true)
            {
                if (page is MasterDetailPage masterDetail)
                    page = masterDetail.IsPresented ? masterDetail.Master : masterDetail.Detail;
                else if (page is IPageContainer<Page> container && container.CurrentPage != null)
                    page = container.CurrentPage;
                else
                    return page;
            }
        }

        // ---- screen ----

        private string Draw(List<Element> elements)
        {
            var text = new StringBuilder();
            var page = TopPage();
            if (page == null)
                text.AppendLine("page: (none)");
            else
            {
                text.AppendLine("page: " + page.GetType().Name + (string.IsNullOrEmpty(page.Title) ? string.Empty : " \"" + page.Title + "\""));
                foreach (var child in page.LogicalChildren)
                    Walk(child, string.Empty, text, elements);
            }
            lock (_alerts)
            {
                var alert = _alerts.LastOrDefault();
                if (alert != null)
                    text.AppendLine("alert: " + OneLine(alert.Title) + ": " + OneLine(alert.Message)
                        + (alert.Accept == null ? string.Empty : " [" + alert.Accept + "]") + " [" + alert.Cancel + "]");
            }
            var loading = (UserDialogs.Instance as UserDialogs)?.LoadingText;
            if (loading != null)
                text.AppendLine("loading: " + loading);
            foreach (var note in _notes)
                text.AppendLine(note);
            return text.ToString();
        }

        private void Walk(Element element, string indent, StringBuilder text, List<Element> elements)
        {
            if (element is VisualElement visual && !visual.IsVisible)
                return;
            string shown = null;
            switch (element)
            {
                case Forms9Patch.ImageButton imageButton:
                    shown = "imagebutton: " + ImageName((imageButton.Content as Image)?.Source);
                    break;
                case Button button:
                    shown = "button: " + (string.IsNullOrEmpty(button.Text) ? ImageName(button.ImageSource) : button.Text);
                    break;
                case ImageButton imageButton:
                    shown = "imagebutton: " + ImageName(imageButton.Source);
                    break;
                case Image image:
                    // Images in list rows are shown too: their icons tell the rows apart.
                    if (Tappable(image) || indent.Length > 0)
                        shown = "image: " + ImageName(image.Source);
                    break;
                case Label label:
                    var labelText = label.FormattedText != null ? string.Concat(label.FormattedText.Spans.Select(s => s.Text)) : label.Text;
                    if (!string.IsNullOrEmpty(labelText))
                        shown = "label: " + OneLine(labelText);
                    break;
                case InputView input when input is Entry || input is Editor:
                    var password = input is Entry entry && entry.IsPassword;
                    shown = (input is Entry ? "entry: " : "editor: ") + (string.IsNullOrEmpty(input.Text) ? "(" + input.Placeholder + ")"
                        : password ? new string('*', input.Text.Length) : OneLine(input.Text));
                    break;
                case Switch toggle:
                    shown = "switch: " + (toggle.IsToggled ? "on" : "off");
                    break;
                case Picker picker:
                    shown = "picker: " + (picker.SelectedIndex >= 0 && picker.SelectedIndex < picker.Items.Count ? picker.Items[picker.SelectedIndex]
                        : "(" + picker.Title + ")") + " [" + string.Join("|", picker.Items) + "]";
                    break;
                case DatePicker datePicker:
                    shown = "date: " + datePicker.Date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                    break;
                case WebView web:
                    shown = "web: " + Regex.Replace((web.Source as HtmlWebViewSource)?.Html ?? string.Empty, "(<[^>]*>|\\s)+", " ").Trim();
                    break;
                case ListView list:
                    foreach (var cell in list.TemplatedItems)
                    {
                        elements.Add(cell);
                        var textCell = cell as TextCell;
                        text.AppendLine(indent + elements.Count + " row" + (textCell == null ? string.Empty
                            : ": " + OneLine(textCell.Text) + (string.IsNullOrEmpty(textCell.Detail) ? string.Empty : " / " + OneLine(textCell.Detail))));
                        if (cell is ViewCell viewCell && viewCell.View != null)
                            Walk(viewCell.View, indent + "  ", text, elements);
                    }
                    return;
                default:
                    var drawn = elements.Count;
                    foreach (var child in element.LogicalChildren)
                        Walk(child, indent, text, elements);
                    // A tappable view showing nothing else (e.g. a transparent overlay) is still touched.
                    if (elements.Count > drawn || !(element is View area && area.GestureRecognizers.OfType<TapGestureRecognizer>().Any()))
                        return;
                    shown = "area";
                    break;
            }
            if (shown == null)
                return;
            elements.Add(element);
            text.AppendLine(indent + elements.Count + " " + shown + (((VisualElement)element).IsEnabled ? string.Empty : " (disabled)"));
        }

        private static bool Tappable(Element element)
        {
            for (; element != null && !(element is Page); element = element.Parent)
            {
                if (element is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().Any())
                    return true;
            }
            return false;
        }

        private static string ImageName(ImageSource source)
        {
            switch (source)
            {
                case Forms9Patch.ImageSource resource:
                    return resource.ResourceId.Split('.').Last();
                case FileImageSource file:
                    return file.File;
                case UriImageSource uri:
                    return uri.Uri?.ToString();
                default:
                    return source == null ? "(no image)" : "(image)";
            }
        }

        private static string OneLine(string text)
        {
            return (text ?? string.Empty).Trim().Replace("\r", string.Empty).Replace("\n", " / ");
        }

        // ---- touch ----

        private string Touch(string command)
        {
            var parts = command.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            var verb = parts.Length > 0 ? parts[0] : string.Empty;
            bool alertOpen;
            lock (_alerts)
                alertOpen = _alerts.Count > 0;
            if (verb == "answer")
                return Answer(command.Substring(verb.Length).Trim());
            if (alertOpen)
                return verb == "back" ? Answer(null) : "an alert is open";
            if (verb == "back")
                return Back();
            var elements = new List<Element>();
            Draw(elements);
            if (parts.Length < 2 || !int.TryParse(parts[1], out var number) || number < 1 || number > elements.Count)
                return verb == "tap" || verb == "type" || verb == "pick" || verb == "toggle" || verb == "date"
                    ? "no element " + (parts.Length > 1 ? parts[1] : string.Empty) : "unknown command: " + command;
            var element = elements[number - 1];
            var value = parts.Length > 2 ? parts[2] : string.Empty;
            if (element is VisualElement visual && !visual.IsEnabled)
                return number + " is disabled";
            switch (verb)
            {
                case "tap":
                    return Tap(element);
                case "type" when element is Entry || element is Editor:
                    Focus(element, true);
                    ((InputView)element).Text = value;
                    if (element is Entry entry)
                        entry.SendCompleted();
                    else
                        ((Editor)element).SendCompleted();
                    Focus(element, false);
                    return null;
                case "pick" when element is Picker picker:
                    var index = picker.Items.IndexOf(value);
                    if (index < 0)
                        return "no item " + value;
                    Focus(element, true);
                    picker.SelectedIndex = index;
                    Focus(element, false);
                    return null;
                case "toggle" when element is Switch toggle:
                    toggle.IsToggled = !toggle.IsToggled;
                    return null;
                case "date" when element is DatePicker datePicker:
                    if (!DateTime.TryParseExact(value, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var date))
                        return "not a date (yyyy-MM-dd): " + value;
                    Focus(element, true);
                    datePicker.Date = date;
                    Focus(element, false);
                    return null;
                default:
                    return "cannot " + verb + " " + number;
            }
        }

        private static string Tap(Element element)
        {
            switch (element)
            {
                case Forms9Patch.ImageButton imageButton:
                    imageButton.Tap();
                    return null;
                case Button button:
                    button.SendClicked();
                    return null;
                case ImageButton imageButton:
                    imageButton.SendClicked();
                    return null;
            }
            for (; element != null && !(element is Page); element = element.Parent)
            {
                // An input-transparent view lets the touch through to a tappable view beneath it in the same grid cells.
                if (element is View over && over.InputTransparent && over.Parent is Grid grid)
                    element = grid.Children.Take(grid.Children.IndexOf(over)).Reverse().FirstOrDefault(v => Overlap(v, over)
                        && v.GestureRecognizers.OfType<TapGestureRecognizer>().Any()) ?? element;
                if (element is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().Any())
                {
                    foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList())
                        tap.SendTapped(view);
                    return null;
                }
                if (element is Cell cell && cell.Parent is ListView list)
                {
                    list.NotifyRowTapped(list.TemplatedItems.ToList().IndexOf(cell), cell);
                    return null;
                }
            }
            return "nothing happens";
        }

        private static bool Overlap(View a, View b)
        {
            return Grid.GetRow(a) < Grid.GetRow(b) + Grid.GetRowSpan(b) && Grid.GetRow(b) < Grid.GetRow(a) + Grid.GetRowSpan(a)
                && Grid.GetColumn(a) < Grid.GetColumn(b) + Grid.GetColumnSpan(b) && Grid.GetColumn(b) < Grid.GetColumn(a) + Grid.GetColumnSpan(a);
        }

        private static void Focus(Element element, bool focused)
        {
            ((IElementController)element).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, focused);
        }

        /// <summary>
        /// Closes the open alert with the button of that text (null: the back button, which cancels it).
        /// </summary>
        private string Answer(string button)
        {
            AlertArguments alert;
            lock (_alerts)
            {
                alert = _alerts.LastOrDefault();
                if (alert == null)
                    return "no alert";
                if (button != null && button != alert.Accept && button != alert.Cancel)
                    return "no button " + button;
                _alerts.Remove(alert);
            }
            alert.SetResult(button != null && button == alert.Accept);
            return null;
        }

        /// <summary>
        /// The hardware back button: an open master (menu drawer) closes; else the top page may handle
        /// it, and if it does not, the top modal is popped (a NavigationPage pops itself).
        /// </summary>
        private static string Back()
        {
            var main = Application.Current?.MainPage;
            var modal = main?.Navigation.ModalStack.LastOrDefault();
            if ((modal ?? main) is MasterDetailPage masterDetail && masterDetail.IsPresented)
            {
                masterDetail.IsPresented = false;
                return null;
            }
            if (modal != null)
            {
                if (!modal.SendBackButtonPressed())
                    main.Navigation.PopModalAsync();
                return null;
            }
            return main != null && main.SendBackButtonPressed() ? null : "nothing to go back to";
        }

        // ---- platform ----

        private sealed class MainContext : SynchronizationContext
        {
            private readonly Phone _phone;

            public MainContext(Phone phone)
            {
                _phone = phone;
            }

            public override void Post(SendOrPostCallback d, object state)
            {
                _phone.Post(() => d(state));
            }

            public override void Send(SendOrPostCallback d, object state)
            {
                _phone.Invoke(() => d(state));
            }

            public override void OperationStarted()
            {
                Interlocked.Increment(ref _phone._operations);
            }

            public override void OperationCompleted()
            {
                Interlocked.Decrement(ref _phone._operations);
            }

            public override SynchronizationContext CreateCopy()
            {
                return this;
            }
        }

        private sealed class Platform : IPlatformServices, ISystemResourcesProvider
        {
            private static readonly HttpClient Http = new HttpClient();
            private readonly Phone _phone;

            public Platform(Phone phone)
            {
                _phone = phone;
            }

            public bool IsInvokeRequired => Thread.CurrentThread != _phone._thread;

            /// <summary>
            /// Always Android, whatever system the host runs on, where a device reports its own
            /// platform; app code that checks Device.RuntimePlatform takes its Android branch here.
            /// </summary>
            public string RuntimePlatform => Device.Android;

            /// <summary>
            /// Always Light, where a device reports the theme the user has chosen, so app code that
            /// depends on the theme never sees the dark case.
            /// </summary>
            public OSAppTheme RequestedTheme => OSAppTheme.Light;

            public void BeginInvokeOnMainThread(Action action)
            {
                _phone.Post(action);
            }

            public Ticker CreateTicker()
            {
                return new PhoneTicker();
            }

            public Assembly[] GetAssemblies()
            {
                return AppDomain.CurrentDomain.GetAssemblies();
            }

            public string GetHash(string input)
            {
                return GetMD5Hash(input);
            }

            public string GetMD5Hash(string input)
            {
                using (var md5 = MD5.Create())
                    return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
            }

            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
            {
                // Fixed sizes that ignore targetElementType and useOldSizes, where a device
                // derives named font sizes from its own text settings; any size not listed gets
                // 14.
                switch (size)
                {
                    case NamedSize.Micro: return 10;
                    case NamedSize.Small: return 14;
                    case NamedSize.Medium: return 17;
                    case NamedSize.Large: return 22;
                    case NamedSize.Caption: return 12;
                    case NamedSize.Title: return 24;
                    case NamedSize.Header: return 96;
                    case NamedSize.Body:
                    case NamedSize.Subtitle: return 16;
                    default: return 14;
                }
            }

            public Color GetNamedColor(string name)
            {
                // Every name gives Color.Default, so no named platform colour is resolved here,
                // unlike a device, which returns its system colours for the names it knows.
                return Color.Default;
            }

            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
            {
                return Http.GetStreamAsync(uri, cancellationToken);
            }

            public IIsolatedStorageFile GetUserStoreForApplication()
            {
                // Throws on every call, where a device returns the app's isolated storage, so any
                // code that asks Xamarin.Forms for isolated storage fails here.
                throw new NotSupportedException("No isolated storage on this phone.");
            }

            public void OpenUriAction(Uri uri)
            {
                // Opens nothing, where a device hands the URI to the system: the URI is only
                // recorded as an "opened:" note, posted to the main thread so it shows in the
                // screen drawn after the command.
                _phone.Post(() => _phone._notes.Add("opened: " + uri));
            }

            public void StartTimer(TimeSpan interval, Func<bool> callback)
            {
                Timer timer = null;
                timer = new Timer(_ => _phone.Post(() =>
                {
                    if (callback())
                        timer.Change(interval, Timeout.InfiniteTimeSpan);
                    else
                        lock (_phone._timers)
                            _phone._timers.Remove(timer);
                }));
                lock (_phone._timers)
                    _phone._timers.Add(timer);
                timer.Change(interval, Timeout.InfiniteTimeSpan);
            }

            public void QuitApplication()
            {
            }

            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
            {
                // Every view measures as zero size, where a device measures its native control, so
                // sizes that layout computes do not match a real screen.
                return new SizeRequest(Size.Zero);
            }

            public IResourceDictionary GetSystemResources()
            {
                // An empty dictionary, where a device supplies its system resources such as the
                // Device.Styles entries, so a DynamicResource naming one of those stays unresolved
                // here.
                return new ResourceDictionary();
            }
        }

        /// <summary>
        /// Animation frames: about 60 a second on the main thread while animations run (Ticker.Default
        /// outlives one phone, so it posts to whichever phone runs).
        /// </summary>
        private sealed class PhoneTicker : Ticker
        {
            private Timer _timer;

            protected override void EnableTimer()
            {
                _timer = new Timer(_ => Device.BeginInvokeOnMainThread(() => SendSignals()), null, 16, 16);
            }

            protected override void DisableTimer()
            {
                _timer?.Dispose();
                _timer = null;
            }
        }

        private sealed class Display : DeviceInfo
        {
            /// <summary>
            /// A fixed portrait screen at scaling factor 3 (1080 / 3 = 360, 1920 / 3 = 640),
            /// whatever the host's display.
            /// </summary>
            public override Size PixelScreenSize => new Size(1080, 1920);

            public override Size ScaledScreenSize => new Size(360, 640);

            public override double ScalingFactor => 3;
        }

        /// <summary>
        /// Application.Current.Properties kept in one file between starts.
        /// </summary>
        private sealed class PropertyStore : IDeserializer
        {
            private static readonly DataContractSerializer Serializer = new DataContractSerializer(typeof(Dictionary<string, object>));
            private readonly string _file;

            public PropertyStore(string file)
            {
                _file = file;
            }

            public Task<IDictionary<string, object>> DeserializePropertiesAsync()
            {
                if (!File.Exists(_file))
                    return Task.FromResult<IDictionary<string, object>>(new Dictionary<string, object>());
                using (var stream = File.OpenRead(_file))
                    return Task.FromResult((IDictionary<string, object>)Serializer.ReadObject(stream));
            }

            public Task SerializePropertiesAsync(IDictionary<string, object> properties)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(_file));
                using (var stream = File.Create(_file))
                    Serializer.WriteObject(stream, new Dictionary<string, object>(properties));
                return Task.CompletedTask;
            }
        }

        /// <summary>
        /// The platform's part of Prism's start-up: this phone adds no services of its own.
        /// </summary>
        private sealed class PlatformInitializer : IPlatformInitializer
        {
            public void RegisterTypes(IUnityContainer container)
            {
            }
        }
    }
}
