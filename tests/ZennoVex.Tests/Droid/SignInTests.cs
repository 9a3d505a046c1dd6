/*
 * Drives the app's sign-in paths through the shared phone fixture: forgotten password, offline
 * sign-in, sign-out with and without a shared device, SAML sign-in with SSO logout, idle and
 * background session expiry, a progress reset and the slow-connection warning. Every step goes
 * through the fixture's Do, WaitFor and OnMain, so screen commands and service calls run on the
 * app's main thread while the test thread polls the rendered screen. Most tests finish with Home,
 * so the next test in the Phone collection starts signed in on the dashboard. Capture redirects
 * Console.Out around a piece of work so the app's console log can be asserted on.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using Splat;
using Xunit;
using ZennoVex.Services.App.Services.UserProfiles;
using ZennoVex.Services.Utilities.Multilingual;

namespace ZennoVex.Tests.Droid
{
    /// <summary>
    /// Sign-in variants, sign out, session expiry and the connection warning, through the app's
    /// screens; each test ends with alice signed in again.
    /// </summary>
    [Collection("Phone")]
    public class SignInTests
    {
        private readonly PhoneFixture _phone;

        public SignInTests(PhoneFixture phone)
        {
            _phone = phone;
        }

        [Fact]
        public void ForgotPasswordSendsTheAddressAndShowsTheServersAnswerForUnknownAndKnownUsers()
        {
            // Before sign-in the domain page and the login page show the bundled texts.
            Assert.Contains("label [Set_your_login_preferences]: Set your login preferences", _phone.StartScreen);
            // StartScreen and WrongPasswordScreen were kept by the fixture during its first
            // sign-in, so these texts come from that launch, not from the screen now shown.
            Assert.Contains("entry [DomainInput]:  (Your company's domain)", _phone.StartScreen);
            Assert.Contains("]: Enter the same address you use to sign in on the web.", _phone.StartScreen);
            Assert.Contains("button [Login]: Log in\n", _phone.WrongPasswordScreen);
            SignOut();
            // The login page renders after the logout navigation, so the Forgot password link is
            // waited for before its texts are checked.
            Assert.Contains("button [Login]: Log in\n", _phone.WaitFor("[ForgotPassword]: Forgot password?\n"));

            // No address: the app's alert. The prompt and the alert read as the bundled texts do.
            _phone.Do("tap ForgotPassword");
            // A prompt renders as title | message | …; answering OK with the entry left empty
            // brings up the app's alert.
            Assert.Contains("Forgot password? | Enter your email address to reset your password. |", _phone.WaitFor("entry [prompt]"));
            _phone.Do("answer OK");
            Assert.Contains("Sorry | Please enter your e-mail address. |", _phone.WaitFor("--- dialog (alert)"));
            _phone.Do("answer OK");
            // The service is fetched on the main thread, as every app call here is.
            var bundled = _phone.OnMain(() => Locator.Current.GetService<IMultilingualService>());
            Assert.Equal("Enter your email address to reset your password.", bundled.GetDefaultValue("MobileEnterYourEmailAdressToRestorePassword"));
            Assert.Equal("Please enter your e-mail address.", bundled.GetDefaultValue("MobileResetPasswordAlert"));

            // Each alert is dismissed before the next request, because AskForNewPassword first
            // waits for the link on the login page.
            Assert.Contains("Error | User not found.", AskForNewPassword("nobody@demo.zennovex.test"));
            _phone.Do("answer OK");
            Assert.Contains("Reset password | ", AskForNewPassword("alice@demo.zennovex.test"));
            _phone.Do("answer OK");

            // Offline, signing in is turned away with the connection warning.
            var network = Path.Combine(Android.Content.Context.DataFolder, "network");
            // The test writes None to the network file in the app's data folder and expects the
            // app to treat that as no connection; the finally block writes Internet back, so a
            // failed assert doesn't leave later tests offline.
            File.WriteAllText(network, "None");
            try
            {
                _phone.Do("type UsernameInput alice");
                _phone.Do("type PasswordInput Alice#2026");
                Assert.Contains("Warning | There is no internet connection. Please try again later.", _phone.WaitFor("--- dialog (alert)"));
                _phone.Do("answer OK");
            }
            finally
            {
                File.WriteAllText(network, "Internet");
            }
            // The app is left on the login screen here, so Home signs in again.
            _phone.Home();
        }

        [Fact]
        public void SigningOutFromTheSideMenuEndsOnTheSignInScreenOrOnASharedDeviceOnTheAccountListWhereAliceSignsInAgain()
        {
            // Without the shared-device preference, sign-out ends on the plain sign-in page.
            Assert.Contains("[SimpleAuthPage]", SignOut());

            // The switch is toggled, not set, so the second SetPreferences call below turns it
            // back off for the later tests.
            SetPreferences(null, toggleSharedDevice: true);
            // The last one signed in comes first: after bob's SAML sign-in that is bob.
            Menu.TapNear(_phone, "label [Alice_Martin]");
            _phone.WaitFor("entry [prompt]");
            _phone.Do("type prompt Alice#2026");
            _phone.Do("answer OK");
            Assert.Contains("[DashboardPage]", _phone.WaitFor("[DashboardPage]"));
            // On a shared device, sign-out is awaited by the account row rather than by a page
            // name.
            var accounts = SignOut("label [Alice_Martin]");
            Assert.Contains("[SharedDeviceAuthPage]", accounts);
            Assert.Contains("label [Alice_Martin]: Alice Martin", accounts);

            SetPreferences(null, toggleSharedDevice: true);
            _phone.Home();
        }

        [Fact]
        public void BobSignsInThroughSamlFromTheUserSelectorAndTheSsoLogoutEndsOnTheSignInScreen()
        {
            SignOut();
            // The part after the first colon of the server's domain is the same part used in the
            // logoff URL asserted below; this domain is set back at the end.
            SetPreferences("localhost:" + _phone.Server.Domain.Split(':')[1], toggleSharedDevice: false);
            _phone.Do("tap LoginViaSaml");
            _phone.WaitFor("[UserSelectorPage]");
            _phone.Do("type SamlUsernameInput bob");
            _phone.Do("tap SamlLogin");
            // The notifications dialog comes only on a user's first sign-in, and it is answered in
            // German, the user's language.
            var screen = _phone.WaitFor("[DashboardPage]", "--- dialog");
            if (screen.Contains("--- dialog"))
            {
                _phone.Do("answer Nicht erlauben");
            }

            // bob's German dashboard and menu: News, Use-by and Store visit are not his.
            Assert.Contains("label [Übersicht]: Übersicht", _phone.WaitUntil(x => x.Contains("[DashboardPage]") && x.Contains("label [Übersicht]: Übersicht")));
            // His due sections read as the seed's German texts for them; those it has none for stay English.
            var sections = _phone.WaitFor("[DashboardSectionItemTitleLabel_5]");
            Assert.Contains("[DashboardSectionItemTitleLabel]: Überfällig\n", sections);
            Assert.Contains("[DashboardSectionItemTitleLabel_2]: Heute\n", sections);
            Assert.Contains("[DashboardSectionItemTitleLabel_3]: Next 6 days\n", sections);
            Assert.Contains("[DashboardSectionItemTitleLabel_5]: Kein Fälligkeitsdatum\n", sections);
            // His settings sheet shows no key: what has no German is served in English.
            _phone.OpenFromMenu("NavigationSettingsCell");
            _phone.WaitFor("[SettingsLanguageValueLabel]: Deutsch");
            _phone.Do("tap NavigationBarToolBarItemIcon");
            var options = _phone.WaitFor("--- dialog");
            Assert.Contains("--- dialog (actionsheet): Settings options |  | answer: Passwort ändern / Clear cache / Abbrechen", options);
            Assert.DoesNotContain("%Mobile", options);
            _phone.Do("answer Clear cache");
            Assert.Contains("| This deletes the data kept on this device. |", _phone.WaitFor("--- dialog (confirm)"));
            _phone.Do("answer Cancel");
            string menu = null, screenAfter = null;
            // Only opening the logout entry and reaching the sign-in page are captured, so the log
            // holds the SSO logout page's output.
            var log = Capture(() =>
            {
                menu = _phone.OpenFromMenu("NavigationLogoutCell");
                screenAfter = _phone.WaitFor("[SimpleAuthPage]");
            });
            Assert.Contains("[NavigationTicketCell]: Tickets", menu);
            Assert.DoesNotContain("NavigationNewsCell", menu);

            // The SSO logout page's web view passed the identity provider's sign-off page.
            Assert.Contains("OnAppearing : SSOLogoutPage", log);
            Assert.Contains($"https://localhost:{_phone.Server.Domain.Split(':')[1]}/idp/logoff", log);
            Assert.Contains("[SimpleAuthPage]", screenAfter);
            // The fixture's own domain is restored, so Home can sign in again.
            SetPreferences(_phone.Server.Domain, toggleSharedDevice: false);
            _phone.Home();
            // alice's due sections stay English.
            Assert.Contains("[DashboardSectionItemTitleLabel]: Overdue\n", _phone.WaitFor("[DashboardSectionItemTitleLabel_5]"));
        }

        [Fact]
        public void AnIdleSessionExpiresAtTheNextTapAndTheSignInScreenOpensOnce()
        {
            _phone.Home();
            var log = Capture(() =>
            {
                // Session waits for the app's calls to end first; the sleep then lets the new
                // timeout pass before the tap.
                Session(x => x.SetForegroundTimeout(1));
                Thread.Sleep(1500);
                _phone.Do("tap DashboardNewTaskButton");
                AnswerSessionExpired();
            });
            // Exactly one appearance is required; a second sign-in page would show as a second
            // match.
            Assert.Single(Regex.Matches(log, "OnAppearing : SimpleAuthPage"));
            _phone.Home();
        }

        /// <summary>A progress reset (as signing out does) while a show is still pending leaves the indicator off.</summary>
        [Fact]
        public void AProgressResetWhileItsShowIsPendingLeavesTheIndicatorOff()
        {
            var progress = new ZennoVex.Services.Utilities.Progress.ProgressService();
            var raised = new System.Collections.Concurrent.ConcurrentQueue<bool>();
            // The event is static, so only this instance's raises are kept.
            EventHandler<bool> handler = (sender, shown) => { if (sender == progress) raised.Enqueue(shown); };
            ZennoVex.Services.Utilities.Progress.ProgressService.OnProgressStateChanged += handler;
            try
            {
                progress.OnProgressStarted();
                progress.ResetProgress();
                // The events may come after the calls return, so the count is polled; WaitUntil
                // renders the screen each time, but its predicate looks only at the queue.
                _phone.WaitUntil(_ => raised.Count == 2);
                // Both raises report hidden: the pending show never turns the indicator on.
                Assert.Equal(new[] { false, false }, raised);
            }
            finally
            {
                ZennoVex.Services.Utilities.Progress.ProgressService.OnProgressStateChanged -= handler;
            }
        }

        [Fact]
        public void ASessionExpiredInTheBackgroundEndsOnResumeAndTheSignInScreenOpensOnce()
        {
            _phone.Home();
            var log = Capture(() =>
            {
                // The timeout is set while the app is in the foreground; the "background" and
                // "resume" commands then give it time to pass.
                Session(x => x.SetBackgroundTimeout(1));
                _phone.Do("background");
                Thread.Sleep(1500);
                _phone.Do("resume");
                AnswerSessionExpired();
            });
            Assert.Single(Regex.Matches(log, "OnAppearing : SimpleAuthPage"));
            // The display info is back for the sign-in pages.
            Assert.True(_phone.OnMain(() => ZennoVex.Services.Utilities.Device.DeviceService.DisplayInfo.HasValue));
            _phone.Home();
        }

        [Fact]
        public void SlowAnswersShowTheConnectionWarningBarAndItsDetailPage()
        {
            _phone.Home();
            // Delaying every answer by 2.5 s is what brings up the low-connection bar; the finally
            // block clears it even when an assert fails.
            _phone.Server.Options.AnswerDelay = TimeSpan.FromSeconds(2.5);
            try
            {
                _phone.OpenFromMenu("NavigationTicketCell");
                var screen = _phone.WaitFor("Internet connection low");
                Assert.Contains("[TicketsListPage]", screen);
                Assert.Contains("label [Internet_connection_low]: Internet connection low", screen);
                // The delay is cleared before the tap, so the detail page loads at normal speed.
                _phone.Server.Options.AnswerDelay = TimeSpan.Zero;
                // The regex takes the id of the tappable row that directly wraps the warning
                // label, for example "tap [Row1]\n  label [Internet_connection_low]" gives Row1.
                _phone.Do("tap " + Regex.Match(screen, @"tap \[(\w+)\]\n  label \[Internet_connection_low\]").Groups[1].Value);
                screen = _phone.WaitFor("[WarningDetailPage]");
                Assert.Contains("Your internet connection is slow.", screen);
                _phone.Do("back");
            }
            finally
            {
                _phone.Server.Options.AnswerDelay = TimeSpan.Zero;
            }
            _phone.Home();
        }

        /// <summary>
        /// The page name to wait for can be swapped for any text on the screen, as the
        /// shared-device test does with an account row.
        /// </summary>
        private string SignOut(string page = "[SimpleAuthPage]")
        {
            _phone.OpenFromMenu("NavigationLogoutCell");
            return _phone.WaitFor(page);
        }

        private string AskForNewPassword(string address)
        {
            // Waiting for the link first makes sure the login page is back before each tap.
            _phone.WaitFor("[ForgotPassword]: Forgot password?\n");
            _phone.Do("tap ForgotPassword");
            _phone.WaitFor("entry [prompt]");
            _phone.Do("type prompt " + address);
            _phone.Do("answer OK");
            return _phone.WaitFor("--- dialog (alert)");
        }

        /// <summary>The login preferences from the sign-in screen: a domain typed, the shared device switched.</summary>
        private void SetPreferences(string domain, bool toggleSharedDevice)
        {
            // The screen settles first, so the settings tap lands on the finished page.
            _phone.Screen.WaitUntilSettled();
            _phone.WaitFor("[AuthentificationPageSettings]");
            _phone.Do("tap AuthentificationPageSettings");
            _phone.WaitFor("[LoginPreferencesPage]");
            if (domain != null)
            {
                _phone.Do("type DomainInput " + domain);
            }
            if (toggleSharedDevice)
            {
                _phone.Do("toggle SharedDeviceSwitch");
            }
            _phone.Do("tap SaveButton");
            // Either sign-in page may come, depending on the shared-device switch.
            _phone.WaitFor("[SimpleAuthPage]", "[SharedDeviceAuthPage]");
        }

        private void AnswerSessionExpired()
        {
            // WaitFor returns the last screen after 60 s even without the text, so the assert
            // turns a missing dialog into a failure.
            Assert.Contains("Your session has expired.", _phone.WaitFor("Your session has expired."));
            _phone.Do("answer Ok");
            _phone.WaitFor("[SimpleAuthPage]");
            // The pause keeps Capture running long enough for a second sign-in page, if one came,
            // to reach the log.
            Thread.Sleep(2000);
        }

        /// <summary>
        /// A session timeout changed once the app's own calls are over: every call counts as
        /// activity, and the main page that Home() opened syncs roles and departments 5 s later.
        /// </summary>
        private void Session(Action<Services.App.Models.UserProfile.UserSession> change)
        {
            // Six seconds cover the 5 s role and department sync that the main page starts, so
            // that call doesn't count as fresh activity.
            Thread.Sleep(6000);
            _phone.OnMain(() =>
            {
                change(Locator.Current.GetService<IUserProfileService>().Settings.Session);
                return 0;
            });
        }

        /// <summary>What the app writes to the console while the work runs.</summary>
        private static string Capture(Action work)
        {
            var log = new StringWriter();
            var console = Console.Out;
            // The writer is synchronized, so writes from the app's threads don't interleave in the
            // StringWriter.
            Console.SetOut(TextWriter.Synchronized(log));
            try
            {
                work();
            }
            finally
            {
                // Restored in finally, so a failing step doesn't leave the console redirected for
                // later tests.
                Console.SetOut(console);
            }
            return log.ToString();
        }
    }
}
