/*
 * Drives the app through one shared phone fixture to create, list, filter, sort, edit and complete
 * tasks, reading every result from the screen text that the fixture prints. Each step sends a text
 * command through _phone.Do and then blocks on WaitFor, WaitUntil or TapUntil until the printed
 * screen holds the expected text, so the next command only goes to a screen that has appeared.
 * TapBefore turns a visible label into the name of the control to tap, OpenListed waits for the
 * send queue before opening a list row, and ResetFilters clears the creation list's filters.
 * Because the tests share one fixture, each starts with Home, and those that change sign-in, time
 * zone or network restore it in a finally block.
 */
using System.Linq;
using System.Threading;
using Splat;
using Xunit;

namespace ZennoVex.Tests.Droid
{
    /// <summary>
    /// Creating a task from the dashboard, through the create-task page, against the server stand-in.
    /// </summary>
    [Collection("Phone")]
    public class CreateTaskTests
    {
        /// <summary>
        /// Shared by every test class in the "Phone" xUnit collection, whose tests run one after
        /// another, so the screen one test leaves is the screen the next one starts from.
        /// </summary>
        private readonly PhoneFixture _phone;

        /// <summary>
        /// xUnit passes in the collection's single PhoneFixture; nothing here creates or disposes
        /// it.
        /// </summary>
        public CreateTaskTests(PhoneFixture phone)
        {
            _phone = phone;
        }

        /// <summary>
        /// The name of the tappable row printed last before the line holding the text (a
        /// dashboard section's row holds its count and title labels).
        /// </summary>
        private static string TapBefore(string screen, string text, string kind = "tap [")
        {
            // Only the latest printed page counts: the dump is cut at its last "=== " page header,
            // so labels from earlier pages can't match. The dump must hold such a header, or
            // Substring gets -1 and throws.
            screen = screen.Substring(screen.LastIndexOf("=== "));
            Assert.Contains(text, screen);
            // Only lines above the first occurrence of the text are searched. For "=== Dashboard\n
            // tap [RowA]\n    label [X]: 3\n    label [Y]: Today" and "]: Today", the lines kept
            // are the header, "tap [RowA]" and "label [X]: 3".
            var lines = screen.Substring(0, screen.IndexOf(text)).Split('\n');
            // Lines are trimmed before the prefix test because the dump indents nested views; the
            // last matching line is the nearest enclosing or preceding control of that kind.
            var tap = System.Array.FindLast(lines, x => x.TrimStart().StartsWith(kind));
            // Passing the whole screen as the message prints it when no control of the kind
            // precedes the text.
            Assert.True(tap != null, screen);
            // Returns what sits between the line's first '[' and first ']', so "tap [RowA]" gives
            // "RowA", the name that "tap " commands take.
            return tap.Substring(tap.IndexOf('[') + 1, tap.IndexOf(']') - tap.IndexOf('[') - 1);
        }

        /// <summary>
        /// Opens the creation list's row of that title once the app has sent what it queued: a new
        /// task is listed from the device before the server has it.
        /// </summary>
        private void OpenListed(string title)
        {
            // The first wait covers the task itself; the pause gives the app time to queue the
            // uploads that follow it, and the second wait lets those go too.
            _phone.WaitUntilSent();
            // A task's pictures are queued for upload once the task itself has been sent.
            Thread.Sleep(2000);
            _phone.WaitUntilSent();
            // Rows of this list are matched with the "item [" prefix, so the tap goes to the list
            // item holding the title and not to a tappable label inside it.
            _phone.Do("tap " + TapBefore(_phone.WaitFor("]: " + title), "]: " + title, "item ["));
        }

        /// <summary>
        /// Resets the creation list's filters on its Filter tasks page and applies them.
        /// </summary>
        private void ResetFilters()
        {
            // Each tap is followed by a wait for the dialog or page it opens, because a command
            // sent before the target is printed has nothing to act on.
            _phone.Do("tap NavigationBarToolBarItemIcon");
            _phone.WaitFor("--- dialog");
            _phone.Do("answer Filter tasks");
            _phone.WaitFor("[TaskCreationListFilterResetButton]");
            // Apply is tapped straight after Reset with no wait, as both buttons sit on the same
            // filter page already shown.
            _phone.Do("tap TaskCreationListFilterResetButton");
            _phone.Do("tap TaskCreationListFilterApplyButton");
        }

        /// <summary>
        /// Saving with no title must raise the required-fields alert, and Cancel must ask before
        /// leaving; the task is then assigned to two users, saved, checked in the creation list,
        /// and checked from each assignee's own dashboard and Tasks page.
        /// </summary>
        [Fact]
        public void AUserTaskIsTurnedAwayWithoutATitleThenSavedAndShowsInTheCreationListAndOnTheDashboard()
        {
            _phone.Home();
            _phone.WaitFor("[DashboardSectionItemCountLabel]");
            _phone.Do("tap DashboardNewTaskButton");
            _phone.WaitFor("[CreateTaskAssignedRoleTag]");

            // The title is still empty here, so Save is refused with the required-fields alert
            // instead of leaving the page.
            _phone.Do("tap PopupBarSave");
            Assert.Contains("--- dialog (alert): Required fields | Please fill in every required field.", _phone.WaitFor("--- dialog"));
            _phone.Do("answer OK");
            _phone.Do("tap PopupBarCancel");
            Assert.Contains("| If you leave now, the task will not be created. |", _phone.WaitFor("--- dialog (confirm)"));
            // Answering No keeps the unsaved page open so the rest of the test fills it in.
            _phone.Do("answer No");

            // Switching to a user task makes the page offer a first user at once; the wait
            // confirms that user is shown before more assignments are added.
            _phone.Do("tap CreateTaskUserTag");
            Assert.Contains("Alice Martin", _phone.WaitFor("Alice Martin"));
            // Given to Bob, found by his name, and Dave instead of alice, whom the page offers first.
            _phone.Do("tap " + TapBefore(_phone.WaitFor("[AddMoreAssignmentsView]"), "[AddMoreAssignmentsView]"));
            _phone.WaitFor("[SelectorIconItemNameLabel]: Alice Martin");
            _phone.Do("type Search Bob");
            _phone.Do("tap " + TapBefore(_phone.WaitFor("[SelectorIconItemNameLabel]: Bob Keller"), "]: Bob Keller", "item ["));
            // Waits until the searched user fills the second assignment slot, then taps the
            // control printed before the first offered user's label, which drops that user from
            // the selection.
            _phone.Do("tap " + TapBefore(_phone.WaitFor("[AssignmentLebel_2]: Bob Keller"), "]: Alice Martin"));
            _phone.Do("tap SinglePopup");
            _phone.Do("tap search_cross.png");
            // With the search cleared, the full list is shown again; the wait needs the first slot
            // to hold the searched user and the third user to be listed before that user's item is
            // tapped.
            _phone.Do("tap " + TapBefore(_phone.WaitUntil(x => x.Contains("[AssignmentLebel]: Bob Keller") && x.Contains("]: Dave Novak")), "]: Dave Novak", "item ["));
            _phone.WaitFor("[AssignmentLebel_2]: Dave Novak");
            _phone.Do("tap PopupBarSave");
            _phone.Do("type CreateTaskTitleEntry Restock the test aisle");
            // The first Save closes the assignment selector; this second Save stores the task, now
            // that it has a title.
            _phone.Do("tap PopupBarSave");

            _phone.WaitFor("=== TaskCreationListPage");
            var list = _phone.WaitFor("]: Restock the test aisle");
            Assert.Contains("=== TaskCreationListPage", list);
            Assert.Contains("]: Restock the test aisle", list);
            // Two users are assigned, so the row's summary counts 2.
            Assert.Contains("Assigned to: 2 users", _phone.WaitFor("Assigned to: 2 users"));
            _phone.WaitUntilSent();

            // Its page opened and closed, the row still reads both users. The row is tapped once the
            // list has finished initializing: a row tapped before doesn't take what the page stores.
            _phone.WaitUntil(_ => _phone.OnMain(() => (ZennoVex.Device.Screen.CurrentPage.BindingContext as ZennoVex.ViewModels.BaseViewModels.BaseViewModel)?.IsInitializing) == false);
            _phone.Do("tap " + TapBefore(_phone.WaitFor("]: Restock the test aisle"), "]: Restock the test aisle", "item ["));
            // The detail page must count the same two assignees that the list row shows.
            _phone.WaitFor("[CorporateTaskDetailResponsibilityLabel]: 2 assignees");
            _phone.Do("back");
            var back = _phone.WaitUntil(x => x.Contains("=== TaskCreationListPage") && x.Contains("]: Restock the test aisle"));
            // Cutting the screen at this task's title and then at the next "Assigned to:" makes
            // sure the summary checked belongs to this row and not to a row printed above it.
            var row = back.Substring(back.IndexOf("]: Restock the test aisle"));
            Assert.StartsWith("Assigned to: 2 users", row.Substring(row.IndexOf("Assigned to:")));
            try
            {
                // Each entry holds an assignee's account, the answer to the permission prompt
                // shown on sign-in (in the language that account's prompt uses), and the label of
                // that account's today section.
                foreach (var (name, password, notNow, today) in new[] { ("bob", "Bob#2026", "Nicht erlauben", "]: Heute"), ("dave", "Dave#2026", "Don't allow", "]: Today") })
                {
                    // Logging out and signing in as each assignee shows the task from their side;
                    // the finally block below logs out again so later tests in the shared fixture
                    // don't start signed in as an assignee.
                    _phone.OpenFromMenu("NavigationLogoutCell");
                    _phone.SignInAs(name, password, notNow);
                    Assert.Contains("]: My open tasks", _phone.WaitFor("]: My open tasks"));
                    // The today section's row is tapped through the tappable printed before its
                    // label, as the section's label itself is not the control.
                    _phone.Do("tap " + TapBefore(_phone.WaitFor(today), today));
                    Assert.Contains("]: Restock the test aisle", _phone.WaitFor("]: Restock the test aisle"));
                    // His Tasks page's due filter names that section as his dashboard does.
                    _phone.OpenFromMenu("NavigationTasksCell");
                    _phone.WaitFor("[TaskViewPageFilterLabel]");
                    _phone.Do("tap TaskViewPageFilterLabel");
                    // Opening the due filter and then its DUE group must list the same today label
                    // the dashboard used for that account.
                    _phone.Do("tap " + TapBefore(_phone.WaitFor("]: DUE"), "]: DUE"));
                    Assert.Contains(today, _phone.WaitFor(today));
                    _phone.Do("tap PopupBarCancel");
                }
            }
            finally
            {
                _phone.OpenFromMenu("NavigationLogoutCell");
                _phone.WaitFor("[UsernameInput]");
                _phone.Home();
            }
        }

        /// <summary>
        /// In a zone behind UTC, a due date picked as today must be stored as today's local date
        /// and not be marked overdue.
        /// </summary>
        [Fact]
        public void TodayPickedOnTheDueDatePickerIsNotOverdueInAZoneBehindUtc()
        {
            _phone.Home();
            _phone.WaitFor("]: Today");
            // The previous TZ value is kept so the finally block can put it back; setting it back
            // to null removes the variable.
            var zone = System.Environment.GetEnvironmentVariable("TZ");
            try
            {
                System.Environment.SetEnvironmentVariable("TZ", "America/New_York");
                // ClearCachedData makes TimeZoneInfo read the local zone again, so the new TZ
                // value takes effect for the rest of the test.
                System.TimeZoneInfo.ClearCachedData();
                _phone.Do("tap DashboardNewTaskButton");
                _phone.WaitFor("[CreateTaskAssignedRoleTag]");
                // The page's view model is read on the main thread, where the app's pages live,
                // and kept so its task can be changed and checked directly.
                var page = _phone.OnMain(() => ZennoVex.Device.Screen.CurrentPage.BindingContext) as ZennoVex.ViewModels.Tasks.CreateEdit.CreateTaskViewModel;
                // A task with no start date: the due date picker lets every day be picked.
                _phone.OnMain(() => page.CorporateTask.StartDate = null);
                // The due date picker is opened by invoking the view model's non-public
                // DueDateOpenPage method through reflection; the name must match that instance
                // method, since GetMethod returns nothing otherwise.
                _phone.OnMain(() => typeof(ZennoVex.ViewModels.Tasks.CreateEdit.CreateTaskViewModel).GetMethod("DueDateOpenPage", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(page, null));
                var today = System.DateTime.Today;
                // Tomorrow picked first, as the page's due date holds today already.
                _phone.WaitFor($"[{today.AddDays(1):yyyy-MM-dd}]");
                // Tapping another day and then today makes picking today an actual change of
                // selection on the picker.
                _phone.Do($"tap {today.AddDays(1):yyyy-MM-dd}");
                _phone.Do($"tap {today:yyyy-MM-dd}");
                _phone.Do("tap DateSelectorSetDueButton");
                _phone.WaitFor("=== CreateTaskPage");
                // Only the date part is compared, so the time the picker attaches doesn't matter;
                // null would fail the check.
                Assert.Equal(today, _phone.OnMain(() => page.CorporateTask.DueDate?.Date));
                Assert.False(_phone.OnMain(() => page.CorporateTask.IsOverdue));
                _phone.Do("tap PopupBarCancel");
                _phone.WaitFor("--- dialog (confirm)");
                // Answering Yes to the leave prompt discards the task, so nothing from this test
                // is saved.
                _phone.Do("answer Yes");
            }
            finally
            {
                // Restoring TZ and clearing the cache again returns the shared fixture to its own
                // zone even if an assertion failed above.
                System.Environment.SetEnvironmentVariable("TZ", zone);
                System.TimeZoneInfo.ClearCachedData();
                _phone.Home();
            }
        }

        /// <summary>
        /// Filtering by type hides a user task and shows a seeded role task, Reset brings the user
        /// task back, and the sort page reorders the list.
        /// </summary>
        [Fact]
        public void TheCreationListFiltersItsTasksByTypeAndSortsThemOnItsOwnPages()
        {
            _phone.Home();
            _phone.WaitFor("]: Today");
            _phone.Do("tap DashboardNewTaskButton");
            _phone.WaitFor("[CreateTaskUserTag]");
            _phone.Do("tap CreateTaskUserTag");
            // A user task is created first so the type filter has one task to hide and one to
            // keep.
            _phone.Do("type CreateTaskTitleEntry Filter me out");
            _phone.Do("tap PopupBarSave");
            _phone.WaitFor("=== TaskCreationListPage");
            _phone.WaitFor("]: Filter me out");

            _phone.Do("tap NavigationBarToolBarItemIcon");
            _phone.WaitFor("--- dialog");
            _phone.Do("answer Filter tasks");
            // The page closes its lists once its filters are loaded, which is when it shows Apply.
            _phone.WaitFor("[TaskCreationListFilterApplyButton]");
            _phone.Do("tap " + TapBefore(_phone.WaitFor("]: Type"), "]: Type"));
            _phone.Do("tap " + TapBefore(_phone.WaitFor("]: Role task"), "]: Role task"));
            _phone.Do("tap TaskCreationListFilterApplyButton");
            // Waiting for both conditions together avoids reading a list that still shows rows
            // from before the filter was applied.
            var roleTasks = _phone.WaitUntil(x => x.Contains("]: Hang the sale banners") && !x.Contains("]: Filter me out"));
            Assert.Contains("]: Hang the sale banners", roleTasks);
            Assert.DoesNotContain("]: Filter me out", roleTasks);

            ResetFilters();
            Assert.Contains("]: Filter me out", _phone.WaitFor("]: Filter me out"));

            _phone.Do("tap NavigationBarToolBarItemIcon");
            _phone.WaitFor("--- dialog");
            _phone.Do("answer Sort tasks");
            var sorting = _phone.WaitFor("]: Title");
            Assert.Contains("=== SortingPage", sorting);
            // The tappable printed before the Subtasks label belongs to the row above it on the
            // sort page, the same rule the loop below relies on.
            _phone.Do("tap " + TapBefore(sorting, "]: Subtasks"));
            Assert.Contains("=== TaskCreationListPage", _phone.WaitFor("]: Filter me out"));

            // Each row's descending tap is the last before the next row's label: the seeded High
            // task comes before the new Normal one by priority, after it by its older update.
            System.Func<string, int> order = x => x.Contains("]: Filter me out") && x.Contains("]: Set up the Christmas windows") ? x.IndexOf("]: Set up the Christmas windows").CompareTo(x.IndexOf("]: Filter me out")) : 0;
            foreach (var (next, wanted) in new[] { ("]: Role assignee", -1), ("]: Distribution date", 1) })
            {
                _phone.Do("tap NavigationBarToolBarItemIcon");
                _phone.WaitFor("--- dialog");
                _phone.Do("answer Sort tasks");
                _phone.Do("tap " + TapBefore(_phone.WaitFor(next), next));
                // Each sort is chosen through the dialog again, and the wait only ends once the
                // list page shows the two tasks in the wanted order.
                Assert.Equal(wanted, order(_phone.WaitUntil(x => x.Contains("=== TaskCreationListPage") && order(x) == wanted)));
            }
        }

        /// <summary>
        /// A recurring task assigned to the first organisation level keeps the two-week frequency
        /// it was saved with, is listed under recurring tasks, and shows the same frequency when
        /// reopened for editing.
        /// </summary>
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
            // list#0 is the first item of the level list, whose printed items include Region and
            // Store.
            _phone.Do("tap list#0");
            _phone.WaitFor("=== CreateTaskPage");
            _phone.Do("type CreateTaskTitleEntry Weekly test fridge check");
            // The role list shows its items once the level is chosen; the wait for one role
            // confirms it has loaded before the Store label is checked.
            var page = _phone.WaitFor("]: Associate");
            Assert.Contains("]: Store", page);

            _phone.Do("tap " + TapBefore(page, "]: Recurring settings"));
            var settings = _phone.WaitUntil(x => x.Contains("=== RecurringSettingsPage") && x.Contains("]: Frequency"));
            Assert.Contains("]: Frequency", settings);
            Assert.Contains("]: Start and stop", settings);
            // These three labels show the recurring settings page's default state before anything
            // is changed.
            Assert.Contains("]: 0 days before the start date", settings);
            // The frequency's two pickers (every 1..99, day/week/month/year) show their items; every 2 weeks is picked.
            _phone.Do("tap " + TapBefore(settings, "]: Frequency"));
            // list#0 holds the picker's first value, 1, selected by default; waiting for list_2#3
            // means the second picker's four units are printed.
            Assert.Contains("item [list#0]: 1 (selected)", _phone.WaitFor("item [list_2#3]"));
            // list#1 is the count 2 and list_2#1 is the second unit, so the pick reads every 2
            // weeks.
            _phone.Do("tap list#1");
            _phone.Do("tap list_2#1");
            // The unit label is matched by a pattern, so any text after "Week" passes, as long as
            // the item is marked selected.
            var picked = _phone.WaitUntil(x => x.Contains("item [list#1]: 2 (selected)") && System.Text.RegularExpressions.Regex.IsMatch(x, @"item \[list_2#1\]: Week.* \(selected\)"));
            // The exact block checks the four units, their order, and that only the second one is
            // selected.
            Assert.Contains("item [list_2#0]: Day(s)\n  item [list_2#1]: Week(s) (selected)\n  item [list_2#2]: Month(s)\n  item [list_2#3]: Year(s)", picked);
            _phone.Do("tap MultiPickerSaveButton");
            Assert.Contains("]: 2 weeks", _phone.WaitFor("]: 2 weeks"));
            _phone.Do("tap PopupBarSave");
            _phone.WaitFor("=== CreateTaskPage");
            _phone.Do("tap PopupBarSave");

            _phone.WaitFor("=== TaskCreationListPage");
            var list = _phone.WaitFor("]: Weekly test fridge check");
            Assert.Contains("]: Weekly test fridge check", list);
            // A recurring tab count of 0 would mean the new task was not filed as recurring.
            Assert.DoesNotContain("Recurring(0)", list);
            Assert.Contains("Frequency: Weekly", _phone.WaitFor("Frequency: Weekly"));

            // Reopened for editing, the task shows the frequency it was saved with.
            OpenListed("Weekly test fridge check");
            _phone.WaitFor("[CorporateTaskDetailTitleLabel]: Weekly test fridge check");
            _phone.Do("tap NavigationBarToolBarItemIcon");
            _phone.WaitFor("--- dialog");
            _phone.Do("answer Edit");
            _phone.WaitFor("[Edit_task]: Edit task");
            // TapUntil taps the Recurring settings row again until the saved frequency appears, as
            // a tap made while the edit page is still loading can be lost.
            Assert.Contains("]: Every 2 weeks", _phone.TapUntil(() => _phone.Do("tap " + TapBefore(_phone.WaitFor("]: Recurring settings"), "]: Recurring settings")), x => x.Contains("]: Every 2 weeks")));
        }

        /// <summary>
        /// Saving a subtask with no title is refused with a toast, and two subtasks and two
        /// requirements added through the advanced section are counted on the saved task's detail
        /// page.
        /// </summary>
        [Fact]
        public void ANewTaskTakesTwoSubtasksAndTwoRequirementsFromItsAdvancedSection()
        {
            _phone.Home();
            _phone.WaitFor("]: Today");
            _phone.Do("tap DashboardNewTaskButton");
            _phone.WaitFor("[CreateTaskAssignedRoleTag]");
            _phone.Do("type CreateTaskTitleEntry Test task with parts");

            _phone.Do("tap " + TapBefore(_phone.WaitFor("]: Subtasks"), "]: Subtasks"));
            _phone.Do("tap Add_subtask");
            _phone.WaitFor("[CreateSubTaskTitleEntry]");
            _phone.Do("tap PopupBarSave");
            // The toast is printed while the subtask page is still current, which shows the empty
            // subtask was not saved.
            Assert.Contains("=== CreateEditSubtaskPage", _phone.WaitFor("--- toast"));
            _phone.Do("type CreateSubTaskTitleEntry Unpack the test boxes");
            _phone.Do("tap PopupBarSave");
            _phone.WaitFor("]: Unpack the test boxes");
            _phone.Do("tap Add_subtask");
            _phone.WaitFor("[CreateSubTaskTitleEntry]");
            _phone.Do("type CreateSubTaskTitleEntry Label the test shelves");
            _phone.Do("tap PopupBarSave");
            _phone.WaitFor("]: Label the test shelves");

            _phone.Do("tap " + TapBefore(_phone.WaitFor("]: Requirements"), "]: Requirements"));
            // Each kind is picked from the requirement dialog and titled through a text prompt;
            // only File upload asks whether it is required.
            foreach (var (kind, title) in new[] { ("Quality rating", "Rate the test display"), ("File upload", "Photo of the test shelf") })
            {
                _phone.Do("tap CreateTaskRequirementAdd");
                _phone.WaitFor("--- dialog");
                _phone.Do("answer " + kind);
                Assert.Contains("Enter a title for this requirement.", _phone.WaitFor("entry [prompt]"));
                _phone.Do("type prompt " + title);
                _phone.Do("answer OK");
                if (kind == "File upload")
                {
                    Assert.Contains("Should the file upload be required or optional?", _phone.WaitFor("Just optional"));
                    // The file upload requirement is made required instead of optional.
                    _phone.Do("answer Required");
                }
                _phone.WaitFor("]: " + title);
            }
            _phone.Do("tap PopupBarSave");

            _phone.WaitFor("=== TaskCreationListPage");
            OpenListed("Test task with parts");
            // The whitespace after 2 in the pattern keeps a count such as 20 or 21 from passing as
            // 2.
            var detail = _phone.WaitUntil(screen => screen.Contains("[CorporateTaskDetailTitleLabel]: Test task with parts") && System.Text.RegularExpressions.Regex.IsMatch(screen, @"Subtasks\s+label \[\w+\]: 2\s"));
            Assert.Contains("=== CorporateTaskDetailPage", detail);
            Assert.Matches(@"Subtasks\s+label \[\w+\]: 2\s", detail);
            Assert.Matches(@"Requirements\s+label \[\w+\]: 2\s", detail);
        }

        /// <summary>
        /// An edit with an empty title is refused, a saved edit relists the task under its new
        /// title without changing the Tasks tab count, and an offline edit removed from the queue
        /// leaves the stored task unchanged.
        /// </summary>
        [Fact]
        public void ASavedTaskIsEditedFromItsDetailWithItsTitleRequiredAndListedUnderItsNewTitle()
        {
            _phone.Home();
            _phone.WaitFor("]: Today");
            _phone.Do("tap DashboardNewTaskButton");
            _phone.WaitFor("[CreateTaskUserTag]");
            _phone.Do("tap CreateTaskUserTag");
            _phone.Do("type CreateTaskTitleEntry Edit me in a test");
            _phone.Do("tap PopupBarSave");
            _phone.WaitFor("=== TaskCreationListPage");

            // The Tasks tab's count once the task is on the server (the list loads its counts before its rows).
            var tasksTab = new System.Text.RegularExpressions.Regex(@"\[TaskCreationListTaskTabLabel\]: Tasks\(\d+\)");
            _phone.WaitUntilSent();
            _phone.OpenFromMenu("NavigationTasksCreationCell");
            // The count is read from the same screen that lists the new task, once the task has
            // been sent.
            var counted = tasksTab.Match(_phone.WaitFor("]: Edit me in a test")).Value;
            Assert.NotEmpty(counted);

            OpenListed("Edit me in a test");
            var detail = _phone.WaitFor("[NavigationBarToolBarItemIcon_2]");
            Assert.Contains("=== CorporateTaskDetailPage", detail);
            _phone.Do("tap NavigationBarToolBarItemIcon_2");
            _phone.WaitFor("--- dialog");
            _phone.Do("answer Edit");
            Assert.Contains("[PopupBarSave]: Save", _phone.WaitFor("[PopupBarSave]: Save"));

            // Typing nothing clears the title, so the following Save must show the alert.
            _phone.Do("type CreateTaskTitleEntry ");
            _phone.Do("tap PopupBarSave");
            _phone.WaitFor("--- dialog (alert)");
            _phone.Do("answer OK");
            _phone.Do("type CreateTaskTitleEntry Edited in a test");
            _phone.Do("tap PopupBarSave");

            // The detail stays open with the new title; once the edit is on the server, the task is listed under it and
            // the Tasks tab counts as before.
            Assert.Contains("=== CorporateTaskDetailPage", _phone.WaitFor("[CorporateTaskDetailTitleLabel]: Edited in a test"));
            _phone.WaitUntilSent();
            _phone.OpenFromMenu("NavigationTasksCreationCell");
            var list = _phone.WaitUntil(screen => screen.Contains("]: Edited in a test") && !screen.Contains("]: Edit me in a test"));
            Assert.Contains("]: Edited in a test", list);
            Assert.DoesNotContain("]: Edit me in a test", list);
            // An edit changes the task in place, so the tab must show the same count as before it.
            Assert.Equal(counted, tasksTab.Match(list).Value);

            // Edited offline, then taken out of the queue: the stored task is back as it was.
            OpenListed("Edited in a test");
            _phone.WaitFor("[CorporateTaskDetailTitleLabel]: Edited in a test");
            // The app reads its connection state from this file in its data folder; writing None
            // makes the next edit stay in the send queue.
            var network = System.IO.Path.Combine(Android.Content.Context.DataFolder, "network");
            System.IO.File.WriteAllText(network, "None");
            try
            {
                _phone.Do("tap NavigationBarToolBarItemIcon_2");
                _phone.WaitFor("--- dialog");
                _phone.Do("answer Edit");
                _phone.WaitFor("[PopupBarSave]: Save");
                _phone.Do("type CreateTaskTitleEntry Edited offline in a test");
                _phone.Do("tap PopupBarSave");
                _phone.WaitFor("[CorporateTaskDetailTitleLabel]: Edited offline in a test");
                // The queued jobs page is opened once it lists the offline edit, and the close
                // icon removes that job after the confirm.
                _phone.OpenFromMenu("NavigationQueuedJobsCell", "]: Edited offline in a test");
                _phone.Do("tap close_icon_gray.png");
                _phone.WaitFor("--- dialog (confirm)");
                _phone.Do("answer OK");
                _phone.WaitUntilSent();
            }
            finally
            {
                // Connection is restored even if the steps above fail, so later tests in the
                // shared fixture can reach the server.
                System.IO.File.WriteAllText(network, "Internet");
            }
            // Reads the stored tasks straight from the data service registered with the Splat
            // locator, blocking on the result, so the check doesn't depend on what the screen
            // shows.
            var titles = Locator.Current.GetService<ZennoVex.Services.Data.Services.Tasks.ICorporateTaskDataService>().GetAll().Result.Select(x => x.Title).ToList();
            Assert.Contains("Edited in a test", titles);
            Assert.DoesNotContain("Edited offline in a test", titles);
        }

        /// <summary>
        /// A custom form built in the simple builder must have a title that isn't already in use;
        /// after its first requirement is removed, it is picked from the custom form list under a
        /// new requirement title and answered to completion from the assignee's side.
        /// </summary>
        [Fact]
        public void ACustomFormIsPickedAsANewTasksRequirementUnderTheTitleTypedForIt()
        {
            _phone.Home();
            _phone.WaitFor("]: Today");
            _phone.Do("tap DashboardNewTaskButton");
            _phone.WaitFor("[CreateTaskAssignedRoleTag]");
            _phone.Do("type CreateTaskTitleEntry Test task with a form");
            // Given to alice, who answers the form from her tasks.
            _phone.Do("tap CreateTaskUserTag");
            _phone.WaitFor("Alice Martin");
            _phone.Do("tap " + TapBefore(_phone.WaitFor("]: Requirements"), "]: Requirements"));
            // The simple form builder turns away the title of a served task form, then keeps the form
            // built under a title of its own: a text and a required number question.
            _phone.Do("tap CreateTaskRequirementAdd");
            _phone.WaitFor("--- dialog");
            _phone.Do("answer Custom form");
            _phone.Do("tap " + TapBefore(_phone.WaitFor("]: Build simple custom form"), "]: Build simple custom form", "item ["));
            _phone.WaitFor("[CustomFormsCreateAddQuestionTitleEntry]");
            // The builder's first question is added with its default field type; the number field
            // tag switches the type for the second one.
            _phone.Do("type CustomFormsCreateAddQuestionTitleEntry Test label count");
            _phone.Do("tap CustomFormsCreateAddQuestionSaveButton");
            _phone.WaitFor("]: Test label count");
            _phone.Do("tap CustomFormsCreateAddNumberFieldTag");
            _phone.Do("type CustomFormsCreateAddQuestionTitleEntry Test labels missing");
            // The toggle makes the number question required.
            _phone.Do("toggle CustomFormsCreateAddQuestionRequiredSwitch");
            _phone.Do("tap CustomFormsCreateAddQuestionSaveButton");
            _phone.WaitFor("]: Test labels missing");
            _phone.Do("type Add_custom_form_2 Shelf check");
            _phone.Do("tap PopupBarSave");
            // The existing form title is rejected, so the form must be saved again under a new
            // title.
            Assert.Contains("--- dialog (alert): Error | This form title is already in use | answer: OK", _phone.WaitFor("--- dialog"));
            _phone.Do("answer OK");
            _phone.Do("type Add_custom_form_2 Test shelf labels");
            _phone.Do("tap PopupBarSave");
            _phone.WaitFor("entry [prompt]");
            _phone.Do("type prompt Built in the test");
            _phone.Do("answer OK");
            // The requirement it was added as is removed, and the form is picked from the custom form list
            // the server serves, under the title typed for it.
            _phone.Do("tap " + TapBefore(_phone.WaitFor("]: Built in the test"), "[CreateTaskRequirementAdd]"));
            _phone.WaitFor("--- dialog");
            _phone.Do("answer Yes");
            // The wait ends only once the removed requirement's title is gone from the screen.
            _phone.WaitUntil(x => !x.Contains("]: Built in the test"));
            _phone.Do("tap CreateTaskRequirementAdd");
            _phone.WaitFor("--- dialog");
            _phone.Do("answer Custom form");
            _phone.Do("tap " + TapBefore(_phone.WaitFor("]: Test shelf labels"), "]: Test shelf labels", "item ["));
            _phone.WaitFor("entry [prompt]");
            _phone.Do("type prompt Fill in the test shelf form");
            _phone.Do("answer OK");
            var page = _phone.WaitFor("]: Fill in the test shelf form");
            Assert.Contains("=== CreateTaskPage", page);
            _phone.Do("tap PopupBarSave");

            _phone.WaitFor("=== TaskCreationListPage");
            OpenListed("Test task with a form");
            // The pattern requires the count to be followed by whitespace, so only exactly 1
            // requirement passes.
            _phone.WaitUntil(screen => screen.Contains("[CorporateTaskDetailTitleLabel]: Test task with a form") && System.Text.RegularExpressions.Regex.IsMatch(screen, @"Requirements\s+label \[\w+\]: 1\s"));
            // The header is tapped again where the page let the tap go while it loaded.
            var requirements = _phone.TapUntil(() => _phone.Do("tap CorporateTaskDetailRequirementsHeaderPanel"), x => x.Contains("Fill in the test shelf form"));
            Assert.Contains("Fill in the test shelf form", requirements);

            // Alice opens the requirement: the built form's questions show, are answered, and the
            // requirement is complete.
            _phone.Home();
            _phone.Do("tap " + TapBefore(_phone.WaitFor("]: Today"), "]: Today"));
            _phone.Do("tap " + TapBefore(_phone.WaitFor("]: Test task with a form"), "]: Test task with a form", "item ["));
            _phone.WaitFor("[TaskDetailRequirementHeader]");
            // The requirement header is tapped again until the form requirement's title is
            // printed, since a tap during loading is lost.
            var requirement = _phone.TapUntil(() => _phone.Do("tap TaskDetailRequirementHeader"), x => x.Contains("[CustomFormRequirementTitleLabel]: Fill in the test shelf form"));
            _phone.Do("tap " + TapBefore(requirement, "[CustomFormRequirementTitleLabel]: Fill in the test shelf form"));
            var form = _phone.WaitFor("[CustomFormsNumberLineValueEntry]");
            Assert.Contains("[CustomFormsSingleLineTitleLabel]: Test label count", form);
            Assert.Contains("[CustomFormsNumberLineTitleLabel]: Test labels missing", form);
            _phone.Do("type CustomFormsSingleLineValueEntry Twelve labels checked");
            // Both fields are answered, including the required number question, so the form can be
            // completed.
            _phone.Do("type CustomFormsNumberLineValueEntry 3");
            // The requirement shows a completion date once the form is done, and the detail counts
            // one requirement in all.
            var done = _phone.TapDone(x => x.Contains("[CustomFormRequirementDescriptionLabel]: Completed on"));
            Assert.Contains("[CustomFormRequirementDescriptionLabel]: Completed on", done);
            Assert.Contains("All complete (1 total)", done);
        }

        /// <summary>
        /// Two gallery pictures, two store locations, two of the notification switches and a due
        /// date with a time set on a new task all show again on its edit page, and the edited title
        /// is listed.
        /// </summary>
        [Fact]
        public void ANewTasksTwoPicturesTwoLocationsAndTwoNotificationsAreKeptAndShownWhenItIsEdited()
        {
            foreach (var name in new[] { "create-test-pic1.jpg", "create-test-pic2.jpg" })
            {
                // The same short byte sequence is written into both files so the gallery command
                // has two files to pick from the data folder.
                System.IO.File.WriteAllBytes(System.IO.Path.Combine(Android.Content.Context.DataFolder, name), new byte[] { 0xFF, 0xD8, 0xFF, 0xC0, 0, 11, 8, 1, 0xE0, 2, 0x80, 1, 1, 0x11, 0, 0xFF, 0xD9 });
            }
            _phone.Home();
            _phone.WaitFor("]: Today");
            _phone.Do("tap DashboardNewTaskButton");
            _phone.WaitFor("[CreateTaskAssignedRoleTag]");
            _phone.Do("type CreateTaskTitleEntry Test task with notes");
            _phone.Do("tap PhotoCreate");
            _phone.WaitFor("--- dialog");
            _phone.Do("answer Gallery");
            _phone.WaitFor("--- gallery");
            _phone.Do("gallery create-test-pic1.jpg create-test-pic2.jpg");
            // PhotoCarouselItem_2 appears only once the second picture is in the carousel.
            _phone.WaitFor("[PhotoCarouselItem_2]");
            _phone.Do("tap CreateTaskAssignedLevelTag");
            _phone.WaitFor("]: Region");
            // The first level is chosen so the role list can be opened and the store locations
            // picked.
            _phone.Do("tap list#0");
            _phone.WaitFor("=== CreateTaskPage");
            _phone.Do("tap CreateTaskAssignedRoleTag");
            _phone.Do("tap " + TapBefore(_phone.WaitFor("]: Store Manager"), "]: Store Manager", "item ["));
            _phone.Do("tap " + TapBefore(_phone.WaitFor("[AddMoreAssignmentsView]"), "[AddMoreAssignmentsView]"));
            foreach (var store in new[] { "Harbour Street Store", "Market Square Store" })
            {
                _phone.Do("tap " + TapBefore(_phone.WaitFor("]: " + store), "]: " + store, "item ["));
            }
            // Save closes the location selector with both stores selected.
            _phone.Do("tap PopupBarSave");

            _phone.Do("tap " + TapBefore(_phone.WaitFor("]: Notifications"), "]: Notifications"));
            _phone.WaitFor("]: Notify task owner if overdue");
            _phone.Do("toggle SelectorPanelSwitch");
            // The first and third switches are turned on; the asserts below read them as owner
            // when distributed and owner if overdue, with receivers when distributed left off.
            _phone.Do("toggle SelectorPanelSwitch_3");
            // A due date two days on, at 10:15 picked on the time picker's hours and minutes.
            var due = System.DateTime.Today.AddDays(2);
            _phone.Do("tap CreateTaskDueDateTag");
            _phone.WaitFor("[DateSelectorTimeDueValueTag]");
            // The calendar shows one month at a time, so a day two days on that falls in the next
            // month needs one tap on the right arrow, for example the first or second day of the
            // next month when today is one of the last two days of the month.
            if (due.Month != System.DateTime.Today.Month)
            {
                _phone.Do("tap calendar_arrow_right.png");
            }
            _phone.WaitFor($"[{due:yyyy-MM-dd}]");
            _phone.Do($"tap {due:yyyy-MM-dd}");
            _phone.Do("tap DateSelectorTimeDueValueTag");
            _phone.WaitFor("item [list_2#1]: 15");
            // list#10 is the hour 10 and list_2#1 the minute 15, as the waits for their labels
            // confirm.
            _phone.Do("tap list#10");
            _phone.WaitFor("item [list#10]: 10 (selected)");
            _phone.Do("tap list_2#1");
            _phone.WaitUntil(x => x.Contains("item [list#10]: 10 (selected)") && x.Contains("item [list_2#1]: 15 (selected)"));
            _phone.Do("tap MultiPickerSaveButton");
            _phone.WaitUntil(x => System.Text.RegularExpressions.Regex.IsMatch(x, @"DateSelectorTimeDueValueTag\]\s+label \[\w+\]: 10:15"));
            _phone.Do("tap DateSelectorSetDueButton");
            // The captured group is the due label's text up to " at HH:mm", which must read the
            // date as month/day/four-digit year followed by at 10:15.
            var dueText = System.Text.RegularExpressions.Regex.Match(_phone.WaitUntil(x => x.Contains("=== CreateTaskPage") && x.Contains(" at ")), @"CreateTaskDueDateTag\]\s+label \[\w+\]: (.+ at \d\d:\d\d)").Groups[1].Value;
            Assert.Equal(due.ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture) + " at 10:15", dueText);
            _phone.Do("tap PopupBarSave");

            _phone.WaitFor("=== TaskCreationListPage");
            OpenListed("Test task with notes");
            // The whitespace after 2 keeps the pattern from passing on a larger count.
            var detail = _phone.WaitUntil(screen => System.Text.RegularExpressions.Regex.IsMatch(screen, @"Attachments\s+label \[\w+\]: 2\s"));
            Assert.Matches(@"Attachments\s+label \[\w+\]: 2\s", detail);
            _phone.Do("tap NavigationBarToolBarItemIcon_2");
            _phone.WaitFor("--- dialog");
            _phone.Do("answer Edit");
            _phone.WaitFor("[PopupBarSave]: Save");
            _phone.Do("tap " + TapBefore(_phone.WaitFor("]: Notifications"), "]: Notifications"));
            var edit = _phone.WaitUntil(screen => screen.Contains("]: Notify task owner if overdue") && screen.Contains("]: Market Square Store") && screen.Contains("[PhotoCarouselItem_2]"));
            Assert.Contains("[PhotoCarouselItem_2]", edit);
            // The two stores must appear in this order under At:, each preceded by its own
            // tappable.
            Assert.Matches(@"At:\s+tap \[\w+\]\s+label \[\w+\]: Harbour Street Store\s+tap \[\w+\]\s+label \[\w+\]: Market Square Store", edit);
            Assert.Matches(@"owner when distributed\s+switch \[\w+\]: on\s", edit);
            Assert.Matches(@"receivers when distributed\s+switch \[\w+\]: off\s", edit);
            Assert.Matches(@"owner if overdue\s+switch \[\w+\]: on\s", edit);
            // The edit page must show the same due text the create page showed.
            Assert.Contains("]: " + dueText, edit);

            _phone.Do("type CreateTaskTitleEntry Test task with notes edited");
            _phone.Do("tap PopupBarSave");
            _phone.WaitFor("[CorporateTaskDetailTitleLabel]: Test task with notes edited");
            _phone.OpenFromMenu("NavigationTasksCreationCell");
            Assert.Contains("]: Test task with notes edited", _phone.WaitFor("]: Test task with notes edited"));
        }

        /// <summary>
        /// A quick task is saved for the user the page already offers, is listed in the creation
        /// list and on the dashboard, and the filter's All count follows the chosen status.
        /// </summary>
        [Fact]
        public void AQuickTaskIsSavedForTheUserKeptInItsSelectorAndShowsInTheCreationListAndOnTheDashboard()
        {
            _phone.Home();
            _phone.WaitFor("]: Today");
            _phone.Do("tap DashboardNewTaskButton");
            _phone.WaitFor("[CreateTaskQuickTaskTag]");
            _phone.Do("tap CreateTaskQuickTaskTag");
            _phone.Do("type CreateTaskTitleEntry Quick test sweep");
            _phone.Do("tap " + TapBefore(_phone.WaitFor("[AddMoreAssignmentsView]"), "[AddMoreAssignmentsView]"));
            // The selector opens with the page's user already chosen.
            Assert.Contains("=== Assign to user", _phone.WaitFor("[SelectorIconItemNameLabel]: Alice Martin"));
            _phone.Do("tap PopupBarSave");
            // The wait needs the create page to be back and show the user, so the save after it
            // stores the task.
            Assert.Contains("]: Alice Martin", _phone.WaitUntil(screen => screen.Contains("=== CreateTaskPage") && screen.Contains("]: Alice Martin")));
            _phone.Do("tap PopupBarSave");

            _phone.WaitFor("=== TaskCreationListPage");
            Assert.Contains("]: Quick test sweep", _phone.WaitFor("]: Quick test sweep"));

            // The quick tasks tab's Completed choice (the last 30 days) lists the seeded Order new price labels
            // (its completion moves with the seed's dates, so it stays in them), and the filter's TYPE All counts
            // the tasks of the chosen status only; reset, the list is the server's, whose row of the new task
            // reads a task to a user.
            System.Func<string, string, int> count = (screen, name) => int.TryParse(System.Text.RegularExpressions.Regex.Match(screen, $@"\]: {name} \((\d+)\)").Groups[1].Value, out var n) ? n : -1;
            _phone.WaitUntilSent();
            _phone.Do("tap NavigationBarToolBarItemIcon");
            _phone.WaitFor("--- dialog");
            _phone.Do("answer Filter tasks");
            _phone.WaitFor("[TaskCreationListFilterApplyButton]");
            var open = _phone.WaitFor("]: All (");
            // Before any choice, All must count the same tasks as the Distributed status.
            Assert.Equal(count(open, "Distributed"), count(open, "All"));
            _phone.Do("tap " + TapBefore(open, "]: STATUS"));
            _phone.Do("tap " + TapBefore(_phone.WaitFor("]: Completed ("), "]: Completed ("));
            // The wait ends once Distributed is gone and All is present and equals the Completed
            // count.
            var completed = _phone.WaitUntil(x => !x.Contains("]: Distributed (") && count(x, "All") >= 0 && count(x, "Completed") == count(x, "All"));
            Assert.Equal(count(completed, "Completed"), count(completed, "All"));
            _phone.Do("tap TaskCreationListFilterApplyButton");
            // Applying the Completed filter lists the seeded completed task.
            Assert.Contains("]: Order new price labels", _phone.WaitFor("]: Order new price labels"));
            ResetFilters();
            // The pattern needs the task's title line, any one line, and then a line showing User
            // task, so the type is read from the new task's own row.
            var userTask = new System.Text.RegularExpressions.Regex(@"\]: Quick test sweep\n.*\n.*\]: User task ");
            Assert.Matches(userTask, _phone.WaitUntil(userTask.IsMatch));

            _phone.Home();
            // The dashboard's today section must list the quick task as well.
            _phone.Do("tap " + TapBefore(_phone.WaitFor("]: Today"), "]: Today"));
            Assert.Contains("]: Quick test sweep", _phone.WaitFor("]: Quick test sweep"));
        }
    }
}
