using Xunit;

namespace ZennoVex.Tests.Droid
{
    /// <summary>
    /// Creating a task from the dashboard, through the create-task page, against the server stand-in.
    /// </summary>
    [Collection("Phone")]
    public class CreateTaskTests
    {
        private readonly PhoneFixture _phone;

        public CreateTaskTests(PhoneFixture phone)
        {
            _phone = phone;
        }

        /// <summary>
        /// The name of the tappable row printed last before the line holding the text (a
        /// dashboard section's row holds its count and title labels).
        /// </summary>
        private static string TapBefore(string screen, string text)
        {
            screen = screen.Substring(screen.LastIndexOf("=== "));
            Assert.Contains(text, screen);
            var lines = screen.Substring(0, screen.IndexOf(text)).Split('\n');
            var tap = System.Array.FindLast(lines, x => x.TrimStart().StartsWith("tap ["));
            return tap.Substring(tap.IndexOf('[') + 1).TrimEnd(']');
        }

        [Fact]
        public void AUserTaskIsTurnedAwayWithoutATitleThenSavedAndShowsInTheCreationListAndOnTheDashboard()
        {
            _phone.Home();
            _phone.WaitFor("[DashboardSectionItemCountLabel]");
            _phone.Do("tap DashboardNewTaskButton");
            _phone.WaitFor("[CreateTaskAssignedRoleTag]");

            _phone.Do("tap PopupBarSave");
            Assert.Contains("--- dialog (alert)", _phone.WaitFor("--- dialog"));
            _phone.Do("answer OK");

            _phone.Do("tap CreateTaskUserTag");
            Assert.Contains("Alice Martin", _phone.WaitFor("Alice Martin"));
            _phone.Do("type CreateTaskTitleEntry Restock the test aisle");
            _phone.Do("tap PopupBarSave");

            _phone.WaitFor("=== TaskCreationListPage");
            var list = _phone.WaitFor("]: Restock the test aisle");
            Assert.Contains("=== TaskCreationListPage", list);
            Assert.Contains("]: Restock the test aisle", list);
            _phone.Home();
            _phone.Do("tap " + TapBefore(_phone.WaitFor("]: Today"), "]: Today"));
            Assert.Contains("]: Restock the test aisle", _phone.WaitFor("]: Restock the test aisle"));
        }
            [Fact]
        public void TheCreationListFiltersItsTasksByTypeAndSortsThemOnItsOwnPages()
        {
            _phone.Home();
            _phone.WaitFor("]: Today");
            _phone.Do("tap DashboardNewTaskButton");
            _phone.WaitFor("[CreateTaskUserTag]");
            _phone.Do("tap CreateTaskUserTag");
            _phone.Do("type CreateTaskTitleEntry Filter me out");
            _phone.Do("tap PopupBarSave");
            _phone.WaitFor("=== TaskCreationListPage");
            _phone.WaitFor("]: Filter me out");

            _phone.Do("tap NavigationBarToolBarItemIcon");
            _phone.WaitFor("--- dialog");
            _phone.Do("answer Filter tasks");
            _phone.Do("tap " + TapBefore(_phone.WaitFor("]: Type"), "]: Type"));
            _phone.Do("tap " + TapBefore(_phone.WaitFor("]: Role task"), "]: Role task"));
            _phone.Do("tap TaskCreationListFilterApplyButton");
            Assert.DoesNotContain("]: Filter me out", _phone.WaitFor("No tasks found"));

            _phone.Do("tap NavigationBarToolBarItemIcon");
            _phone.WaitFor("--- dialog");
            _phone.Do("answer Filter tasks");
            _phone.WaitFor("[TaskCreationListFilterResetButton]");
            _phone.Do("tap TaskCreationListFilterResetButton");
            _phone.Do("tap TaskCreationListFilterApplyButton");
            Assert.Contains("]: Filter me out", _phone.WaitFor("]: Filter me out"));

            _phone.Do("tap NavigationBarToolBarItemIcon");
            _phone.WaitFor("--- dialog");
            _phone.Do("answer Sort tasks");
            var sorting = _phone.WaitFor("]: Title");
            Assert.Contains("=== SortingPage", sorting);
            _phone.Do("tap " + TapBefore(sorting, "]: Subtasks"));
            Assert.Contains("=== TaskCreationListPage", _phone.WaitFor("]: Filter me out"));
        }
            [Fact]
        public void ARecurringTaskForALevelsRoleIsSavedWithItsScheduleAndListedUnderRecurring()
        {
            _phone.Home();
            _phone.WaitFor("]: Today");
            _phone.Do("tap DashboardNewTaskButton");
            _phone.WaitFor("[CreateTaskRecurringTaskTag]");
            _phone.Do("tap CreateTaskRecurringTaskTag");
            _phone.Do("tap CreateTaskAssignedLevelTag");
            var levels = _phone.WaitFor("]: Region");
            Assert.Contains("]: Store", levels);
            _phone.Do("tap list#0");
            _phone.WaitFor("=== CreateTaskPage");
            _phone.Do("type CreateTaskTitleEntry Weekly test fridge check");
            var page = _phone.WaitFor("]: Associate");
            Assert.Contains("]: Store", page);

            _phone.Do("tap " + TapBefore(page, "]: Recurring settings"));
            Assert.Contains("]: Frequency", _phone.WaitFor("=== RecurringSettingsPage"));
            _phone.Do("tap PopupBarSave");
            _phone.WaitFor("=== CreateTaskPage");
            _phone.Do("tap PopupBarSave");

            _phone.WaitFor("=== TaskCreationListPage");
            var list = _phone.WaitFor("]: Weekly test fridge check");
            Assert.Contains("]: Weekly test fridge check", list);
            Assert.DoesNotContain("Recurring(0)", list);
        }
    }
}
