// Stand-in for what a phone platform (Xamarin.Forms on Android, iOS or Windows) gives Xamarin.Forms.
// It draws nothing: it runs the main-thread queue that its caller pumps, ticks animations, prints
// alerts (answering each with its accept button; one shown off the main thread throws, as on a
// phone) and the URIs the app opens, and sends Appearing to the pages that are shown, as a
// platform's renderers would.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace PhonePlatform
{
    public class PhoneServices : SynchronizationContext, IPlatformServices, ISystemResourcesProvider
    {
        readonly object gate = new object();
        readonly Queue<Action> queue = new Queue<Action>();
        readonly List<(DateTime due, TimeSpan interval, Func<bool> callback)> timers = new List<(DateTime, TimeSpan, Func<bool>)>();
        Thread mainThread;
        static PhoneServices current;

        public ConcurrentQueue<string> Alerts { get; } = new ConcurrentQueue<string>();
        public ConcurrentQueue<Uri> OpenedUris { get; } = new ConcurrentQueue<Uri>();
        public string RuntimePlatform { get; }

        PhoneServices(string runtimePlatform)
        {
            RuntimePlatform = runtimePlatform;
        }

        /// <summary>
        /// Makes the calling thread the main thread and hands the services to Xamarin.Forms.
        /// </summary>
        public static PhoneServices Start(string runtimePlatform = Device.Android, TargetIdiom idiom = TargetIdiom.Phone)
        {
            if (current != null)
                MessagingCenter.Unsubscribe<Page, AlertArguments>(current, Page.AlertSignalName);
            var services = current = new PhoneServices(runtimePlatform) { mainThread = Thread.CurrentThread };
            Device.PlatformServices = services;
            Ticker.SetDefault(null);
            Device.SetIdiom(idiom);
            DependencyService.RegisterSingleton<ISystemResourcesProvider>(services);
            MessagingCenter.Subscribe<Page, AlertArguments>(services, Page.AlertSignalName, (page, alert) =>
            {
                if (services.IsInvokeRequired)
                    throw new InvalidOperationException("An alert can only be shown from the main thread");
                var text = $"{alert.Title}: {alert.Message} [{alert.Accept ?? alert.Cancel}]";
                Console.WriteLine("Alert " + text);
                services.Alerts.Enqueue(text);
                alert.SetResult(true);
            });
            SetSynchronizationContext(services);
            return services;
        }

        /// <summary>
        /// Shows the app's main page; each page that a NavigationPage pushes or uncovers later
        /// appears too.
        /// </summary>
        public void Show(Application app)
        {
            if (app.MainPage is NavigationPage navigation)
            {
                navigation.Pushed += (sender, e) =>
                {
                    var stack = navigation.Navigation.NavigationStack;
                    stack[stack.Count - 2].SendDisappearing();
                    Appear(e.Page);
                };
                navigation.Popped += (sender, e) => { e.Page.SendDisappearing(); Appear(navigation.CurrentPage); };
                navigation.CurrentPage.IsPlatformEnabled = true;
            }
            Appear(app.MainPage);
        }

        static void Appear(Page page)
        {
            page.IsPlatformEnabled = true;
            page.SendAppearing();
        }

        /// <summary>
        /// Runs the main-thread queue and the timers until the condition holds or the time is up.
        /// </summary>
        public bool PumpUntil(Func<bool> condition, TimeSpan timeout)
        {
            var end = DateTime.UtcNow + timeout;
            while (!condition())
            {
                if (DateTime.UtcNow > end)
                    return false;
                RunOnce();
            }
            return true;
        }

        public void Pump(TimeSpan duration) => PumpUntil(() => false, duration);

        void RunOnce()
        {
            var ready = new List<Action>();
            lock (gate)
            {
                ready.AddRange(queue);
                queue.Clear();
                var now = DateTime.UtcNow;
                for (int i = timers.Count - 1; i >= 0; i--)
                {
                    var timer = timers[i];
                    if (timer.due > now)
                        continue;
                    timers.RemoveAt(i);
                    ready.Add(() => { if (timer.callback()) StartTimer(timer.interval, timer.callback); });
                }
                if (ready.Count == 0)
                    Monitor.Wait(gate, 5);
            }
            foreach (var action in ready)
                action();
        }

        public override void Post(SendOrPostCallback d, object state) => BeginInvokeOnMainThread(() => d(state));

        public override void Send(SendOrPostCallback d, object state) => d(state);

        public bool IsInvokeRequired => Thread.CurrentThread != mainThread;

        public void BeginInvokeOnMainThread(Action action)
        {
            lock (gate)
            {
                queue.Enqueue(action);
                Monitor.PulseAll(gate);
            }
        }

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            lock (gate)
                timers.Add((DateTime.UtcNow + interval, interval, callback));
        }

        public Ticker CreateTicker() => new PumpedTicker(this);

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input)
        {
            using (var md5 = MD5.Create())
                return BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(input))).Replace("-", "");
        }

        /// <summary>
        /// Fixed sizes for every platform and idiom, whereas real platforms compute named sizes per
        /// platform and device.
        /// </summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: case NamedSize.Caption: return 12;
                case NamedSize.Medium: case NamedSize.Body: return 16;
                case NamedSize.Large: return 20;
                case NamedSize.Subtitle: return 18;
                case NamedSize.Header: return 24;
                case NamedSize.Title: return 28;
                default: return 14;
            }
        }

        /// <summary>
        /// Every named color is Color.Default here; a platform resolves the names it knows.
        /// </summary>
        public Color GetNamedColor(string name) => Color.Default;

        /// <summary>
        /// Always Light here, whatever the device's theme.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        /// <summary>
        /// Image streams are never fetched here; the platform services download them.
        /// </summary>
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException("No images are drawn here");

        public IIsolatedStorageFile GetUserStoreForApplication() => new FolderStore();

        public void OpenUriAction(Uri uri)
        {
            Console.WriteLine("Open " + uri);
            OpenedUris.Enqueue(uri);
        }

        /// <summary>
        /// Does nothing here, whereas a platform would close the app.
        /// </summary>
        public void QuitApplication() { }

        /// <summary>
        /// Every view measures as zero by zero, since nothing is rendered; real renderers measure
        /// their native controls.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(0, 0));

        /// <summary>
        /// An empty dictionary, without the built-in styles a platform supplies.
        /// </summary>
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();

        /// <summary>
        /// The app's isolated storage, a folder in the user's local data.
        /// </summary>
        class FolderStore : IIsolatedStorageFile
        {
            readonly string root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "IsolatedStorage");

            string Full(string path) => Path.Combine(root, path);

            public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Full(path)));

            public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));

            public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));

            public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.None);

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) => Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
        }

        class PumpedTicker : Ticker
        {
            readonly PhoneServices services;
            int generation;

            public PumpedTicker(PhoneServices services)
            {
                this.services = services;
            }

            protected override void EnableTimer()
            {
                int current = ++generation;
                services.StartTimer(TimeSpan.FromMilliseconds(16), () =>
                {
                    if (current != generation)
                        return false;
                    SendSignals();
                    return current == generation;
                });
            }

            protected override void DisableTimer() => generation++;
        }
    }
}
