using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Splat;
using Xamarin.Forms;
using Xunit;
using ZennoVex.Device;
using ZennoVex.Services.Navigation;
using ZennoVex.ViewModels.Preview.ImagePreview;

namespace ZennoVex.Tests.Droid
{
    /// <summary>
    /// The faults that stopped many modules at once, each seen through the screens.
    /// </summary>
    [Collection("Phone")]
    public class FaultTests
    {
        private readonly PhoneFixture _phone;

        public FaultTests(PhoneFixture phone)
        {
            _phone = phone;
        }

        [Fact]
        public void ASideMenuEntryOpensItsModule()
        {
            _phone.OpenFromMenu("NavigationCalendarCell");
            Assert.Contains("[CalendarPage]", _phone.WaitFor("[CalendarPage]"));

            _phone.OpenFromMenu("NavigationTicketCell");
            Assert.Contains("[TicketsListPage]", _phone.WaitFor("[TicketsListPage]"));
        }

        [Fact]
        public void ACompletedStoreVisitsSummaryShowsItsCompletionDateAndTheDateRangesKeepTheSeededVisits()
        {
            // The summary's panels bind their text and separator through converters that can't
            // convert back.
            // The seeded one: other tests make visits of the same type, one completed and reopened.
            _phone.OpenFromMenu("NavigationStoreVisitCell", "Market Square Store");
            var conducted = _phone.Server.SeededDay("2026-11-28T11:00:00Z");
            var screen = _phone.TapUntil(() => _phone.Do("tap " + Regex.Match(_phone.WaitFor("Market Square Store"), @"item \[(\S+)\]:\s*label \[\S+\]: 100%(?:(?!item \[)[\s\S])*?Market Square Store").Groups[1].Value), x => x.Contains(conducted));
            Assert.Contains("[StoreVisitSummaryPage]", screen);
            Assert.Matches(@"COMPLETED ON\r?\n\s*label \[IconTitleTextPanelTextLabel_\d+\]: " + conducted, screen);

            // All visits chosen by a date range keep the seeded visits as the server serves them: the last 30 days
            // this completed one (and not #4003, completed a month before it), the last 7 days with visits not completed
            // the scheduled #4001 (other tests conduct it, none completes it) and not this one.
            _phone.Do("back");
            Menu.TapNear(_phone, "[All_visits]: All visits");
            var completed = $"Conducted: {conducted}\t Location: Market Square Store";
            var older = $"Conducted: {_phone.Server.SeededDay("2026-11-02T11:00:00Z")}\t Location: Harbour Street Store";
            var scheduled = $"Scheduled: {_phone.Server.SeededDay("2026-12-15T09:00:00Z")}\t Location: Harbour Street Store";
            Range("Last 30 days", false);
            screen = _phone.WaitUntil(x => x.Contains(completed) && !x.Contains(older));
            Assert.Contains(completed, screen);
            Assert.DoesNotContain(older, screen);
            Range("Last 7 days", true);
            screen = _phone.WaitUntil(x => x.Contains(scheduled) && !x.Contains(completed));
            Assert.Contains(scheduled, screen);
            Assert.DoesNotContain(completed, screen);

            // The filter is kept for the user: put back as it was.
            _phone.Do("tap NavigationBarToolBarItemIcon_2");
            _phone.WaitFor("[IconTitleTextPanelTextLabel_2]: Last 7 days");
            _phone.Do("tap StoreVisitFilterResetButton");
            _phone.WaitFor("[IconTitleTextPanelTextLabel_2]: Last 6 months");
            _phone.Do("tap StoreVisitFilterApplyButton");
            _phone.WaitFor("[StoreVisitListCreateButton]");

            // The list's filter opened, the scheduled date range picked (and completed visits only switched off), applied.
            void Range(string range, bool allStatuses)
            {
                _phone.WaitFor("[NavigationBarToolBarItemIcon_2]");
                _phone.Do("tap NavigationBarToolBarItemIcon_2");
                // Its options loaded (a range picked before would be lost).
                _phone.WaitFor("[IconTitleTextPanelTextLabel_2]: Last ");
                Menu.TapNear(_phone, "]: SCHEDULED DATE");
                Menu.TapNear(_phone, "]: " + range);
                _phone.WaitFor("[IconTitleTextPanelTextLabel_2]: " + range);
                if (allStatuses)
                {
                    _phone.Do("toggle IconTitleTextTogglePanelSwitch");
                    _phone.WaitFor("[IconTitleTextTogglePanelSwitch]: off");
                }
                _phone.Do("tap StoreVisitFilterApplyButton");
            }
        }

        [Fact]
        public void ATaskOpenedFromTheDashboardShowsItsDetail()
        {
            // Opening keeps the task locally, its corporate parent's recurring settings serialised.
            _phone.Home();
            Menu.TapNear(_phone, ": Count the cash registers");
            var screen = _phone.WaitFor("Count every register at closing");
            Assert.Contains("[DistributedTaskDetailPage]", screen);
            Assert.Contains("Count every register at closing", screen);
        }

        [Fact]
        public void AnImagePreviewOpensOnItsPage()
        {
            // Opened over a task's detail with that page as its pop target, it takes the detail's place.
            _phone.Home();
            Menu.TapNear(_phone, ": Count the cash registers");
            _phone.WaitFor("[DistributedTaskDetailPage]");
            _phone.OnMain(() => Locator.Current.GetService<INavigationService>().OpenAsync<ImagePreviewViewModel>("https://127.0.0.1/preview-test.png", popToVm: typeof(ZennoVex.ViewModels.Tasks.DistributedTasks.DistributedTaskDetail.DistributedTaskDetailViewModel)));
            Assert.Contains("[ImagePreviewPage]", _phone.WaitFor("[ImagePreviewPage]"));
            _phone.Do("back");
            Assert.Contains("[DashboardPage]", _phone.WaitUntil(x => !x.Contains("[ImagePreviewPage]") && !x.Contains("[DistributedTaskDetailPage]")));
        }
    }

    /// <summary>The taps on elements the device names only by number.</summary>
    internal static class Menu
    {
        /// <summary>Taps the row or tappable view printed nearest above the line with this text.</summary>
        public static void TapNear(PhoneFixture phone, string text)
        {
            var lines = phone.WaitFor(text).Split('\n');
            var at = Array.FindIndex(lines, x => x.Contains(text));
            if (at < 0)
            {
                throw new InvalidOperationException($"nothing shows '{text}':\n{string.Join("\n", lines)}");
            }
            while (at > 0 && !lines[at].TrimStart().StartsWith("tap [") && !lines[at].TrimStart().StartsWith("item ["))
            {
                at--;
            }
            phone.Do("tap " + lines[at].Split('[', ']')[1]);
        }

        /// <summary>Taps the nearest tappable view around the first element that matches, once it shows.</summary>
        public static void Tap(PhoneFixture phone, Func<Element, bool> match)
        {
            for (var tries = 0; tries < 300 && !phone.OnMain(() => TapOnce(match)); tries++)
            {
                System.Threading.Thread.Sleep(200);
            }
            phone.Screen.WaitUntilSettled();
        }

        private static bool TapOnce(Func<Element, bool> match)
        {
            Element element = Screen.CurrentPage?.Descendants().FirstOrDefault(match);
            while (element != null && !(element is Button) && !(element is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().Any()))
            {
                element = element.Parent;
            }
            if (element is Button button)
            {
                ((IButtonController)button).SendClicked();
            }
            foreach (var tap in (element as View)?.GestureRecognizers.OfType<TapGestureRecognizer>().ToList() ?? new List<TapGestureRecognizer>())
            {
                tap.SendTapped((View)element);
            }
            return element != null;
        }
    }
}
