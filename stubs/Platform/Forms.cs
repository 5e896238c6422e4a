// Stand-in for Xamarin.Forms' Android platform (Forms.Init, FormsAppCompatActivity): the platform
// services run on the phone stand-in's main loop.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public static class Forms
    {
        private static bool initialized;

        public static Context Context { get; private set; }

        // Binds Forms to the main loop that calls it, and shows every page's alert on the screen,
        // answered with its button.
        public static void Init(Context activity, Bundle bundle)
        {
            Context = activity;
            if (initialized) return;
            initialized = true;
            Device.PlatformServices = new PhonePlatformServices(SynchronizationContext.Current);
            DependencyService.Register<ISystemResourcesProvider, SystemResources>();
            MessagingCenter.Subscribe<Page, AlertArguments>(typeof(Forms), Page.AlertSignalName, (page, alert) =>
            {
                Console.WriteLine("alert: " + alert.Title + ": " + alert.Message + " [" + alert.Cancel + "]");
                alert.SetResult(false);
            });
        }

        private class SystemResources : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }

        private class PhonePlatformServices : IPlatformServices
        {
            private readonly SynchronizationContext mainLoop;

            public PhonePlatformServices(SynchronizationContext mainLoop)
            {
                this.mainLoop = mainLoop;
            }

            public bool IsInvokeRequired => SynchronizationContext.Current != mainLoop;
            public string RuntimePlatform => Device.Android;
            /// <summary>
            /// Fixed to Light here; Android follows the system theme.
            /// </summary>
            public OSAppTheme RequestedTheme => OSAppTheme.Light;
            public void BeginInvokeOnMainThread(Action action) => mainLoop.Post(_ => action(), null);
            public Ticker CreateTicker() => new PhoneTicker(mainLoop);
            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
            /// <summary>
            /// Every named size is 14 here, whereas Android gives a different size for each
            /// NamedSize.
            /// </summary>
            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => 14;
            public Color GetNamedColor(string name) => Color.Default;
            /// <summary>
            /// Views measure as zero size here, since no native view exists to be measured.
            /// </summary>
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(Size.Zero);

            public void StartTimer(TimeSpan interval, Func<bool> callback)
            {
                Timer timer = null;
                timer = new Timer(_ => mainLoop.Post(__ => { if (!callback()) timer.Dispose(); }, null), null, interval, interval);
            }

            /// <summary>
            /// Hashing, URI streams, opening URIs and quitting all throw here, while the platform
            /// carries them out.
            /// </summary>
            public string GetHash(string input) => throw new NotSupportedException();
            public string GetMD5Hash(string input) => throw new NotSupportedException();
            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();
            public IIsolatedStorageFile GetUserStoreForApplication() => new AppStorage();
            public void OpenUriAction(Uri uri) => throw new NotSupportedException();
            public void QuitApplication() => throw new NotSupportedException();
        }

        // The app's own storage: a folder under the temporary directory.
        private class AppStorage : IIsolatedStorageFile
        {
            private static string Full(string path) => Path.Combine(Path.GetTempPath(), "wheathernaviapp1", path);
            public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Full(path)));
            public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));
            public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));
            public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));
            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.None);
            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) => Task.FromResult<Stream>(File.Open(Full(path), mode, access, share));
        }

        // Drives animations on the main loop; while it runs it counts as an operation there, so the
        // phone waits for it.
        private class PhoneTicker : Ticker
        {
            private readonly SynchronizationContext mainLoop;
            private Timer timer;

            public PhoneTicker(SynchronizationContext mainLoop)
            {
                this.mainLoop = mainLoop;
            }

            protected override void EnableTimer()
            {
                mainLoop.OperationStarted();
                timer = new Timer(_ => mainLoop.Post(__ => SendSignals(), null), null, 16, 16);
            }

            protected override void DisableTimer()
            {
                timer.Dispose();
                mainLoop.OperationCompleted();
            }
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        // Makes the application current and shows its MainPage.
        protected void LoadApplication(Application application)
        {
            Application.SetCurrentApplication(application);
            // No renderers or native views are made, unlike Xamarin.Forms on Android; marking the
            // pages platform-enabled is all that stands in their place.
            Enable(application.MainPage);
            application.MainPage.SendAppearing();
        }

        private static void Enable(Page page)
        {
            page.IsPlatformEnabled = true;
            foreach (var child in ((IElementController)page).LogicalChildren.OfType<Page>())
                Enable(child);
        }
    }
}
