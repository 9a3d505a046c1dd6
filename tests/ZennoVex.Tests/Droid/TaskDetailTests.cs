/*
 * End-to-end UI tests that open seeded tasks on one shared device and work through the task
 * screens. Every step sends a text command through the fixture's Do, such as "tap Name", "type
 * Name text", "answer Option", "swipe Name left" or "back". The tests then check the screen
 * snapshot that WaitFor or WaitUntil returns, in which a control appears as "[AutomationName]:
 * value". The private helpers open a task from the task views or the creation list, pick a view,
 * or open a task's options dialog, and each test starts from one of them. All tests share one
 * fixture, so data a test changes stays changed for later tests: some put back what they change
 * (reopen, undo), while others delete seeded tasks for good.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;
using AndroidContext = Android.Content.Context;

namespace ZennoVex.Tests.Droid
{
    /// <summary>
    /// The seed's tasks opened from the dashboard, the task views and the task creation list, then
    /// driven through their screens.
    /// </summary>
    [Collection("Phone")]
    public class TaskDetailTests
    {
        /// <summary>
        /// The collection fixture for "Phone": xUnit runs tests of one collection one after
        /// another, so only one test drives the device at a time.
        /// </summary>
        private readonly PhoneFixture _phone;

        /// <summary>
        /// xUnit makes a new instance of this class for each test but passes in the same fixture
        /// every time.
        /// </summary>
        public TaskDetailTests(PhoneFixture phone)
        {
            _phone = phone;
        }

        /// <summary>A task of the task views' list (0 my open tasks, 1 of my locations) opened.</summary>
        private string FromTaskViews(int view, string title)
        {
            // The view is chosen first, because the row tapped next must be in that view's list.
            TaskView(view);
            // The ": " prefix makes the match a label value, since snapshot lines read "[Name]:
            // text".
            Menu.TapNear(_phone, ": " + title);
            // Done once the views page's own header is gone from the snapshot, so the returned
            // snapshot is the task's page and not the list.
            return _phone.WaitUntil(x => !x.Contains("[TaskViewsPage] ==="));
        }

        /// <summary>The Tasks page with the view chosen (0 my open tasks, 1 of my locations, 3 my tasks incl. closed).</summary>
        private void TaskView(int view)
        {
            // Every call starts from the menu, so the selector opens on a freshly shown Tasks
            // page.
            _phone.OpenFromMenu("NavigationTasksCell");
            // The views' selector was once seen to show no views (on two cores, after a store visit was
            // conducted): it is closed and opened again.
            for (var tries = 0; tries < 3; tries++)
            {
                // The name label must be on screen before it can be tapped.
                _phone.WaitFor("[TaskViewPageNameLabel]");
                _phone.Do("tap TaskViewPageNameLabel");
                // WaitFor can return a snapshot without the text it waited for, so the result is
                // checked again. The fifth marked item is taken as a sign that the selector has
                // filled.
                if (_phone.WaitFor("[SelectorMarkedItemNameLabel_4]").Contains("[SelectorMarkedItemNameLabel_4]"))
                {
                    break;
                }
                // The empty selector is closed so that the next try opens it again. After three
                // failed tries the loop ends and the row is tapped anyway.
                _phone.Do("tap PopupBarCancel");
            }
            // The view number is the row index in the selector list, so 0 taps the first row.
            _phone.Do($"tap list#{view}");
        }

        /// <summary>t-9001's row on a list of tasks, reading that many comments.</summary>
        private static string WinterDisplayComments(int count) => $@"\]: Rearrange the winter display\n(?:(?!.*\[TaskCellTitleLabel).*\n)*?\s*label \[TaskCellCommentsLabel\w*\]: {count}\b";

        /// <summary>A corporate task of the task creation list opened.</summary>
        private string FromCreationList(string title)
        {
            _phone.OpenFromMenu("NavigationTasksCreationCell");
            Menu.TapNear(_phone, ": " + title);
            // Waiting for the detail title with the full title checks that the right task opened,
            // not just some detail page.
            return _phone.WaitFor("[CorporateTaskDetailTitleLabel]: " + title);
        }

        /// <summary>The task's options, the last button of its toolbar; the dialog they show.</summary>
        private string Options()
        {
            // The toolbar icons must be present before their names are read from the snapshot.
            var screen = _phone.WaitFor("[NavigationBarToolBarItemIcon");
            // Each toolbar icon's automation name is captured, and the last match is tapped. For
            // example, if _2 and _3 are listed in that order, _3 is tapped.
            _phone.Do("tap " + Regex.Matches(screen, @"tap \[(NavigationBarToolBarItemIcon\w*)\]").Last().Groups[1].Value);
            // The dialog snapshot is returned so that callers can check its "answer:" list of
            // options.
            return _phone.WaitFor("--- dialog");
        }

        [Fact]
        public void ADistributedTaskShowsItsSubtaskRowsAndMarkingAllSubtasksCompleteKeepsThem()
        {
            // Starts from the dashboard, where this seeded task's row is tapped directly.
            _phone.Home();
            Menu.TapNear(_phone, ": Count the cash registers");
            // Waits for both subtask rows and the remaining-count line together. Asserting them
            // one at a time could catch a list that is still loading.
            var screen = _phone.WaitUntil(x => new[] { "[IconTitleTextPanelTitleLabel_5]: Count register 1", "Count register 2", "1 Left to complete (2 total)" }.All(x.Contains));
            Assert.Contains("Count register 2", screen);
            Assert.Contains("1 Left to complete (2 total)", screen);

            // The option is checked before it is answered. The next dialog is a confirmation that
            // waits for OK.
            Assert.Contains("Mark all subtasks complete", Options());
            _phone.Do("answer Mark all subtasks complete");
            _phone.WaitFor("answer: OK");
            _phone.Do("answer OK");
            Assert.Contains("All complete (2 total)", _phone.WaitFor("All complete"));

            // Both reopened, each from its own page, with no error tracked on the way.
            var errors = Microsoft.AppCenter.Crashes.Crashes.Errors.Count;
            // Each pair is a subtask and the count expected after it is reopened. After the first
            // of two is reopened, 1 is left; after the second, 2 are left.
            foreach (var (subtask, left) in new[] { ("Count register 1", "1 Left"), ("Count register 2", "2 Left") })
            {
                Menu.TapNear(_phone, ": " + subtask);
                _phone.WaitFor("[SubtaskDetailReopenButton]");
                _phone.Do("tap SubtaskDetailReopenButton");
                _phone.WaitFor(left + " to complete (2 total)");
            }
            Assert.Contains("2 Left to complete (2 total)", _phone.WaitFor("[DistributedTaskDetailPage]"));
            // The error list is read while holding a lock on the list itself, so the enumeration
            // does not overlap code that takes the same lock.
            lock (Microsoft.AppCenter.Crashes.Crashes.Errors)
            {
                // Only NullReferenceExceptions count here; other error types recorded after the
                // baseline do not fail the test.
                Assert.Empty(Microsoft.AppCenter.Crashes.Crashes.Errors.Skip(errors).OfType<NullReferenceException>());
            }
        }

        [Fact]
        public void AQuestionAskedOnATaskIsTurnedAwayEmptyThenShowsInItsSupportMessages()
        {
            // View 1 is the tasks of my locations.
            FromTaskViews(1, "Check the fire exits");
            Menu.TapNear(_phone, ": Question about task");
            _phone.WaitFor("[AskQuestionQuestionEditor]");
            // Saving with both editors empty must raise the required-fields dialog before any text
            // is typed.
            _phone.Do("tap PopupBarSave");
            Assert.Contains("Required fields", _phone.WaitFor("--- dialog"));
            _phone.Do("answer OK");
            _phone.Do("type AskQuestionSubjectEditor Exit 2 is blocked");
            _phone.Do("type AskQuestionQuestionEditor Who moves the pallets?");
            // This save sends the question, which opens the "Support messages" entry used next.
            _phone.Do("tap PopupBarSave");

            // Asked once, the same panel opens the support messages of its ticket.
            Menu.TapNear(_phone, ": Support messages");
            // The requester label of the ticket's comments header shows that the ticket's messages
            // have loaded.
            var screen = _phone.WaitFor("SupportMessagesCommentsHeaderRequesterLabel]: Alice Martin");
            Assert.Contains("[SupportMessagesPage]", screen);
            _phone.Do("tap PopupBarCancel");
        }

        [Fact]
        public void ACorporateTaskIsForceClosedAndReopened()
        {
            FromCreationList("Set up the Christmas windows");
            // An open corporate task offers Force close. The reopen test below depends on this
            // state.
            Assert.Contains("answer: Nudge receivers / Force close / Edit / Delete / Cancel", Options());
            _phone.Do("answer Force close");
            Assert.Contains("All open copies of this task will be closed.", _phone.WaitFor("--- dialog"));
            _phone.Do("answer Yes");

            // Closed, once the queued force close is sent, it offers to be reopened instead.
            _phone.WaitUntilSent();
            // The task is opened again so that its options reflect the closed state.
            FromCreationList("Set up the Christmas windows");
            Assert.Contains("answer: Reopen task / Delete / Cancel", Options());
            _phone.Do("answer Reopen task");
            Assert.Contains("Reopen and notify", _phone.WaitFor("--- dialog (actionsheet):  |"));
            // "Don't notify" reopens the task without the notify step, so the next options list is
            // the open task's again.
            _phone.Do("answer Don't notify");
            FromCreationList("Set up the Christmas windows");
            Assert.Contains("answer: Nudge receivers / Force close / Edit / Delete / Cancel", Options());
            // Cancel only dismisses the dialog and leaves the task open, as it was found.
            _phone.Do("answer Cancel");
        }

        [Fact]
        public void ACorporateTaskShowsItsFullDetailDistributionAndSurveyGalleryAndNudgesItsReceivers()
        {
            FromCreationList("Set up the Christmas windows");
            Menu.TapNear(_phone, ": Full task details");
            // The field heading and its value are waited for together, since the full details can
            // fill in after the page shows.
            Assert.Contains("Store Manager", _phone.WaitUntil(x => x.Contains("RESPONSIBILITY") && x.Contains("Store Manager")));
            _phone.Do("tap NavigationClose");

            // Its distribution: both stores' tasks.
            Menu.TapNear(_phone, ": Distributed to location");
            // A second row (#1) in the tree shows that both stores' tasks are listed.
            var screen = _phone.WaitFor("[CorporateTaskLocationTreeListView#1]");
            Assert.Contains("[CorporateTaskLocationTreeItemCountLabel_2]: 1 task", screen);
            _phone.Do("back");

            // The custom form's results, one per store.
            _phone.Do("tap CorporateTaskDetailRequirementsHeaderPanel");
            Menu.TapNear(_phone, ": Fill in the safety audit");
            screen = _phone.WaitFor("[SurveyGalleryPage]");
            // The gallery's view model is polled on the main thread. While the results are still
            // null, ?.Count gives null, and null == 2 is false, so the wait goes on.
            _phone.WaitUntil(_ => _phone.OnMain(() => ((ZennoVex.ViewModels.Tasks.CorporateTasks.Galleries.SurveyGallery.SurveyGalleryViewModel)ZennoVex.Device.Screen.CurrentPage.BindingContext).SurveyResultsViewItems?.Count) == 2);
            Assert.Equal(2, _phone.OnMain(() => ((ZennoVex.ViewModels.Tasks.CorporateTasks.Galleries.SurveyGallery.SurveyGalleryViewModel)ZennoVex.Device.Screen.CurrentPage.BindingContext).SurveyResultsViewItems.Count));
            // The expected day comes from the server fixture's SeededDay for the seed timestamp,
            // not a fixed string, so the check follows whatever day that timestamp yields on the
            // device.
            Assert.Contains($"Completed by Bob Keller on {_phone.Server.SeededDay("2026-12-10T15:00:00Z")}", _phone.WaitFor("Completed by"));
            _phone.Do("back");

            // A nudge without a message is turned away.
            Options();
            _phone.Do("answer Nudge receivers");
            _phone.WaitFor("[NudgePage]");
            // Saving with an empty message must show the required-fields dialog.
            _phone.Do("tap PopupBarSave");
            Assert.Contains("Required fields", _phone.WaitFor("--- dialog"));
            _phone.Do("answer Ok");
            _phone.Do("type NewCommentTextEditor Please finish the windows today.");
            _phone.Do("tap PopupBarSave");
            // Returning to the corporate task's page shows that the nudge with a message was
            // accepted.
            Assert.Contains("[CorporateTaskDetailPage]", _phone.WaitFor("[CorporateTaskDetailPage]"));
        }

        [Fact]
        public void ADistributedTaskOfACorporateOneIsGivenToAUserShowsItsFullDetailAndIsMarkedNA()
        {
            // This test ends by deleting this seeded task, so no other test can open it
            // afterwards.
            FromCreationList("Check the emergency lights");
            Menu.TapNear(_phone, ": Distributed to location");
            _phone.WaitFor("[CorporateTaskLocationTreeListView#0]");
            // The first store's row opens that store's distributed task.
            _phone.Do("tap CorporateTaskLocationTreeListView#0");
            // Waiting for the third toolbar icon makes sure the toolbar has filled before its
            // second icon is tapped.
            _phone.WaitFor("[NavigationBarToolBarItemIcon_3]");

            // The user button lists the store's two users.
            _phone.Do("tap NavigationBarToolBarItemIcon_2");
            // Waiting for the second item shows that both users are listed.
            Assert.Contains("Dave Novak", _phone.WaitFor("[SelectorIconItemNameLabel_2]"));
            // Index 1 picks the second user in the list.
            _phone.Do("tap list#1");
            _phone.WaitFor("[DistributedTaskDetailAssignedLabel]: Assigned to Dave Novak");
            Menu.TapNear(_phone, ": Full task details");
            Assert.Contains("Dave Novak", _phone.WaitUntil(x => x.Contains("ASSIGNED TO") && x.Contains("Dave Novak")));
            _phone.Do("tap PopupBarCancel");

            Assert.Contains("Mark task as NA", Options());
            _phone.Do("answer Mark task as NA");
            // The distribution counts change to one na, which shows that the store's task was
            // marked na.
            Assert.Contains("0 active, 0 complete, 1 na", _phone.WaitFor("1 na"));

            // The corporate task is deleted with its distributed tasks.
            _phone.Do("back");
            Assert.Contains("Delete", Options());
            _phone.Do("answer Delete");
            // Waits for the creation list with the other seeded task shown and this one gone, so a
            // list that has not reloaded is not mistaken for the deletion.
            Assert.DoesNotContain("Check the emergency lights", _phone.WaitUntil(x => x.Contains("[TaskCreationListPage]") && x.Contains("Set up the Christmas windows") && !x.Contains("Check the emergency lights")));
        }

        [Fact]
        public void ACorporateTaskWhoseDistributionFailedIsRecalledAndAQuickTaskIsDeletedByItsCreator()
        {
            FromCreationList("Hang the sale banners");
            // Opening a task whose distribution failed shows the error dialog at once, without the
            // options button.
            var failed = _phone.WaitFor("--- dialog (confirm): Distribution error");
            Assert.Contains("Distribution error | The distribution of this task failed. Recall the task to change and distribute it again. | answer: Recall task / Cancel", failed);
            _phone.Do("answer Recall task");
            // A recall leaves the task and returns to the creation list with a success toast.
            Assert.Contains("--- toast: Successful", _phone.WaitUntil(x => x.Contains("[TaskCreationListPage]") && x.Contains("--- toast: Successful")));

            // View 0 is my open tasks, where the quick task is listed.
            FromTaskViews(0, "Return the old price guns");
            Assert.Contains("Delete quick task", Options());
            _phone.Do("answer Delete quick task");
            Assert.Contains("This task will be deleted.", _phone.WaitFor("--- dialog (confirm)"));
            _phone.Do("answer OK");
            // The toast is waited for, and the views page is checked in the same snapshot, so the
            // deletion has returned to the list.
            var deleted = _phone.WaitFor("--- toast: The task was deleted.");
            Assert.Contains("[TaskViewsPage]", deleted);
            Assert.Contains("--- toast: The task was deleted.", deleted);
        }

        [Fact]
        public void AValidationTaskListsItsLocationsOpensTheirDetailsAndMoreAndValidatesOneBySwipe()
        {
            FromTaskViews(1, "Price audit before the sale");
            // Waits for the ready row's location, since the summary can show before its lists
            // fill.
            var screen = _phone.WaitUntil(x => x.Contains("[ValidationTaskSummaryValidateReadyItemLocationLabel]: Harbour Street Store"));
            Assert.Contains("[ValidationTaskSummaryTitleLabel]: Price audit before the sale", screen);
            // The label after the "Not ready to validate" text carries the count, so both are
            // matched together.
            Assert.Contains("Not ready to validate\n  label [CircleViewTextLabel_3]: 1", screen);

            // A ready location's row opens its details.
            _phone.Do("tap ValidationTaskSummaryValidateReadyItemsList#0");
            _phone.WaitFor("[ValidationTaskDetailsPage]");
            screen = _phone.WaitUntil(x => x.Contains("[ValidationTaskDetailValidateButton]: Validate"));
            Assert.Contains("[ValidationTaskDetailTitleLabel]: Harbour Street Store", screen);
            // The completion day sits on the line after the heading, followed by " at" and a time.
            Assert.Matches($@"COMPLETED ON\n.*: {_phone.Server.SeededDay("2026-12-11T15:00:00Z")} at", screen);
            _phone.Do("back");

            // Swiped, the row offers Validate; the validated row's swipe offers Undo.
            _phone.WaitFor("[ValidationTaskSummaryValidateReadyItemsList#0]");
            // Swiping the row left shows its Validate action.
            _phone.Do("swipe ValidationTaskSummaryValidateReadyItemsList#0 left");
            _phone.Do("tap ValidationTaskSummaryValidateReadyItemsValidateLabel");
            // The validated count goes from 0 to 1. The ready count goes back to 1 after the undo
            // below, leaving the seed as it was.
            _phone.WaitFor("Already validated\n  label [CircleViewTextLabel_2]: 1");
            // The validated panel opens the list that holds the row just validated.
            _phone.Do("tap ValidationTaskSummaryValidatedCountPanel");
            Assert.Contains("Harbour Street Store", _phone.WaitFor("[ValidationTaskSummaryValidatedItemsList#0]"));
            _phone.Do("swipe ValidationTaskSummaryValidatedItemsList#0 left");
            _phone.Do("tap ValidationTaskSummaryValidatedItemUndoLabel");
            // Waits for the validated count back at 0, then checks that the ready count is 1 in
            // the same snapshot.
            Assert.Contains("Ready to validate\n  label [CircleViewTextLabel]: 1", _phone.WaitFor("Already validated\n  label [CircleViewTextLabel_2]: 0"));

            Menu.TapNear(_phone, ": More on this task");
            _phone.WaitFor("[ValidationTaskMoreSubtasksCountPanel]");
            _phone.Do("tap ValidationTaskMoreSubtasksCountPanel");
            screen = _phone.WaitFor("[ValidationTaskMoreSubtasksItemCountLabel]");
            // One of the two subtasks is complete and none are na.
            Assert.Contains("2 subtasks (1 active, 1 complete, 0 na)", screen);
            Assert.Contains("[ValidationTaskMoreSubtasksItemTitleLabel]: Check the sale labels", screen);
            Assert.Contains("[ValidationTaskMoreSubtasksItemTitleLabel_2]: Check the shelf labels", screen);
            Menu.TapNear(_phone, ": Full task details");
            screen = _phone.WaitUntil(x => x.Contains("RESPONSIBILITY") && x.Contains("Store Manager"));
            Assert.Contains("Store Manager", screen);
            // Start and distribution days both come from the same seed timestamp.
            Assert.Matches($@"START DATE\n.*: {_phone.Server.SeededDay("2026-12-05T09:00:00Z")}", screen);
            Assert.Matches($@"DISTRIBUTED ON\n.*: {_phone.Server.SeededDay("2026-12-05T09:00:00Z")}", screen);
            Assert.Matches(@"OWNED BY\n.*: Alice Martin", screen);
            Assert.Matches(@"CREATED BY\n.*: Alice Martin", screen);
            Assert.Matches(@"CREATED LOCATION\n.*: North Region", screen);
            Assert.Matches(@"DISTRIBUTED TO\n.*: Location", screen);
            _phone.Do("tap PopupBarCancel");

            // The other validation task's full details: its start date, its owner and its creator by full name.
            FromTaskViews(1, "Shelf stock validation");
            Menu.TapNear(_phone, ": More on this task");
            _phone.WaitFor("[ValidationTaskMoreSubtasksCountPanel]");
            Menu.TapNear(_phone, ": Full task details");
            screen = _phone.WaitUntil(x => x.Contains("RESPONSIBILITY") && x.Contains("Store Manager"));
            Assert.Matches($@"START DATE\n.*: {_phone.Server.SeededDay("2026-12-05T09:00:00Z")}", screen);
            Assert.Matches(@"OWNED BY\n.*: Alice Martin", screen);
            Assert.Matches(@"CREATED BY\n.*: Alice Martin", screen);
        }

        [Fact]
        public void ACorporateTaskGivenToTwoUsersListsThemAndTheirRequirementPictures()
        {
            // Its row in the creation list reads a user task (as the list's type filter names a task to users), not a location task.
            var list = _phone.OpenFromMenu("NavigationTasksCreationCell", "]: Photograph the new shelf layout");
            // The pattern lazily skips lines from the title's label value to the first details
            // label, and captures a two-word value ending in " task", such as "User task".
            Assert.Equal("User task", Regex.Match(list, @"\]: Photograph the new shelf layout\n(?:.*\n)*?\s*label \[TaskCreationListItemDetailsLabel\w*\]: (\w+ task)").Groups[1].Value);
            FromCreationList("Photograph the new shelf layout");
            // Both assignees are complete, so the open and overdue counts are 0.
            Assert.Contains("2 assignees (2 complete, 0 open, 0 overdue)", _phone.WaitFor("2 assignees"));
            Assert.Contains(": Distributed to individual", _phone.WaitFor(": Distributed to"));
            Menu.TapNear(_phone, ": Assignees");
            // A second assignee row (#1) shows that both users are listed.
            var screen = _phone.WaitFor("[CorporateTaskAssigneeListView#1]");
            Assert.Contains("Bob Keller", screen);
            Assert.Contains("Dave Novak", screen);
            _phone.Do("back");

            // Each user's picture of the file-upload requirement.
            _phone.Do("tap CorporateTaskDetailRequirementsHeaderPanel");
            Menu.TapNear(_phone, ": Upload a photo of the shelves");
            _phone.WaitFor("[AttachmentsGalleryPage]");
            // The snapshot is taken once the second upload's line shows, and the first upload's
            // line is checked in that same snapshot.
            Assert.Contains($"Uploaded by Bob Keller on {_phone.Server.SeededDay("2026-12-08T15:00:00Z")}", _phone.WaitFor($"Uploaded by Dave Novak on {_phone.Server.SeededDay("2026-12-09T15:00:00Z")}"));
            // Row #1 is the second picture. Tapping it opens the preview.
            _phone.Do("tap list#1");
            Assert.Contains("[ImagePreviewPage]", _phone.WaitFor("[ImagePreviewPage]"));
            _phone.Do("back");
        }

        /// <summary>
        /// Polls a value on the main thread every 200 ms for up to 60 seconds until it is not null.
        /// On timeout it returns null, so callers check the result or read it directly. For
        /// example, a value that appears at the third poll is returned after about 400 ms.
        /// </summary>
        private T WaitUntil<T>(Func<T> value) where T : class
        {
            var end = DateTime.UtcNow.AddSeconds(60);
            T found;
            while ((found = _phone.OnMain(value)) == null && DateTime.UtcNow < end)
            {
                Thread.Sleep(200);
            }
            return found;
        }

        [Fact]
        public void AStoreVisitTaskConductsAVisitAndAnotherLinksOne()
        {
            // In this view the row's title reads with its store in brackets.
            FromTaskViews(0, "[Market Square Store] Safety audit at Market Square");
            var screen = _phone.WaitFor("[StoreVisitTaskConductButton]");
            Assert.Contains("Safety audit at Market Square", screen);

            // Conducting one makes a visit of the task's type at its store, linked to the task.
            _phone.Do("tap StoreVisitTaskConductButton");
            _phone.WaitFor("[StoreVisitSummaryPage]");
            FromTaskViews(0, "[Market Square Store] Safety audit at Market Square");
            // Waits until the conduct button is gone, which means the task now has its visit.
            screen = _phone.WaitUntil(x => x.Contains("[StoreVisitTaskTitleLabel]") && x.Contains("Market Square Store") && !x.Contains("[StoreVisitTaskConductButton]"));
            Assert.Contains("Market Square Store", screen);
            Assert.DoesNotContain("[StoreVisitTaskConductButton]", screen);

            // The other task links a visit it already has at its store.
            FromTaskViews(0, "[Harbour Street Store] Monthly store check at Harbour Street");
            _phone.WaitFor("[StoreVisitTaskAlreadyCreatedLabel]");
            // This label opens a selector of visits already made at the task's store.
            _phone.Do("tap StoreVisitTaskAlreadyCreatedLabel");
            Assert.Contains("Harbour Street Store", _phone.WaitFor("[SelectorLinkedItemLocationLabel]"));
            // The first listed visit is linked.
            _phone.Do("tap list#0");
            _phone.Do("tap PopupBarCancel");
            // The location label shows that the task now reads its linked visit's store.
            screen = _phone.WaitFor("[StoreVisitTaskLocationLabel]: Harbour Street Store");
            Assert.Contains("[StoreVisitTaskLocationLabel]: Harbour Street Store", screen);
            Assert.Contains("[StoreVisitTaskTitleLabel]: Monthly store check", screen);
        }

        [Fact]
        public void WorkEffortIsAddedAndTheTaskRatedFromItsRequirementRowsAndACommentKeepsAPicture()
        {
            // Its dashboard row counts the comments the server keeps, the seed's two, as its page does.
            _phone.Home();
            // The Today entry is tapped again until the winter display row shows two comments, so
            // a list that has not loaded is not mistaken for a wrong count.
            Assert.Matches(WinterDisplayComments(2), _phone.TapUntil(() => Menu.TapNear(_phone, ": Today"), x => Regex.IsMatch(x, WinterDisplayComments(2))));
            FromTaskViews(0, "Rearrange the winter display");
            _phone.WaitFor("[TaskDetailRequirementHeader]");
            _phone.Do("tap TaskDetailRequirementHeader");

            // Minutes over 59 are turned away as they are typed.
            // A row tapped while the task is still loading is let go: it is tapped again until its page opens.
            _phone.TapUntil(() => Menu.TapNear(_phone, "[ActualWERequirementTitleLabel]: Log your time"), x => x.Contains("[WorkEffortPageSaveButton]"));
            // 75 is over 59, so the dialog appears as the value is typed.
            _phone.Do("type WorkEffortViewMinutesEntry 75");
            Assert.Contains("Please enter 59 minutes or less.", _phone.WaitFor("--- dialog"));
            _phone.Do("answer OK");
            // Hours too many digits long for a whole number leave the page open.
            _phone.Do("type WorkEffortViewHoursEntry 99999999999");
            Assert.Contains("[WorkEffortPageSaveButton]", _phone.WaitFor("[WorkEffortViewHoursEntry]: 99999999999"));
            // Valid values of 1 hour and 30 minutes, read back later as "1h 30min".
            _phone.Do("type WorkEffortViewHoursEntry 1");
            _phone.Do("type WorkEffortViewMinutesEntry 30");
            _phone.Do("tap WorkEffortPageSaveButton");
            Assert.Contains("--- toast: Successful", _phone.WaitFor("--- toast"));

            // Four stars, the fourth star tapped.
            Menu.TapNear(_phone, "[QualityRatingRequirementTitleLabel]: Rate the result");
            // The snapshot is split into lines so that lines can be picked by their position.
            var stars = _phone.WaitFor("[RatingPageSaveButton]").Split('\n');
            // Before any tap, the line holding [0_Stars] reads "0 Stars".
            Assert.Contains("0 Stars", stars[Array.FindIndex(stars, x => x.Contains("[0_Stars]"))]);
            // The line two above the [0_Stars] line names the star that gives four. Splitting on
            // '[' and ']' leaves the automation name at index 1.
            _phone.Do("tap " + stars[Array.FindIndex(stars, x => x.Contains("[0_Stars]")) - 2].Split('[', ']')[1]);
            Assert.Contains("4 Stars", _phone.WaitFor("4 Stars"));
            _phone.Do("tap RatingPageSaveButton");
            // Saving the rating leaves one of the three requirements to complete.
            Assert.Contains("1 Left to complete (3 total)", _phone.WaitFor("1 Left to complete (3"));

            // Opened again, the task reads back the rating and the time posted (the rating page opens once it has loaded).
            FromTaskViews(0, "Rearrange the winter display");
            _phone.WaitFor("[TaskDetailRequirementHeader]");
            _phone.Do("tap TaskDetailRequirementHeader");
            // The rating page opens only once the task has loaded, so the tap repeats until it
            // shows the saved four stars.
            Assert.Contains("[4_Stars]: 4 Stars", _phone.TapUntil(() => Menu.TapNear(_phone, "[QualityRatingRequirementTitleLabel]: Rate the result"), x => x.Contains("[RatingPageSaveButton]")));
            _phone.Do("tap PopupBarCancel");
            // The time posted earlier is read back as hours and minutes.
            Assert.Contains("[ActualWERequirementDescriptionLabel]: 1h 30min", _phone.WaitFor("[ActualWERequirementDescriptionLabel]"));

            // A comment with a picture from the gallery.
            File.WriteAllBytes(Path.Combine(AndroidContext.DataFolder, "details-display.jpg"), new byte[] { 0xFF, 0xD8, 0xFF, 0xC0, 0, 11, 8, 1, 0xE0, 2, 0x80, 1, 1, 0x11, 0, 0xFF, 0xD9 });
            _phone.Do("tap TaskDetailCommentsHeader");
            _phone.WaitFor("[CommentsCreateButton]");
            // The comments view model is taken once, on the main thread, and polled later to see
            // comments arrive.
            var comments = _phone.OnMain(() => (ZennoVex.ViewModels.Comments.CommentViewModel)ZennoVex.Device.Screen.CurrentPage.BindingContext);
            // The seed's comments must have loaded before a new one is added.
            Assert.NotNull(WaitUntil(() => comments.Comments?.FirstOrDefault(x => x.Text == "Thanks, I start tomorrow.")));
            _phone.Do("tap CommentsCreateButton");
            _phone.WaitFor("[NewCommentTextEditor]");
            _phone.Do("type NewCommentTextEditor The display is done.");
            _phone.Do("tap NewCommentPhotoButton");
            Assert.Contains("answer: Camera / Gallery / Cancel", _phone.WaitFor("--- dialog"));
            _phone.Do("answer Gallery");
            _phone.Do("gallery details-display.jpg");
            _phone.Do("tap PopupBarSave");
            // The new comment is looked up by its text in the same view model, and it must carry
            // exactly one attachment.
            var kept = WaitUntil(() => comments.Comments?.FirstOrDefault(x => x.Text == "The display is done."));
            Assert.Single(kept.Attachments);

            // Another view, loaded anew, counts it with the seed's two.
            TaskView(3);
            // Waits for the view's header and the count of three together: the seed's two comments
            // plus the one just added.
            Assert.Matches(WinterDisplayComments(3), _phone.WaitUntil(x => x.Contains("[My_tasks_incl._closed]") && Regex.IsMatch(x, WinterDisplayComments(3))));

            // The picture is that task's alone: t-9005 shows none (it has an attachments group of its own), and its creation date.
            FromTaskViews(0, "Plan the spring campaign");
            var plan = _phone.WaitUntil(x => x.Contains("[DistributedTaskDetailTitleLabel]: Plan the spring campaign") && x.Contains("[TaskDetailCommentsHeader]"));
            // The creation time sits on the line after the heading, with the seed's day and 14:00.
            Assert.Matches($@"CREATED ON\n.*: {_phone.Server.SeededDay("2026-12-03T14:00:00Z")} at 14:00", plan);
            // No ".jpg]" label shows on this task, so the picture was not attached here.
            Assert.DoesNotContain(".jpg]", plan);
            // The as cast gives null on another page, and IsNullOrEmpty then fails the assertion,
            // just as it does for an empty or missing parent id.
            Assert.False(string.IsNullOrEmpty(_phone.OnMain(() => (ZennoVex.Device.Screen.CurrentPage.BindingContext as ZennoVex.ViewModels.Tasks.DistributedTasks.DistributedTaskDetail.DistributedTaskDetailViewModel)?.TaskDetail?.Parent?.UniqueGuid)));
        }
    }
}
