using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Android.OS;
using Splat;
using Xunit;
using ZennoVex.Device;
using ZennoVex.Droid;
using ZennoVex.Droid.Providers.Analytics;
using ZennoVex.Droid.Providers.Config;
using ZennoVex.Droid.Providers.DeviceInfo;
using ZennoVex.Droid.Providers.File;
using ZennoVex.Droid.Providers.Localization;
using ZennoVex.Droid.Providers.Navigation;
using ZennoVex.Providers.Analytics;
using ZennoVex.Providers.Config;
using ZennoVex.Providers.DeviceInfo;
using ZennoVex.Providers.File;
using ZennoVex.Providers.Localization;
using ZennoVex.Services.App.Services.Account;
using ZennoVex.Services.Navigation;
using ZennoVex.Tests.Server;
using ZennoVex.ViewModels.CustomForms.Viewer;
using AndroidContext = Android.Content.Context;

// The app's services live in one Splat locator for the whole process: the tests that register
// services of their own don't run beside the phone.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZennoVex.Tests.Droid
{
    /// <summary>
    /// Every test that drives the phone: one app in the process, so they run one after another.
    /// </summary>
    [CollectionDefinition("Phone")]
    public class PhoneCollection : ICollectionFixture<PhoneFixture>
    {
    }

    /// <summary>
    /// The phone as the device stand-in plays it: the server started and its certificate trusted,
    /// then the app started from SplashScreen on its own main thread, driven through the device's screen,
    /// and alice signed in through the login screens (a wrong password first; what the first sign-in
    /// showed is kept).
    /// </summary>
    public sealed class PhoneFixture : IAsyncLifetime
    {
        public ServerFixture Server { get; } = new ServerFixture();
        public Screen Screen { get; } = new Screen();
        public string StartScreen { get; private set; }
        public string WrongPasswordScreen { get; private set; }
        public string NotificationsScreen { get; private set; }

        public async Task InitializeAsync()
        {
            await Server.InitializeAsync();
            Program.Trust(Path.Combine(Path.GetTempPath(), $"zennovex-server-{Server.Domain.Split(':')[1]}.pem"));

            AndroidContext.DataFolder = Path.Combine(Path.GetTempPath(), "zennovex-phone-" + Guid.NewGuid().ToString("N"));
            var prepared = new ManualResetEventSlim();
            new Thread(() => Program.RunMainThread(prepared.Set)) { IsBackground = true }.Start();
            prepared.Wait();
            StartScreen = WaitFor("DomainInput");
            SignIn();
        }

        private void SignIn()
        {
            Do($"type DomainInput {Server.Domain}");
            WaitFor("[UsernameInput]");
            TypeUserName("alice");
            Do("type PasswordInput wrong");
            var wrongPassword = WaitFor("--- toast");
            WrongPasswordScreen ??= wrongPassword;
            Do("type PasswordInput Alice#2026");
            // The notifications question comes with the first sign-in only.
            var notifications = WaitFor("--- dialog", "[DashboardPage]");
            if (notifications.Contains("--- dialog"))
            {
                NotificationsScreen ??= notifications;
                Do("answer Don't allow");
            }
            WaitFor("[DashboardPage]");
        }

        /// <summary>
        /// The dashboard, signed in as alice: the main page opened anew as the app opens it after
        /// sign-in, or the login screens again if a test left the app signed out.
        /// </summary>
        public string Home()
        {
            // A dialog that a test left open is dismissed as its cancel button would, and a sign-out
            // still under way is let end on the sign-in screen.
            var account = Locator.Current.GetService<IAccountService>();
            var end = DateTime.UtcNow.AddSeconds(60);
            string screen;
            while (true)
            {
                var open = OnMain(() => (UserDialogs.Instance as UserDialogs)?.Current);
                if (open != null && Do($"answer {open.Cancel ?? open.Choices.Last()}") == null && DateTime.UtcNow < end)
                {
                    continue;
                }
                screen = OnMain(() => Screen.Render());
                if (screen.Contains("[DomainInput]") || screen.Contains("[UsernameInput]") || OnMain(account.IsAuthenticated) || DateTime.UtcNow > end)
                {
                    break;
                }
                Thread.Sleep(200);
            }
            // The views of the pages that earlier tests closed are let go, as a phone's memory would.
            GC.Collect();
            if (!OnMain(account.IsAuthenticated))
            {
                // Signed out but shown no sign-in screen (an error page): it is opened as the error
                // page's Try again opens it.
                if (!screen.Contains("[DomainInput]") && !screen.Contains("[UsernameInput]"))
                {
                    OnMain(Coordinator.Instance.OpenLoginPage);
                    WaitFor("[DomainInput]", "[UsernameInput]");
                }
                SignIn();
            }
            else
            {
                OnMain(() =>
                {
                    Locator.Current.GetService<INavigationService>().OpenMainPage();
                    return 0;
                });
                Screen.WaitUntilSettled();
            }
            // The first board's title shows once the dashboard has loaded.
            return WaitFor("[DashboardTitleLabel]");
        }

        public Task DisposeAsync()
        {
            Looper.MainLooper.Post(() => Looper.MainLooper.Quit());
            return Server.DisposeAsync();
        }

        public T OnMain<T>(Func<T> work)
        {
            var done = new TaskCompletionSource<T>();
            Looper.MainLooper.Post(() =>
            {
                try
                {
                    done.SetResult(work());
                }
                catch (Exception e)
                {
                    done.SetException(e);
                }
            });
            return done.Task.Wait(TimeSpan.FromSeconds(20)) ? done.Task.Result : throw new TimeoutException();
        }

        public string Do(string command)
        {
            var answer = OnMain(() => Screen.Execute(command));
            Screen.WaitUntilSettled();
            return answer;
        }

        /// <summary>
        /// From the dashboard, the side menu opened as its button opens it, and the entry whose cell is
        /// named tapped; the menu as it showed.
        /// </summary>
        public string OpenFromMenu(string cell)
        {
            Home();
            OnMain(() =>
            {
                Locator.Current.GetService<INavigationService>().ToggleSidebarMenu();
                return 0;
            });
            var menu = WaitFor($"[{cell}]");
            Do($"tap {System.Text.RegularExpressions.Regex.Match(menu, $@"item \[(\S+)\]:\s*label \[{cell}\]").Groups[1].Value}");
            return menu;
        }

        /// <summary>
        /// The entry opened from the menu until its page shows the text; the screen then. A page that came up
        /// without what it lists (the use-by inspection, the store visit list cleared after its visits came; seen
        /// on two cores) is opened again, as a user would refresh it.
        /// </summary>
        public string OpenFromMenu(string cell, string shown)
        {
            var screen = "";
            for (var tries = 0; tries < 3 && !screen.Contains(shown); tries++)
            {
                OpenFromMenu(cell);
                screen = WaitFor(shown);
            }
            return screen;
        }

        /// <summary>Once the app's queued actions have all been sent to the server (or after 60 s).</summary>
        public void WaitUntilSent()
        {
            var queue = Locator.Current.GetService<ZennoVex.Services.App.Services.DeferredActions.IDeferredActionService>();
            WaitUntil(_ => !OnMain(queue.HasAnyAction).Result);
        }

        /// <summary>The screen once it shows one of the texts, or the last screen after 60 s.</summary>
        public string WaitFor(params string[] texts) => WaitUntil(screen => texts.Any(screen.Contains));

        /// <summary>The screen once it is shown as wanted, or the last screen after 60 s (a slow machine's).</summary>
        public string WaitUntil(Func<string, bool> shown)
        {
            var end = DateTime.UtcNow.AddSeconds(60);
            string screen;
            while (!shown(screen = OnMain(() => Screen.Render())) && DateTime.UtcNow < end)
            {
                Thread.Sleep(200);
            }
            return screen;
        }

        /// <summary>
        /// A user signed in from the sign-in screen, the notifications question answered with notNow where it
        /// comes (a user's first sign-in only); the dashboard then.
        /// </summary>
        public string SignInAs(string name, string password, string notNow)
        {
            WaitFor("[UsernameInput]");
            TypeUserName(name);
            Do("type PasswordInput " + password);
            if (WaitFor("--- dialog", "[DashboardPage]").Contains("--- dialog"))
            {
                Do("answer " + notNow);
            }
            return WaitFor("[DashboardPage]");
        }

        /// <summary>
        /// A user's name typed on the sign-in screen once the screen has put in the first stored user's name (it
        /// does so a moment after it shows, where a user is stored), and again if that came later.
        /// </summary>
        public void TypeUserName(string name)
        {
            for (var end = DateTime.UtcNow.AddSeconds(5); OnMain(() => Screen.Render()).Contains("[UsernameInput]:  (") && DateTime.UtcNow < end;)
            {
                Thread.Sleep(200);
            }
            for (var tries = 0; tries < 3 && !OnMain(() => Screen.Render()).Contains($"[UsernameInput]: {name} "); tries++)
            {
                Do("type UsernameInput " + name);
                Thread.Sleep(1000);
            }
        }

        /// <summary>
        /// A tap made again until the screen shows as wanted; the screen then. A page lets a tap go while it is
        /// busy, and a list's row can be taken away and put back as the tap comes (the store visit list's).
        /// </summary>
        public string TapUntil(Action tap, Func<string, bool> shown)
        {
            var screen = "";
            for (var tries = 0; tries < 3 && !shown(screen); tries++)
            {
                tap();
                screen = WaitUntil(shown);
            }
            return screen;
        }

        /// <summary>
        /// A custom form's Done tapped once the form is not saving, until the screen shows as wanted: the
        /// answers are saved a second after the last one, and a Done tapped while they are saved is let go.
        /// </summary>
        public string TapDone(Func<string, bool> shown) => TapUntil(() =>
        {
            Thread.Sleep(1500);
            WaitUntil(_ => OnMain(() => (Screen.CurrentPage?.BindingContext as CustomFormsViewModel)?.IsBusy != true));
            Do("tap CustomFormsDoneButton");
        }, shown);
    }

    [Collection("Phone")]
    public class PhoneTests
    {
        private readonly PhoneFixture _phone;

        public PhoneTests(PhoneFixture phone)
        {
            _phone = phone;
        }

        [Fact]
        public void StartingFromTheSplashScreenShowsTheLoginScreenWithTheDroidProvidersRegistered()
        {
            Assert.Contains("=== DomainSelectorPage", _phone.StartScreen);
            Assert.Contains("entry [DomainInput]", _phone.StartScreen);
            Assert.Contains("button [SaveButton]", _phone.StartScreen);
            Assert.IsType<MainActivity>(Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity);
            Assert.IsType<ZennoVexApp>(Xamarin.Forms.Application.Current);
            Assert.IsType<ConfigProvider>(Locator.Current.GetService<IConfigProvider>());
            Assert.IsType<DeviceInfoProvider>(Locator.Current.GetService<IDeviceInfoProvider>());
            Assert.IsType<FileProvider>(Locator.Current.GetService<IFileProvider>());
            Assert.IsType<AnalyticsProvider>(Locator.Current.GetService<IAnalyticsProvider>());
            Assert.IsType<LocalizationProvider>(Locator.Current.GetService<ILocalizationProvider>());
            Assert.IsType<NavigationProvider>(Locator.Current.GetService<INavigationProvider>());
        }

        [Fact]
        public void ASeededUserSignsInThroughTheLoginScreensAfterAWrongPasswordIsTurnedAwayAndTheDashboardShows()
        {
            // The fixture signed in as alice through the login screens; what they showed on the way.
            Assert.Contains("--- toast: The user name or password do not match.", _phone.WrongPasswordScreen);
            Assert.Contains("Allow notifications", _phone.NotificationsScreen);
            Assert.Contains("[DashboardPage]", _phone.Home());
        }
    }
}
