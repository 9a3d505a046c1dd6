/*
 * Checks the device back key and the new task's due-date calendar through the shared phone
 * fixture. Both tests reach the date selector with OpenDueDateSelector, which starts from the
 * dashboard. They end with CloseNewTask, which backs out of the unsaved task and confirms the
 * discard, so the next test finds the dashboard. The second test derives its day from today's date
 * and checks the calendar, the time wheels and the create page against it.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using Xunit;

namespace ZennoVex.Tests.Droid
{
    /// <summary>The phone's own keys and views as the app meets them: back through MainActivity, and the calendar's days.</summary>
    [Collection("Phone")]
    public class DeviceTests
    {
        /// <summary>
        /// The phone shared by the Phone collection; tests leave it on the dashboard for whoever
        /// runs next.
        /// </summary>
        private readonly PhoneFixture _phone;

        public DeviceTests(PhoneFixture phone)
        {
            _phone = phone;
        }

        [Fact]
        public void BackFromAPushedPageShowsThePageUnderIt()
        {
            // The header line beginning with === marks the page on top, here the selector pushed
            // over the create page.
            Assert.Contains("=== DateSelectorPage", OpenDueDateSelector());

            // The device back key should pop only the selector and leave the create page showing.
            _phone.Do("back");

            Assert.Contains("=== CreateTaskPage", _phone.WaitFor("=== CreateTaskPage"));
            CloseNewTask();
        }

        [Fact]
        public void ADayPickedInTheNextMonthBecomesTheNewTasksDueDate()
        {
            // Fixing the day at 15 before AddMonths keeps the date valid in every month; starting
            // from January 31 it gives February 15, never an invalid February 31.
            var day = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 15).AddMonths(1);
            OpenDueDateSelector();

            // One tap on the right arrow moves to the next month, where the day is tapped by its
            // yyyy-MM-dd id.
            _phone.Do("tap calendar_arrow_right.png");
            _phone.Do($"tap {day:yyyy-MM-dd}");
            Assert.Contains($"[{day:yyyy-MM-dd}]: 15 (selected)", _phone.WaitFor("(selected)"));
            // A due time chosen on the wheels is what they show when they open again.
            _phone.Do("tap DateSelectorTimeDueValueTag");
            _phone.WaitFor("[MultiPickerSaveButton]");
            // Row 18 of the first wheel and row 2 of the second give 18:30, as the next wait
            // confirms.
            _phone.Do("tap list#18");
            _phone.Do("tap list_2#2");
            _phone.Do("tap MultiPickerSaveButton");
            _phone.WaitFor("[AssignmentLebel_2]: 18:30");
            _phone.Do("tap DateSelectorTimeDueValueTag");
            // Waits until both wheels mark a selected row, then checks that they reopened on the
            // saved 18 and 30.
            var wheels = _phone.WaitUntil(x => Regex.IsMatch(x, @"\[list#\d+\]: \d\d \(selected\)") && Regex.IsMatch(x, @"\[list_2#\d+\]: \d\d \(selected\)"));
            Assert.Contains("[list#18]: 18 (selected)", wheels);
            Assert.Contains("[list_2#2]: 30 (selected)", wheels);
            _phone.Do("tap MultiPickerSaveButton");
            _phone.Do("tap DateSelectorSetDueButton");

            // The date is formatted with the invariant culture so the expected text does not
            // depend on the device's culture.
            Assert.Contains(day.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture), _phone.WaitUntil(x => x.Contains("=== CreateTaskPage") && x.Contains(day.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture))));
            CloseNewTask();
        }

        /// <summary>The new task's due date selector, opened from the dashboard (whose new task button shows once it has loaded).</summary>
        private string OpenDueDateSelector()
        {
            _phone.Home();
            // A tap sent before the button has rendered would miss, hence the wait.
            _phone.WaitFor("[DashboardNewTaskButton]");
            _phone.Do("tap DashboardNewTaskButton");
            _phone.WaitFor("[CreateTaskDueDateTag]");
            _phone.Do("tap CreateTaskDueDateTag");
            return _phone.WaitFor("[DateSelectorSetDueButton]");
        }

        private void CloseNewTask()
        {
            // Backing out of an unsaved task raises a confirmation; Yes discards the task, and the
            // dashboard wait makes sure later steps start there.
            _phone.Do("back");
            _phone.WaitFor("--- dialog");
            _phone.Do("answer Yes");
            _phone.WaitFor("[DashboardPage]");
        }
    }
}
