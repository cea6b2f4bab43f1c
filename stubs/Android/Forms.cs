// Stand-in for Xamarin.Forms' Android platform: Forms.Init gives Xamarin.Forms its platform
// services, and FormsApplicationActivity shows the app on the text screen instead of a display.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace Xamarin.Forms
{
    public static class Forms
    {
        public static void Init(Android.Content.Context activity, Android.OS.Bundle bundle)
        {
            Device.PlatformServices = new AndroidPlatformServices();
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class FormsApplicationActivity : global::Android.App.Activity
    {
        public TextScreen Screen { get; private set; }

        protected void LoadApplication(Application application)
        {
            Screen = new TextScreen(application);
        }
    }

    /// <summary>
    /// The app's one main thread: work posted to it runs in order on the thread that calls Run
    /// </summary>
    public class MainThread : SynchronizationContext
    {
        public static readonly MainThread Instance = new MainThread();

        readonly Queue<Action> queue = new Queue<Action>();
        Thread thread;

        public bool IsInvokeRequired => Thread.CurrentThread != thread;

        public override void Post(SendOrPostCallback callback, object state)
        {
            lock (queue)
            {
                queue.Enqueue(() => callback(state));
                Monitor.Pulse(queue);
            }
        }

        /// <summary>
        /// Runs the action on this thread as the main thread, then all that follows from it until the app is idle:
        /// nothing posted, and no background work queued or finishing for a while
        /// </summary>
        public void Run(Action action)
        {
            SynchronizationContext previous = Current;
            thread = Thread.CurrentThread;
            SetSynchronizationContext(this);
            try
            {
                Post(_ => action(), null);
                // Two quiet turns in a row make the app idle; background work that never ends is given up on
                for (int idle = 0, busy = 0; idle < 2 && busy < 100;)
                {
                    Action next = null;
                    long completed = ThreadPool.CompletedWorkItemCount;
                    lock (queue)
                    {
                        if (queue.Count > 0 || Monitor.Wait(queue, 20))
                        {
                            next = queue.Dequeue();
                        }
                    }
                    if (next != null)
                    {
                        idle = busy = 0;
                        Execute(next);
                    }
                    else if (ThreadPool.PendingWorkItemCount == 0 && ThreadPool.CompletedWorkItemCount == completed)
                    {
                        idle++;
                    }
                    else
                    {
                        idle = 0;
                        busy++;
                    }
                }
            }
            finally
            {
                SetSynchronizationContext(previous);
            }
        }

        static void Execute(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("error: " + e);
            }
        }
    }

    class AndroidPlatformServices : IPlatformServices
    {
        public bool IsInvokeRequired => MainThread.Instance.IsInvokeRequired;

        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public string RuntimePlatform => Device.Android;

        public void BeginInvokeOnMainThread(Action action)
        {
            MainThread.Instance.Post(_ => action(), null);
        }

        public Assembly[] GetAssemblies()
        {
            return AppDomain.CurrentDomain.GetAssemblies();
        }

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                default: return 14;
            }
        }

        public Color GetNamedColor(string name)
        {
            return Color.Default;
        }

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => BeginInvokeOnMainThread(() =>
            {
                if (!callback())
                {
                    timer.Dispose();
                }
            }), null, interval, interval);
        }

        // No view is drawn, animated or opened outside the app, so nothing calls these
        public Ticker CreateTicker() => throw new NotSupportedException();
        public string GetHash(string input) => throw new NotSupportedException();
        public string GetMD5Hash(string input) => throw new NotSupportedException();
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();
        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();
        public void OpenUriAction(Uri uri) => throw new NotSupportedException();
        public void QuitApplication() => throw new NotSupportedException();
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => throw new NotSupportedException();
    }

    class SystemResourcesProvider : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources()
        {
            return new ResourceDictionary();
        }
    }
}
