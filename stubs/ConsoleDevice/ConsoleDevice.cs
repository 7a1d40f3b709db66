// Stand-in for the phone and Xamarin.Forms' platform renderer: the console device. It runs the app on one UI thread
// (a SynchronizationContext, as on a phone), prints the current page as text once the app is idle, and takes typed
// commands: tap N, type N text, search N, focus N, pick N index, toggle N, tab N, back, answer yes|no, quit.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.Tracing;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

namespace Xamarin.Forms
{
    public static class Forms
    {
        // What a platform head does first: here it sets up the console device the app runs on.
        public static ConsoleDevice Init(TextWriter output = null)
        {
            var device = new ConsoleDevice(output ?? Console.Out);
            // The idiom is always Phone here, whereas Xamarin.Forms' Android Init picks Phone or
            // Tablet from the screen's smallest width.
            Device.Idiom = TargetIdiom.Phone;
            Device.PlatformServices = device;
            return device;
        }
    }

    public sealed class ConsoleDevice : IPlatformServices, IDisposable
    {
        sealed class UiContext : SynchronizationContext
        {
            readonly ConsoleDevice device;
            public UiContext(ConsoleDevice device) { this.device = device; }

            public override void Post(SendOrPostCallback d, object state)
            {
                Interlocked.Increment(ref device.inFlight);
                try { device.queue.Add((d, state)); }
                catch (InvalidOperationException) { } // the device is off
            }

            public override void OperationStarted() => Interlocked.Increment(ref device.operations);
            public override void OperationCompleted() => Interlocked.Decrement(ref device.operations);
        }

        sealed class Alert
        {
            public string Text;
            public TaskCompletionSource<bool> Answer;
        }

        readonly TextWriter output;
        readonly BlockingCollection<(SendOrPostCallback, object)> queue = new BlockingCollection<(SendOrPostCallback, object)>();
        readonly UiContext context;
        readonly Thread thread;
        readonly List<Alert> alerts = new List<Alert>();
        readonly List<object> numbered = new List<object>();
        readonly List<Action> tabs = new List<Action>();
        readonly List<ItemsView> itemsViews = new List<ItemsView>();
        readonly Dictionary<ItemsView, (object, int)> loaded = new Dictionary<ItemsView, (object, int)>();
        readonly Network network;
        int inFlight, operations, requests, answers, answersSeen;
        Application app;

        internal ConsoleDevice(TextWriter output)
        {
            this.output = output;
            context = new UiContext(this);
            thread = new Thread(Loop) { IsBackground = true, Name = "UI" };
            thread.Start();
            network = new Network { Device = this };
        }

        // HttpClient's own events: a request still on the network keeps the app busy; so does the answer to one made on
        // the UI thread, until the UI thread has begun something after it (the continuation of the code that awaits it),
        // unless the answer came on the UI thread itself, where that code goes on at once.
        sealed class Network : EventListener
        {
            readonly AsyncLocal<bool> madeOnUi = new AsyncLocal<bool>();
            public ConsoleDevice Device;

            protected override void OnEventSourceCreated(EventSource source)
            {
                if (source.Name == "System.Net.Http")
                    EnableEvents(source, EventLevel.Informational);
            }

            protected override void OnEventWritten(EventWrittenEventArgs e)
            {
                var device = Device;
                if (device == null)
                    return;
                if (e.EventName == "RequestStart")
                {
                    Interlocked.Increment(ref device.requests);
                    madeOnUi.Value = Thread.CurrentThread == device.thread;
                }
                else if (e.EventName == "RequestStop")
                {
                    if (madeOnUi.Value && Thread.CurrentThread != device.thread)
                        Interlocked.Increment(ref device.answers);
                    Interlocked.Decrement(ref device.requests);
                }
            }
        }

        void Loop()
        {
            SynchronizationContext.SetSynchronizationContext(context);
            foreach (var (callback, state) in queue.GetConsumingEnumerable())
            {
                Volatile.Write(ref answersSeen, Volatile.Read(ref answers));
                // An exception from a posted callback, such as one from an async void handler, is
                // printed and the loop goes on. On a phone an unhandled exception ends the app.
                try { callback(state); }
                catch (Exception e) { output.WriteLine($"crash: {e.GetType().Name}: {e.Message}"); }
                finally { Interlocked.Decrement(ref inFlight); }
            }
        }

        T Invoke<T>(Func<T> work)
        {
            var done = new TaskCompletionSource<T>();
            context.Post(_ =>
            {
                try { done.SetResult(work()); }
                catch (Exception e) { done.SetException(e); }
            }, null);
            return done.Task.GetAwaiter().GetResult();
        }

        void IPlatformServices.BeginInvokeOnMainThread(Action action) => context.Post(_ => action(), null);

        Task<bool> IPlatformServices.DisplayAlert(string title, string message, string accept, string cancel)
        {
            // No dialog is drawn over the page. The alert's text is only added as the last line of
            // the next render, and its task completes when an answer command comes in.
            var alert = new Alert
            {
                Text = $"alert: {title} / {message} [{(accept == null ? cancel : accept + "/" + cancel)}]",
                Answer = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously),
            };
            lock (alerts)
                alerts.Add(alert);
            return alert.Answer.Task;
        }

        // Nothing queued, nothing running, no request on the network, no async handler still going but those that wait for an alert.
        bool Idle
        {
            get
            {
                lock (alerts)
                    return Volatile.Read(ref inFlight) == 0 && Volatile.Read(ref requests) == 0 && Volatile.Read(ref operations) <= alerts.Count
                        && Volatile.Read(ref answersSeen) == Volatile.Read(ref answers);
            }
        }

        void WaitIdle()
        {
            var deadline = DateTime.UtcNow.AddSeconds(60);
            int quiet = 0;
            while (DateTime.UtcNow < deadline)
            {
                quiet = Idle ? quiet + 1 : 0;
                if (quiet >= 3)
                {
                    if (!Invoke(LoadMore) && Idle) // the rows a render makes may start handlers of their own
                        return;
                    quiet = 0;
                }
                Thread.Sleep(5);
            }
            output.WriteLine("(the app is still busy)");
        }

        // A list whose end is on the screen asks for more items, as the real control does when scrolled to its end.
        bool LoadMore()
        {
            Render();
            bool asked = false;
            // Only a threshold of -1 turns the event off. Any other value fires
            // RemainingItemsThresholdReached once for each new pair of items source and view
            // count, wherever the list is scrolled. The real control fires it only when scrolling
            // leaves that many items or fewer after the last one shown.
            foreach (var view in itemsViews.Where(v => v.RemainingItemsThreshold >= 0))
            {
                var state = ((object)view.ItemsSource, view.Items.Views.Count);
                if (loaded.TryGetValue(view, out var last) && Equals(last, state))
                    continue;
                loaded[view] = state;
                view.SendRemainingItemsThresholdReached();
                asked = true;
            }
            return asked;
        }

        public string Start(Func<Application> createApp)
        {
            Invoke(() =>
            {
                app = createApp();
                app.SendStart();
                app.VisiblePage.SendAppearing();
                return 0;
            });
            return Show();
        }

        string Show()
        {
            WaitIdle();
            var screen = Invoke(Render);
            output.Write(screen);
            return screen;
        }

        public void Run(TextReader input)
        {
            string line;
            while ((line = input.ReadLine()) != null && line.Trim() != "quit")
                if (line.Trim().Length > 0)
                    Do(line.Trim());
        }

        // Carries out one command; answers the screen after it, or why it did nothing.
        public string Do(string command)
        {
            output.WriteLine("> " + command);
            var refused = Invoke(() => Execute(command));
            if (refused == null)
                return Show();
            output.WriteLine(refused);
            return refused;
        }

        string Execute(string command)
        {
            var words = command.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            Alert alert;
            lock (alerts)
                alert = alerts.LastOrDefault();
            if (words[0] == "answer")
            {
                if (alert == null || words.Length < 2 || (words[1] != "yes" && words[1] != "no"))
                    return alert == null ? "there is no alert to answer" : "answer yes or answer no";
                lock (alerts)
                    alerts.Remove(alert);
                alert.Answer.SetResult(words[1] == "yes");
                return null;
            }
            if (alert != null)
                return "answer the alert first";
            if (words[0] == "back")
                return Back();
            if (words.Length < 2 || !int.TryParse(words[1], out int n) || n < 1)
                return $"unknown command: {command}";
            if (words[0] == "tab")
            {
                if (n > tabs.Count)
                    return $"there is no tab {n}";
                tabs[n - 1]();
                return null;
            }
            if (n > numbered.Count)
                return $"there is no element {n}";
            var target = numbered[n - 1];
            string argument = words.Length > 2 ? words[2] : "";
            switch (words[0], target)
            {
                case ("tap", Button button): button.SendClicked(); break;
                case ("tap", ImageButton button): button.SendClicked(); break;
                case ("tap", ToolbarItem item): item.SendClicked(); break;
                case ("tap", ListView.Row row): ((ListView)row.Cell.Parent).NotifyRowTapped(row); break;
                case ("tap", View view) when view.GestureRecognizers.OfType<TapGestureRecognizer>().Any():
                    foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList())
                        tap.SendTapped(view);
                    break;
                case ("type", InputView input): input.Text = argument; break;
                case ("search", SearchBar bar): bar.SendSearchButtonPressed(); break;
                case ("focus", VisualElement element): element.Focus(); break;
                case ("toggle", Switch toggle): toggle.IsToggled = !toggle.IsToggled; break;
                case ("pick", Picker picker) when int.TryParse(argument, out int index) && index >= -1 && index < (picker.ItemsSource?.Count ?? 0):
                    picker.SelectedIndex = index;
                    break;
                default:
                    return $"cannot {command}";
            }
            return null;
        }

        // The phone's back button: closes the top modal page, else pops the tab's stack, else asks the main page.
        string Back()
        {
            var modal = app.ModalStack.LastOrDefault();
            if (modal != null)
            {
                if (!modal.SendBackButtonPressed())
                    app.PopModal();
            }
            else if ((app.MainPage as Shell)?.CurrentItem?.CurrentItem?.Pop() == null)
                app.MainPage.SendBackButtonPressed();
            return null;
        }

        string Render()
        {
            numbered.Clear();
            tabs.Clear();
            itemsViews.Clear();
            var lines = new List<string>();
            var tabLines = new List<string>();
            Page page = app.VisiblePage, leaf = page;
            string title = null;
            for (var p = page; p != null; p = p.Current)
            {
                leaf = p;
                title = string.IsNullOrEmpty(p.Title) ? title : p.Title;
                if (p is Shell shell && shell.CurrentItem != null)
                    tabLines.Add(Tabs(shell.CurrentItem.Items, s => s.Title, s => s == shell.CurrentItem.CurrentItem, s => shell.Select(shell.CurrentItem, s)));
                if (p is TabbedPage tabbed)
                    tabLines.Add(Tabs(tabbed.Children, c => c.Title, c => c == tabbed.CurrentPage, c => tabbed.CurrentPage = c));
            }
            if (title != null)
                lines.Add($"== {title.Trim()} ==");
            lines.AddRange(tabLines);
            foreach (var item in leaf.ToolbarItems)
                lines.Add(Number(item) + "toolbar: " + item.Text);
            if (leaf is ContentPage content && content.Content != null)
                Render(content.Content, "", lines);
            lock (alerts)
                if (alerts.Count > 0)
                    lines.Add(alerts.Last().Text);
            return string.Join(Environment.NewLine, lines) + Environment.NewLine;
        }

        string Tabs<T>(IEnumerable<T> all, Func<T, string> title, Func<T, bool> current, Action<T> show)
            => "tabs: " + string.Join(" | ", all.Select(t =>
            {
                tabs.Add(() => show(t));
                return (current(t) ? "*" : "") + tabs.Count + " " + title(t)?.Trim();
            }));

        string Number(object target)
        {
            numbered.Add(target);
            return $"[{numbered.Count}] ";
        }

        static string Flat(string text) => Regex.Replace(text ?? "", @"\s*\n\s*", " | ").Trim();

        void Render(Element element, string indent, List<string> lines)
        {
            if (element is VisualElement visual && !visual.IsVisible)
                return;
            void Line(string text) => lines.Add(indent + text);
            if (element is View tappable && tappable.GestureRecognizers.OfType<TapGestureRecognizer>().Any())
            {
                var source = element.GetType().GetProperty("Source")?.GetValue(element);
                Line(Number(element) + "tap" + (source == null ? "" : ": " + source));
                indent += "  ";
            }
            switch (element)
            {
                case Label label:
                    var text = label.TextType == TextType.Html ? WebUtility.HtmlDecode(Regex.Replace(label.Text ?? "", "<[^>]+>", " ")) : label.Text;
                    if (!string.IsNullOrWhiteSpace(text))
                        Line(Flat(Regex.Replace(text, "[ \t]+", " ")));
                    break;
                case Button button:
                    Line(Number(button) + "button: " + (string.IsNullOrEmpty(button.Text) ? $"({button.ImageSource ?? button.Image})" : button.Text));
                    break;
                case ImageButton button:
                    Line(Number(button) + "image button: " + button.Source);
                    break;
                case InputView input:
                    Line(Number(input) + (input is SearchBar ? "search bar: " : "entry: ")
                        + (string.IsNullOrEmpty(input.Text) ? $"({input.Placeholder})" : Flat(input.Text)));
                    break;
                case Picker picker:
                    var choices = picker.ItemsSource?.Cast<object>().Select((item, i) => $"{i} {picker.Display(item)}") ?? Enumerable.Empty<string>();
                    Line(Number(picker) + $"picker: {picker.Title}: {(picker.SelectedItem == null ? "-" : picker.Display(picker.SelectedItem))} ({string.Join(", ", choices)})");
                    break;
                case Switch toggle:
                    Line(Number(toggle) + "switch: " + (toggle.IsToggled ? "on" : "off"));
                    break;
                case ListView list:
                    if (list.Header is View header)
                        Render(header, indent, lines);
                    foreach (var row in list.Rows)
                    {
                        if (row.IsGroupHeader)
                            Render(row.Cell, indent, lines);
                        else
                        {
                            Line(Number(row) + "item");
                            Render(row.Cell, indent + "  ", lines);
                        }
                    }
                    break;
                case ItemsView items:
                    itemsViews.Add(items);
                    if (items.Items.Views.Count == 0 && items.EmptyView is View empty)
                        Render(empty, indent, lines);
                    else if (items.Items.Views.Count == 0 && items.EmptyView != null)
                        Line(items.EmptyView.ToString());
                    foreach (var view in items.Items.Views)
                        Render(view, indent, lines);
                    break;
                case Grid grid:
                    foreach (var child in grid.Children.OrderBy(c => (int)c.GetValue(Grid.RowProperty)).ThenBy(c => (int)c.GetValue(Grid.ColumnProperty)))
                        Render(child, indent, lines);
                    break;
                default:
                    foreach (var child in element.LogicalChildren.Where(c => c is View || c is Cell).ToList())
                        Render(child, indent, lines);
                    break;
            }
        }

        public void Dispose()
        {
            network.Dispose();
            queue.CompleteAdding();
            thread.Join(TimeSpan.FromSeconds(5));
            if (Device.PlatformServices == this)
                Device.PlatformServices = null;
        }
    }
}
