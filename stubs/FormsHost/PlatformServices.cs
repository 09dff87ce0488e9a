// Stand-in for the phone: the Xamarin.Forms platform services, with no native screen behind them.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace FormsHost
{
    /// <summary>
    /// The phone's main thread: it runs the work handed to it one piece after another, with this
    /// context current so that awaits come back to it.
    /// </summary>
    public class MainThread : SynchronizationContext
    {
        readonly BlockingCollection<Action> m_Work = new BlockingCollection<Action>();
        readonly Thread m_Thread;

        public MainThread()
        {
            m_Thread = new Thread(() =>
            {
                SetSynchronizationContext(this);
                foreach (Action work in m_Work.GetConsumingEnumerable())
                    work();
            }) { IsBackground = true };
            m_Thread.Start();
        }

        public bool IsCurrent => Thread.CurrentThread == m_Thread;

        public override void Post(SendOrPostCallback d, object state)
        {
            m_Work.Add(() => d(state));
        }

        /// <summary>Runs d on the main thread and waits for it; its exception is thrown here.</summary>
        public override void Send(SendOrPostCallback d, object state)
        {
            if (IsCurrent)
            {
                d(state);
                return;
            }
            var done = new TaskCompletionSource<bool>();
            m_Work.Add(() =>
            {
                try
                {
                    d(state);
                    done.SetResult(true);
                }
                catch (Exception e)
                {
                    done.SetException(e);
                }
            });
            done.Task.GetAwaiter().GetResult();
        }
    }

    class PlatformServices : IPlatformServices
    {
        public bool IsInvokeRequired => !Phone.Main.IsCurrent;

        public string RuntimePlatform => Device.Android;

        /// <summary>
        /// The theme is always Light here, whatever the device setting would be.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action)
        {
            Phone.Main.Post(_ => action(), null);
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
            return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input)));
        }

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            return size == NamedSize.Micro ? 10 : size == NamedSize.Small ? 12 : size == NamedSize.Large ? 18 : 14;
        }

        public Color GetNamedColor(string name)
        {
            return Color.Default;
        }

        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            // Every native size is zero here, where a device measures the native view, so views
            // that rely on native measuring get no size.
            return new SizeRequest(new Size(0, 0));
        }

        /// <summary>
        /// Device.StartTimer throws here, instead of calling back at the interval as it does on a
        /// device.
        /// </summary>
        public void StartTimer(TimeSpan interval, Func<bool> callback) => throw new NotSupportedException();

        public Ticker CreateTicker() => throw new NotSupportedException();

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();

        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();

        public void OpenUriAction(Uri uri) => throw new NotSupportedException();

        public void QuitApplication() => Environment.Exit(0);
    }

    class SystemResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources()
        {
            return new ResourceDictionary();
        }
    }
}
