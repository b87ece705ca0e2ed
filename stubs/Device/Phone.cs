// Stand-in for the phone running Xamarin.Forms' Android platform: one UI thread (with a
// SynchronizationContext, so BeginInvokeOnMainThread, timers and async continuations all run there),
// what the renderers do for the shared code (platform-enabled pages, Appearing/Disappearing,
// alerts and action sheets), and a person's typed commands. Usable from a console or from tests.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.Metrics;
using System.Globalization;
using System.Linq;
using System.Threading;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace DeviceStandIn
{
    public sealed class Phone
    {
        /// <summary>The line printed after each screen.</summary>
        public const string EndMarker = "-- ready --";

        readonly BlockingCollection<Action> _queue = new BlockingCollection<Action>();
        readonly Thread _thread;
        readonly List<Page> _shown = new List<Page>();
        readonly List<string> _notes = new List<string>();
        int _pendingOperations;
        int _activeRequests;
        readonly MeterListener _requests = new MeterListener();
        long _lastWork = Environment.TickCount64;
        volatile bool _working;

        /// <summary>Open alerts and action sheets (AlertArguments / ActionSheetArguments), newest last.</summary>
        internal readonly List<object> Alerts = new List<object>();

        public Phone()
        {
            _thread = new Thread(Loop) { IsBackground = true, Name = "UI" };
            _thread.Start();
            // The app's HTTP requests in flight count as work, as a spinner would show them.
            _requests.InstrumentPublished = (instrument, listener) =>
            {
                if (instrument.Meter.Name == "System.Net.Http" && instrument.Name == "http.client.active_requests") listener.EnableMeasurementEvents(instrument);
            };
            _requests.SetMeasurementEventCallback<long>((instrument, change, tags, state) => Interlocked.Add(ref _activeRequests, (int)change));
            _requests.Start();
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, alert) => { lock (Alerts) Alerts.Add(alert); });
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, (page, sheet) => { lock (Alerts) Alerts.Add(sheet); });
        }

        /// <summary>How long the UI thread must stay quiet before the app counts as idle (longer than the app's Task.Delay pauses off the UI thread).</summary>
        public TimeSpan Quiet { get; set; } = TimeSpan.FromMilliseconds(400);

        /// <summary>The longest wait for idle after a command (some pages poll forever).</summary>
        public TimeSpan MaxWait { get; set; } = TimeSpan.FromSeconds(8);

        /// <summary>Set when the app has closed (back from the first page, or it quit).</summary>
        public string ClosedReason { get; private set; }

        /// <summary>Further commands, run on the UI thread with the rest of the line (the Host adds back and push).</summary>
        public Dictionary<string, Action<string>> Commands { get; } = new Dictionary<string, Action<string>>();

        internal bool IsUiThread => Thread.CurrentThread == _thread;

        public void Post(Action action)
        {
            _lastWork = Environment.TickCount64;
            _queue.Add(action);
        }

        /// <summary>Runs code on the UI thread and waits for it; its exception is thrown here.</summary>
        public T Invoke<T>(Func<T> func)
        {
            if (IsUiThread) return func();
            var done = new ManualResetEventSlim();
            T result = default;
            Exception error = null;
            Post(() =>
            {
                try { result = func(); }
                catch (Exception e) { error = e; }
                finally { done.Set(); }
            });
            done.Wait();
            if (error != null) throw error;
            return result;
        }

        public void Invoke(Action action) => Invoke(() => { action(); return true; });

        /// <summary>Runs the app: creates the Application on the UI thread (as LoadApplication), starts it, waits for idle.</summary>
        public void Load(Func<Application> createApp)
        {
            Invoke(() => createApp().SendStart());
            WaitIdle();
        }

        /// <summary>Runs one typed command, waits until the app is idle and returns the screen.</summary>
        public string Run(string line)
        {
            line = line.Trim();
            var space = line.IndexOf(' ');
            var verb = space < 0 ? line : line.Substring(0, space);
            var rest = space < 0 ? string.Empty : line.Substring(space + 1).Trim();
            string refused = null;
            // Between a person's actions the phone's GC has run: released pages are gone (and with them their
            // weakly held event subscriptions, as with Prism's).
            GC.Collect();
            GC.WaitForPendingFinalizers();
            Invoke(() =>
            {
                try
                {
                    // "twice <command>": the same target twice, faster than the app can react.
                    var screen = new Screen(this);
                    var times = verb == "twice" ? 2 : 1;
                    if (times == 2) (verb, rest) = (rest.Split(' ', 2)[0], rest.Contains(' ') ? rest.Split(' ', 2)[1] : "");
                    for (var i = 0; i < times && refused == null; i++) refused = Execute(verb, rest, screen);
                }
                catch (Exception e) { Note("!! " + e.GetType().Name + ": " + e.Message); }
            });
            WaitIdle();
            return (refused != null ? "?? " + refused + "\n" : string.Empty) + Screen();
        }

        /// <summary>The current screen as text (see Screen).</summary>
        public string Screen() => Invoke(() =>
        {
            var text = new Screen(this).Text;
            lock (_notes)
            {
                if (_notes.Count > 0) text += string.Join("\n", _notes) + "\n";
                _notes.Clear();
            }
            return text;
        });

        /// <summary>Waits until the UI thread has been quiet for Quiet, no HTTP request is in flight and no async void
        /// call is still running (or the app waits for an alert's answer), at most MaxWait.</summary>
        public void WaitIdle()
        {
            var start = Environment.TickCount64;
            while (Environment.TickCount64 - start < MaxWait.TotalMilliseconds)
            {
                Thread.Sleep(20);
                bool waitsForPerson;
                lock (Alerts) waitsForPerson = Alerts.Count > 0;
                if (_queue.Count == 0 && !_working && Environment.TickCount64 - _lastWork >= Quiet.TotalMilliseconds && Volatile.Read(ref _activeRequests) == 0
                    && (Volatile.Read(ref _pendingOperations) == 0 || waitsForPerson || ClosedReason != null))
                    return;
            }
        }

        /// <summary>Ends the app, as Android does after back from its first page or a quit.</summary>
        public void Close(string reason)
        {
            ClosedReason = reason;
            Note("(" + reason + ")");
        }

        internal void Opened(Uri uri) => Note("(opened " + uri + ")");

        void Note(string text)
        {
            lock (_notes) _notes.Add(text);
        }

        void Loop()
        {
            SynchronizationContext.SetSynchronizationContext(new UiContext(this));
            foreach (var action in _queue.GetConsumingEnumerable())
            {
                _working = true;
                try
                {
                    action();
                    SyncShownPages();
                }
                catch (Exception e)
                {
                    Note("!! unhandled " + e.GetType().Name + ": " + e.Message);
                    Console.Error.WriteLine(e);
                }
                _lastWork = Environment.TickCount64;
                _working = false;
            }
        }

        /// <summary>The pages on show, outermost first: the top modal (else the main page) and the
        /// current page of each container in it; the side menu while IsPresented.</summary>
        internal static List<Page> ShownPages()
        {
            var pages = new List<Page>();
            var main = Application.Current?.MainPage;
            var page = main?.Navigation.ModalStack.LastOrDefault() ?? main;
            while (page != null)
            {
                pages.Add(page);
                if (page is MasterDetailPage masterDetail)
                {
                    if (masterDetail.IsPresented && masterDetail.Master != null) pages.Add(masterDetail.Master);
                    page = masterDetail.Detail;
                }
                else page = (page as IPageContainer<Page>)?.CurrentPage;
            }
            return pages;
        }

        /// <summary>What the renderers do when the shown pages change: platform-enable, Disappearing, Appearing.</summary>
        void SyncShownPages()
        {
            var now = ShownPages();
            if (now.SequenceEqual(_shown)) return;
            var gone = _shown.Where(p => !now.Contains(p)).Reverse().ToList();
            var came = now.Where(p => !_shown.Contains(p)).ToList();
            _shown.Clear();
            _shown.AddRange(now);
            foreach (var page in gone)
            {
                page.SendDisappearing();
                if (page is MasterDetailPage masterDetail) masterDetail.BackButtonPressed -= CloseDrawer;
            }
            foreach (var page in came)
            {
                page.IsPlatformEnabled = true;
                if (page is MasterDetailPage masterDetail) masterDetail.BackButtonPressed += CloseDrawer;
                page.SendAppearing();
            }
        }

        /// <summary>The drawer renderer: back closes an open side menu.</summary>
        static void CloseDrawer(object sender, BackButtonPressedEventArgs e)
        {
            var masterDetail = (MasterDetailPage)sender;
            if (!masterDetail.IsPresented) return;
            e.Handled = true;
            masterDetail.IsPresented = false;
        }

        string Execute(string verb, string rest, Screen screen)
        {
            if (Commands.TryGetValue(verb, out var command))
            {
                command(rest);
                return null;
            }
            lock (Alerts)
            {
                if (verb == "answer")
                {
                    if (Alerts.Count == 0) return "no alert is open";
                    var top = Alerts[Alerts.Count - 1];
                    if (top is AlertArguments alert && (rest == alert.Accept || rest == alert.Cancel))
                    {
                        Alerts.Remove(top);
                        alert.SetResult(rest == alert.Accept);
                        return null;
                    }
                    if (top is ActionSheetArguments sheet && (sheet.Buttons ?? Enumerable.Empty<string>()).Concat(new[] { sheet.Cancel, sheet.Destruction }).Contains(rest))
                    {
                        Alerts.Remove(top);
                        sheet.SetResult(rest);
                        return null;
                    }
                    return "the alert has no button \"" + rest + "\"";
                }
                if (Alerts.Count > 0) return "an alert is open: answer it first";
            }
            switch (verb)
            {
                case "tap":
                    var tap = screen.Find(rest, "button", "tap");
                    if (tap == null) return "nothing to tap named \"" + rest + "\"";
                    if (!tap.Element.IsEnabled) return "\"" + rest + "\" is disabled";
                    if (tap.Element is Button button) button.SendClicked();
                    else foreach (var recognizer in ((View)tap.Element).GestureRecognizers.OfType<TapGestureRecognizer>().ToList()) recognizer.SendTapped((View)tap.Element);
                    return null;
                case "type":
                    return Input(screen, rest, "entry", (target, text) => ((InputView)target.Element).Text = text);
                case "pick":
                    return Input(screen, rest, "picker", (target, item) =>
                    {
                        var picker = (Picker)target.Element;
                        var index = picker.Items.IndexOf(item);
                        if (index < 0) throw new ArgumentException("the picker has no item \"" + item + "\"");
                        picker.SelectedIndex = index;
                    });
                case "date":
                    return Input(screen, rest, "date", (target, text) =>
                        ((DatePicker)target.Element).Date = DateTime.ParseExact(text, "yyyy-MM-dd", CultureInfo.InvariantCulture));
                case "toggle":
                    var toggle = screen.Find(rest, "switch");
                    if (toggle == null) return "no switch named \"" + rest + "\"";
                    ((Switch)toggle.Element).IsToggled = !((Switch)toggle.Element).IsToggled;
                    return null;
                case "row":
                case "action":
                    var words = rest.Split(' ', 2);
                    var row = screen.Targets.FirstOrDefault(t => t.Kind == "row" && t.Keys[0] == words[0]);
                    if (row == null) return "no row " + words[0];
                    if (!row.Cell.IsEnabled) return "row " + words[0] + " is disabled";
                    if (verb == "row")
                    {
                        row.List.NotifyRowTapped(row.Index, row.Cell);
                        return null;
                    }
                    var menuItem = row.Cell.ContextActions.FirstOrDefault(m => words.Length > 1 && m.Text == words[1]);
                    if (menuItem == null) return "row " + words[0] + " has no action \"" + (words.Length > 1 ? words[1] : "") + "\"";
                    ((IMenuItemController)menuItem).Activate();
                    return null;
                case "refresh":
                    var list = screen.Targets.Select(t => t.Element).OfType<ListView>().FirstOrDefault(l => l.IsPullToRefreshEnabled && l.RefreshAllowed);
                    if (list == null) return "nothing here refreshes";
                    list.BeginRefresh();
                    return null;
                case "menu":
                    if (!(Application.Current?.MainPage is MasterDetailPage masterDetail)) return "this page has no side menu";
                    masterDetail.IsPresented = true;
                    return null;
                default:
                    return "unknown command \"" + verb + "\" (" + string.Join(", ", new[] { "tap", "type", "pick", "toggle", "date", "row", "action",
                        "refresh", "answer", "menu", "twice" }.Concat(Commands.Keys)) + ", quit)";
            }
        }

        /// <summary>A command naming an input then a value: the longest leading words that name one.</summary>
        static string Input(Screen screen, string rest, string kind, Action<Screen.Target, string> set)
        {
            var words = rest.Split(' ');
            for (var n = words.Length - 1; n >= 1; n--)
            {
                var target = screen.Find(string.Join(" ", words.Take(n)), kind);
                if (target == null) continue;
                if (!target.Element.IsEnabled) return "the " + kind + " is disabled";
                set(target, string.Join(" ", words.Skip(n)));
                return null;
            }
            return "no " + kind + " named in \"" + rest + "\"";
        }

        /// <summary>Runs posted work on the UI thread and counts the async void calls still running.</summary>
        sealed class UiContext : SynchronizationContext
        {
            readonly Phone _phone;

            public UiContext(Phone phone) => _phone = phone;

            public override void Post(SendOrPostCallback d, object state) => _phone.Post(() => d(state));

            public override void Send(SendOrPostCallback d, object state) => _phone.Invoke(() => d(state));

            public override void OperationStarted() => Interlocked.Increment(ref _phone._pendingOperations);

            public override void OperationCompleted() => Interlocked.Decrement(ref _phone._pendingOperations);

            public override SynchronizationContext CreateCopy() => this;
        }
    }
}
