/*
 * Drives the side menu, the dashboard boards and the task views through the shared phone fixture,
 * treating each screen as rendered text and checking its labelled lines. Each step sends a text
 * command with Do and then waits with WaitFor or WaitUntil until the rendered text reaches the
 * expected state, so loading never races the assertions. All tests in the Phone collection share
 * one phone, so every test here starts by navigating to its own starting point and relies on the
 * seeded server's users, tasks and board counts.
 */
using System;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace ZennoVex.Tests.Droid
{
    /// <summary>
    /// The side menu, the dashboard's boards and the task views, from the seeded server.
    /// </summary>
    [Collection("Phone")]
    public class DashboardTests
    {
        /// <summary>
        /// The one phone shared across the Phone collection; app state carries over from test to
        /// test, which is why each test begins by navigating.
        /// </summary>
        private readonly PhoneFixture _phone;

        /// <summary>
        /// xUnit supplies the collection fixture, so this class and the other Phone test classes
        /// all get the same instance.
        /// </summary>
        public DashboardTests(PhoneFixture phone)
        {
            _phone = phone;
        }

        [Fact]
        public void TheSideMenuOffersTheModulesTheUserMayUse()
        {
            // The menu text is captured on the way to the logout cell, so it lists the first
            // user's modules; the logout leaves the app at sign-in, ready for the second user.
            var alices = _phone.OpenFromMenu("NavigationLogoutCell");
            Assert.Contains("[NavigationStoreVisitCell]", alices);
            Assert.Contains("[NavigationNewsCell]", alices);

            // bob may not use store visits, news or use-by.
            _phone.SignInAs("bob", "Bob#2026", "Nicht erlauben");
            var bobs = _phone.OpenFromMenu("NavigationLogoutCell");
            Assert.Contains("[NavigationTasksCell]", bobs);
            Assert.DoesNotContain("[NavigationStoreVisitCell]", bobs);
            Assert.DoesNotContain("[NavigationNewsCell]", bobs);
            Assert.DoesNotContain("[NavigationUseByCell]", bobs);
            // Waiting for the sign-in input confirms the second logout has finished before Home
            // runs, so the next test does not start mid-transition.
            _phone.WaitFor("[UsernameInput]");
            _phone.Home();
        }

        [Fact]
        public void TheMyTasksBoardListsASectionsTasksSearchesThemAndStartsANewTask()
        {
            _phone.Home();
            // All three must hold together: the section title numbered _5, the board title, and a
            // count of 1 directly above the Overdue title; carriage returns are stripped so the
            // two-line match works with either line ending.
            var board = _phone.WaitUntil(x => x.Contains("DashboardSectionItemTitleLabel_5") && x.Contains("label [DashboardTitleLabel]: My open tasks") && x.Replace("\r", string.Empty).Contains("label [DashboardSectionItemCountLabel]: 1\n    label [DashboardSectionItemTitleLabel]: Overdue"));
            Assert.Contains("label [DashboardTitleLabel]: My open tasks", board);
            Assert.Contains("label [DashboardSectionItemCountLabel]: 1\n    label [DashboardSectionItemTitleLabel]: Overdue", board.Replace("\r", string.Empty));

            // The Today section has no id of its own, so TapNear climbs from its text line to the
            // nearest tappable row above it.
            Menu.TapNear(_phone, ": Today");
            Assert.Contains("Rearrange the winter display", _phone.WaitFor("Rearrange the winter display"));

            // The wait is on the search field's rendered text, so the assertion reads the list
            // after the filter has been applied.
            _phone.Do("type Search winter");
            Assert.Contains("Rearrange the winter display", _phone.WaitFor("winter (Search)"));
            _phone.Do("type Search nothing-called-this");
            // A query that matches nothing replaces the list with the empty-board label.
            Assert.Contains("[DashboardEmptyTaskBoardLabel]: No tasks", _phone.WaitFor("[DashboardEmptyTaskBoardLabel]"));
            // Clearing the search brings back the unfiltered board, since later steps and tests
            // share this screen.
            _phone.Do("type Search ");

            _phone.Do("tap DashboardNewTaskButton");
            Assert.Contains("[CreateTaskPage]", _phone.WaitFor("[CreateTaskPage]"));
        }

        [Fact]
        public void TheBoardChooserSwitchesToEachBoard()
        {
            // The boards load as they are chosen, so a section label's running number depends on
            // how many boards before it have loaded.
            _phone.Home();
            // Starts empty so the loop body runs at least once.
            var location = string.Empty;
            // Taps again every two seconds for up to sixty seconds until the region text shows,
            // because one tap can be undone by the first board's opening.
            for (var end = DateTime.UtcNow.AddSeconds(60); !location.Contains("at North Region") && DateTime.UtcNow < end;)
            {
                // A tap before the dashboard has opened its first board is undone by that opening.
                _phone.Do("tap DashboardBoardItemButtonLocation_tasks");
                Thread.Sleep(2000);
                // Render is run through OnMain because it reads the live UI.
                location = _phone.OnMain(() => _phone.Screen.Render());
            }
            Assert.Contains("at North Region", location);
            _phone.Do("tap DashboardBoardItemButtonKnowledge_base");
            // The optional _n suffix covers the shifting running number, and \d+ accepts whatever
            // count the server reports at that moment.
            var kb = _phone.WaitUntil(x => x.Contains(": All knowledge bases") && Regex.IsMatch(x.Replace("\r", string.Empty), @": \d+\n\s*label \[DashboardSectionItemTitleLabel(_\d+)?\]: Updated")).Replace("\r", string.Empty);
            Assert.Contains(": All knowledge bases", kb);
            // Other tests read articles, so the counts are the server's of the moment.
            Assert.Matches(@": \d+\n\s*label \[DashboardSectionItemTitleLabel(_\d+)?\]: Updated", kb);

            _phone.Do("tap DashboardBoardItemButtonOrganization_tools");
            _phone.WaitFor("People");
            // The tools board must show Operations and a count of exactly 2 directly above All
            // tools.
            var tools = _phone.WaitUntil(x => x.Contains("Operations") && Regex.IsMatch(x.Replace("\r", string.Empty), @": 2\n\s*label \[DashboardSectionItemTitleLabel(_\d+)?\]: All tools")).Replace("\r", string.Empty);
            Assert.Matches(@": 2\n\s*label \[DashboardSectionItemTitleLabel(_\d+)?\]: All tools", tools);
            Assert.Contains("Operations", tools);

            // Switching back to My tasks shows a seeded task, so the chooser is checked in both
            // directions and the dashboard is left on its first board.
            _phone.Do("tap DashboardBoardItemButtonMy_tasks");
            Assert.Contains("Count the cash registers", _phone.WaitFor("Count the cash registers"));
        }

        [Fact]
        public void TheTasksPageListsTheViewsTasksAndAnotherViewListsOthers()
        {
            _phone.OpenFromMenu("NavigationTasksCell");
            // The default view lists the cash-register task but not the fire-exit task; choosing
            // the locations view from the page name's menu brings the fire-exit task in.
            var mine = _phone.WaitUntil(screen => screen.Contains("[My_open_tasks]") && screen.Contains("Count the cash registers"));
            Assert.Contains("[My_open_tasks]", mine);
            Assert.DoesNotContain("Check the fire exits", mine);

            _phone.Do("tap TaskViewPageNameLabel");
            Menu.TapNear(_phone, ": Open tasks of my locations");
            var locations = _phone.WaitFor("Check the fire exits");
            Assert.Contains("[Open_tasks_of_my_locations]", locations);
        }
    }
}
