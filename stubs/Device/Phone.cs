// Stand-in for the Android phone: it launches the app's MainActivity on a main loop, then plays
// the user, one command at a time, and waits until the app is idle after each.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using Android.Net;
using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace AndroidPhone
{
    public class Phone
    {
        private static readonly MainLoop loop = new MainLoop();
        private static readonly Screen screen = new Screen(Console.Out);

        // Launches the app anew, as Android's launcher does, with the network on and no location fix.
        public Phone()
        {
            Console.SetOut(screen);
            ConnectivityManager.NetworkOn = true;
            CrossGeolocator.Fix = null;
            loop.Run(() => typeof(Android.App.Activity).GetMethod("OnCreate", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(new wheathernaviapp1.MainActivity(), new object[] { null }));
        }

        public static void Main()
        {
            var phone = new Phone();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (line.Trim().Length > 0) phone.Do(line.Trim());
            }
        }

        // Runs one command on the main loop and gives what the screen printed meanwhile.
        public string Do(string command)
        {
            int start = screen.Shown.Length;
            loop.Run(() => Run(command.Split(' ')));
            lock (screen.Shown) return screen.Shown.ToString(start, screen.Shown.Length - start);
        }

        private static TabbedPage Tabs => (TabbedPage)Application.Current.MainPage;

        private static Page Top => PopupNavigation.Instance.PopupStack.LastOrDefault() ?? Tabs.CurrentPage;

        private static void Run(string[] words)
        {
            switch (words[0])
            {
                case "tab":
                    var next = Tabs.Children.First(p => p.Title == words[1]);
                    if (next == Tabs.CurrentPage) break;
                    Tabs.CurrentPage.SendDisappearing();
                    Tabs.CurrentPage = next;
                    next.SendAppearing();
                    break;
                case "type":
                    Top.FindByName<Entry>(words[1]).Text = string.Join(" ", words.Skip(2));
                    break;
                case "tap":
                    var view = Top.FindByName<View>(words[1]);
                    if (view == null || !view.IsVisible || !view.IsEnabled) Console.WriteLine("no " + words[1] + " to tap");
                    else if (view is Button button) ((IButtonController)button).SendClicked();
                    else foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>()) tap.SendTapped(view);
                    break;
                case "row":
                    Visible(Top).OfType<ListView>().First().NotifyRowTapped(int.Parse(words[1]) - 1, null);
                    break;
                case "back":
                    if (PopupNavigation.Instance.PopupStack.Count > 0) _ = PopupNavigation.Instance.PopAsync();
                    break;
                case "show":
                    Console.WriteLine("screen: " + (Top.Title ?? Top.GetType().Name));
                    var names = new Dictionary<object, string>();
                    foreach (var field in Top.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance).Where(f => typeof(Element).IsAssignableFrom(f.FieldType)))
                        names[field.GetValue(Top)] = field.Name;
                    foreach (var element in Visible(Top).Where(names.ContainsKey))
                        Console.WriteLine(names[element] + ": " + State(element));
                    break;
                case "geo":
                    CrossGeolocator.Fix = new Position { Longitude = double.Parse(words[2], CultureInfo.InvariantCulture), Latitude = double.Parse(words[3], CultureInfo.InvariantCulture) };
                    break;
                case "network":
                    ConnectivityManager.NetworkOn = words[1] == "on";
                    break;
                default:
                    Console.WriteLine("unknown command: " + string.Join(" ", words));
                    break;
            }
        }

        // The page's visible views, in the order of its tree.
        private static IEnumerable<Element> Visible(Element element)
        {
            if (element is VisualElement view && !view.IsVisible) return Enumerable.Empty<Element>();
            return new[] { element }.Concat(((IElementController)element).LogicalChildren.SelectMany(Visible));
        }

        private static string State(Element element)
        {
            string state = element switch
            {
                Label label => label.Text,
                Entry entry => "\"" + entry.Text + "\"",
                Image image => image.Source?.ToString(),
                ActivityIndicator indicator => indicator.IsRunning ? "running" : "stopped",
                ListView list => string.Concat(list.TemplatedItems.OfType<TextCell>().Select((cell, i) => Environment.NewLine + "  row " + (i + 1) + ": " + cell.Text + " " + cell.Detail)),
                _ => ""
            };
            var view = (VisualElement)element;
            if (!view.IsEnabled) state += " (disabled)";
            if (view.BackgroundColor != Color.Default) state += " background " + view.BackgroundColor.ToHex();
            return state;
        }

        // The phone's screen: what the app and the phone print, kept for Do to give back.
        private class Screen : TextWriter
        {
            private readonly TextWriter console;

            public Screen(TextWriter console)
            {
                this.console = console;
            }

            public StringBuilder Shown { get; } = new StringBuilder();

            public override Encoding Encoding => console.Encoding;

            public override void Write(char value)
            {
                lock (Shown) Shown.Append(value);
                console.Write(value);
            }
        }

        // The main thread: runs what is posted to it one at a time, and counts what is queued,
        // running or started (an async void handler, a running animation) until it completes.
        private class MainLoop : SynchronizationContext
        {
            private readonly BlockingCollection<(SendOrPostCallback, object)> queue = new BlockingCollection<(SendOrPostCallback, object)>();
            private int busy;

            public MainLoop()
            {
                new Thread(() =>
                {
                    SetSynchronizationContext(this);
                    foreach (var (callback, state) in queue.GetConsumingEnumerable())
                    {
                        try
                        {
                            callback(state);
                        }
                        catch (Exception e)
                        {
                            // The exception is printed and the loop goes on, whereas an unhandled
                            // exception on Android's main thread ends the app.
                            Console.WriteLine("crash: " + e.GetBaseException());
                        }
                        Interlocked.Decrement(ref busy);
                    }
                }) { IsBackground = true }.Start();
            }

            /// <summary>
            /// The base SynchronizationContext hands posts to the thread pool, but here they queue
            /// for one thread in order, and each counts as busy until it has run.
            /// </summary>
            public override void Post(SendOrPostCallback callback, object state)
            {
                Interlocked.Increment(ref busy);
                queue.Add((callback, state));
            }

            /// <summary>
            /// The base class does nothing on these two calls; here they raise and lower the busy
            /// count, so started async void work keeps Run waiting.
            /// </summary>
            public override void OperationStarted() => Interlocked.Increment(ref busy);

            public override void OperationCompleted() => Interlocked.Decrement(ref busy);

            /// <summary>
            /// Returns this same context instead of a new base SynchronizationContext, so copies
            /// keep posting to this loop.
            /// </summary>
            public override SynchronizationContext CreateCopy() => this;

            // Runs the action on the loop and returns once the app is idle.
            public void Run(Action action)
            {
                Post(_ => action(), null);
                var deadline = DateTime.UtcNow.AddMinutes(1);
                while (Volatile.Read(ref busy) > 0)
                {
                    if (DateTime.UtcNow > deadline) throw new TimeoutException("the app is still busy");
                    Thread.Sleep(5);
                }
            }
        }
    }
}
