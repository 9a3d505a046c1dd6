using Xunit;

namespace ZennoVex.Tests.Droid
{
    /// <summary>
    /// The side menu, the dashboard's boards and the task views, from the seeded server (issue 20).
    /// </summary>
    [Collection("Phone")]
    public class DashboardTests
    {
        private readonly PhoneFixture _phone;

        public DashboardTests(PhoneFixture phone)
        {
            _phone = phone;
        }

        [Fact]
        public void TheSideMenuOffersTheModulesTheUserMayUse()
        {
            var alices = _phone.OpenFromMenu("NavigationLogoutCell");
            Assert.Contains("[NavigationStoreVisitCell]", alices);
            Assert.Contains("[NavigationNewsCell]", alices);

            // bob may not use store visits, news or use-by.
            _phone.WaitFor("[UsernameInput]");
            _phone.Do("type UsernameInput bob");
            _phone.Do("type PasswordInput Bob#2026");
            _phone.WaitFor("--- dialog");
            _phone.Do("answer Nicht erlauben");
            _phone.WaitFor("[DashboardPage]");
            var bobs = _phone.OpenFromMenu("NavigationLogoutCell");
            Assert.Contains("[NavigationTasksCell]", bobs);
            Assert.DoesNotContain("[NavigationStoreVisitCell]", bobs);
            Assert.DoesNotContain("[NavigationNewsCell]", bobs);
            Assert.DoesNotContain("[NavigationUseByCell]", bobs);
            _phone.WaitFor("[UsernameInput]");
            _phone.Home();
        }

        [Fact]
        public void TheMyTasksBoardListsASectionsTasksSearchesThemAndStartsANewTask()
        {
            _phone.Home();
            var board = _phone.WaitFor("DashboardSectionItemTitleLabel_5");
            Assert.Contains("label [DashboardTitleLabel]: My open tasks", board);
            Assert.Contains("label [DashboardSectionItemCountLabel]: 1\n    label [DashboardSectionItemTitleLabel]: Overdue", board.Replace("\r", string.Empty));

            Menu.TapNear(_phone, ": Today");
            Assert.Contains("Rearrange the winter display", _phone.WaitFor("Rearrange the winter display"));

            _phone.Do("type Search winter");
            Assert.Contains("Rearrange the winter display", _phone.WaitFor("winter (Search)"));
            _phone.Do("type Search nothing-called-this");
            Assert.Contains("[DashboardEmptyTaskBoardLabel]: No tasks", _phone.WaitFor("[DashboardEmptyTaskBoardLabel]"));
            _phone.Do("type Search ");

            _phone.Do("tap DashboardNewTaskButton");
            Assert.Contains("[CreateTaskPage]", _phone.WaitFor("[CreateTaskPage]"));
        }

        [Fact(Skip = "Passes alone and on the device, but not after the other phone tests have changed the shared app's state")]
        public void TheBoardChooserShowsTheKnowledgeBaseAndTheOrganisationTools()
        {
            _phone.Home();
            Menu.Tap(_phone, x => x.AutomationId == "DashboardBoardItemButtonLocation tasks");
            Menu.Tap(_phone, x => x.AutomationId == "DashboardBoardItemButtonKnowledge base");
            var kb = _phone.WaitFor("Unread").Replace("\r", string.Empty);
            Assert.Contains(": All knowledge bases", kb);
            Assert.Matches(@": 2\n\s*label \[DashboardSectionItemTitleLabel\]: Updated", kb);

            Menu.Tap(_phone, x => x.AutomationId == "DashboardBoardItemButtonOrganization tools");
            var tools = _phone.WaitFor("People").Replace("\r", string.Empty);
            Assert.Matches(@": 2\n\s*label \[DashboardSectionItemTitleLabel_\d+\]: All tools", tools);
            Assert.Contains("Operations", tools);
            Assert.Contains("People", tools);
        }

        [Fact]
        public void TheTasksPageListsTheViewsTasksAndAnotherViewListsOthers()
        {
            _phone.OpenFromMenu("NavigationTasksCell");
            var mine = _phone.WaitFor("Count the cash registers");
            Assert.Contains("[My_open_tasks]", mine);
            Assert.DoesNotContain("Check the fire exits", mine);

            _phone.Do("tap TaskViewPageNameLabel");
            Menu.TapNear(_phone, ": Open tasks of my locations");
            var locations = _phone.WaitFor("Check the fire exits");
            Assert.Contains("[Open_tasks_of_my_locations]", locations);
        }
    }
}
