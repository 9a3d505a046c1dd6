using Xunit;

namespace ZennoVex.Tests.Droid
{
    /// <summary>The options of a task view change what the Tasks page lists (issue 20).</summary>
    [Collection("Phone")]
    public class TaskViewTests
    {
        private readonly PhoneFixture _phone;

        public TaskViewTests(PhoneFixture phone)
        {
            _phone = phone;
        }

        [Fact]
        public void TheDueDateOptionChangesWhatTheTasksPageLists()
        {
            _phone.OpenFromMenu("NavigationTasksCell");
            _phone.WaitFor("[TaskViewPageFilterLabel]");
            _phone.Do("tap TaskViewPageFilterLabel");
            _phone.WaitFor("[IconTitleTextPanelTextLabel]");
            _phone.Do("tap tap1");
            Menu.TapNear(_phone, "[IconTitleCounterPanelTitleLabel]: Overdue");
            _phone.WaitFor("[IconTitleTextPanelTextLabel]: Overdue");
            _phone.Do("tap TaskViewOptionsApplyButton");
            var overdue = _phone.WaitFor(": Critical tasks");
            Assert.Contains("Count the cash registers", overdue);
            Assert.DoesNotContain("Rearrange the winter display", overdue);

            _phone.Do("tap TaskViewPageFilterLabel");
            _phone.WaitFor("[TaskViewOptionsResetButton]");
            _phone.Do("tap TaskViewOptionsResetButton");
            _phone.WaitFor("[IconTitleTextPanelTextLabel]: Upcoming");
            _phone.Do("tap TaskViewOptionsApplyButton");
            Assert.Contains("Rearrange the winter display", _phone.WaitFor(": Upcomming tasks"));
        }

        [Fact]
        public void ADepartmentManagersDepartmentsBoardShowsItsSectionsAndCounts()
        {
            _phone.OpenFromMenu("NavigationLogoutCell");
            _phone.WaitFor("[UsernameInput]");
            _phone.Do("type UsernameInput dave");
            _phone.Do("type PasswordInput Dave#2026");
            _phone.WaitFor("--- dialog");
            _phone.Do("answer Don't allow");
            _phone.WaitFor("DashboardSectionItemTitleLabel_5");
            System.Threading.Thread.Sleep(1500);
            _phone.Screen.WaitUntilSettled();
            Menu.Tap(_phone, x => x.AutomationId == "DashboardBoardItemButtonDepartment tasks");
            var board = _phone.WaitFor("[DashboardSectionItemTitleLabel_10]").Replace("\r", string.Empty);
            Assert.Contains("[DashboardTitleLabel_2]: Open tasks of my departments", board);
            Assert.Matches(@": 3\n\s*label \[DashboardSectionItemTitleLabel_\d+\]: Next 6 days", board);

            _phone.OpenFromMenu("NavigationLogoutCell");
            _phone.WaitFor("[UsernameInput]");
            _phone.Home();
        }
    }
}
