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

            var list = _phone.WaitFor("[TaskCreationListItemTitleLabel]: Restock the test aisle");
            Assert.Contains("=== TaskCreationListPage", list);
            Assert.Contains("[TaskCreationListItemTitleLabel]: Restock the test aisle", list);
            _phone.Home();
            Assert.Contains("[TaskCellTitleLabel]: Restock the test aisle", _phone.WaitFor("[TaskCellTitleLabel]: Restock the test aisle"));
        }
    }
}
