/*
 * These are end-to-end UI tests that drive the Android app through the shared phone fixture with
 * text commands ("tap", "type", "answer", "photo", "back") and read back printed screen dumps.
 * Ids, labels and dialog answers are pulled out of those dumps with regexes. The private helpers
 * at the bottom do that parsing: row ids for taps, the dashboard's due-today count, a quick walk's
 * list row, a dialog's first answer. Some checks reach into the live app on its main thread
 * through OnMain, either to read the current page's view model or to call services resolved from
 * Splat's Locator. All tests share one fixture and the seeded server's data, so a test that goes
 * offline or changes task counts puts both back before it ends.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Text.RegularExpressions;
using Xamarin.Forms;
using Splat;
using Xunit;
using ZennoVex.Device;
using ZennoVex.Services.Api.Services.Common;
using ZennoVex.Services.Api.Services.QuickWalks;
using ZennoVex.Services.App.Extensions;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.DeferredActions;
using ZennoVex.Services.App.Models.QuickWalks;
using ZennoVex.Services.App.Services.DeferredActions;
using ZennoVex.ViewModels.ActivityFeed;
using ZennoVex.ViewModels.BaseViewModels;
using ZennoVex.ViewModels.CustomForms.Viewer;
using ZennoVex.ViewModels.QuickWalks.Summary;
using ZennoVex.ViewModels.Tasks.DistributedTasks.DistributedTaskDetail;
using AndroidContext = Android.Content.Context;

namespace ZennoVex.Tests.Droid
{
    /// <summary>
    /// Quick walks, store visits, knowledge base and the activity feed, each driven through its
    /// screens from the dashboard against the seeded server.
    /// </summary>
    [Collection("Phone")]
    public class ModuleTests
    {
        /// <summary>
        /// One fixture instance, shared by every test in the "Phone" xUnit collection. Those tests
        /// run one after another against the same app session and screen.
        /// </summary>
        private readonly PhoneFixture _phone;

        /// <summary>
        /// xUnit supplies the collection's fixture here; the constructor only keeps it.
        /// </summary>
        public ModuleTests(PhoneFixture phone)
        {
            _phone = phone;
        }

        /// <summary>
        /// Photo tasks added to an existing walk become separate tasks, each carrying exactly its
        /// own picture. The walk's text tasks carry none, and the server returns no attachments for
        /// them either.
        /// </summary>
        [Fact]
        public void QuickWalksOfTheLoginLocationAreListedAndASubmittedWalksTaskShowsAsAQuickTask()
        {
            // The list has to show both seeded walks and the creation-date sort label before any
            // row is tapped.
            _phone.OpenFromMenu("NavigationQuickWalksCell");
            var list = _phone.WaitFor("Year-end walk, North Region");
            Assert.Contains("Regional walk, North Region", list);
            Assert.Contains("[QuickWalkListSortLabel]: Creation date", list);

            TapRow("Regional walk, North Region");
            _phone.WaitFor("[SummaryQuickWalkSubmitButton]");
            // Two photo tasks added to the walk, each from a picture of its own.
            foreach (var (button, file, pixel) in new[] { ("SummaryQuickWalkPhotoButton", "module-walk-red.png", "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGM4wcAAAAJcAMlDyBJGAAAAAElFTkSuQmCC"), ("CreateQuickWalkPhotoImage", "module-walk-blue.png", "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGNgYDgBAADMAMkncsFaAAAAAElFTkSuQmCC") })
            {
                // Each picture goes into the app's data folder under its own file name before the
                // camera opens, so the following "photo" command can name it. The two files
                // differ, which the later per-task photo comparison relies on.
                File.WriteAllBytes(Path.Combine(AndroidContext.DataFolder, file), Convert.FromBase64String(pixel));
                // The first tap starts from the summary's photo button. The second uses the create
                // page's photo image, because the create page stays open after the first photo
                // (the loop ends waiting for it).
                _phone.Do("tap " + button);
                // The camera page is ready once its shutter image prints; "photo" then selects the
                // file and tapping the shutter takes it.
                _phone.WaitFor("[quickwalk_rapid_camera.png]");
                _phone.Do("photo " + file);
                _phone.Do("tap quickwalk_rapid_camera.png");
                _phone.WaitFor("[Done]");
                _phone.Do("tap Done");
                _phone.WaitFor("[CreateQuickWalkPhotoImage]");
            }
            // The "_2" suffixed title label means both photo tasks are on the create page.
            _phone.WaitFor("[CreateQuickWalkTaskItemTitleLabel_2]");
            _phone.Do("tap CreateQuickWalkCreateButton");
            // The summary's third item label appears only once the walk's existing text task and
            // the two new photo tasks are all listed.
            _phone.WaitFor("[SummaryQuickWalkItemTitleLabel_3]");
            _phone.Do("tap SummaryQuickWalkSubmitButton");
            // Submitting asks for confirmation; FirstChoice picks the dialog's first answer,
            // whatever its text.
            var submit = _phone.WaitFor("--- dialog");
            Assert.Contains("Submit tasks | All tasks of this quick walk will be submitted. |", submit);
            _phone.Do("answer " + FirstChoice(submit));
            Assert.Contains("[SummaryQuickWalkCompleteLabel]", _phone.WaitFor("[SummaryQuickWalkCompleteLabel]"));
            // Waits until the fixture has sent what the submit queued, so the dashboard below
            // reads served data.
            _phone.WaitUntilSent();

            // The task made from each photo task shows its own photo, and only it.
            _phone.Home();
            TapRow(": Today");
            // Waits until exactly two photo-task titles print, then captures each row's item id
            // from "item [id]: label [TaskCellTitleLabel…]: Photo task of the". The \s* allows a
            // line break between the item and its label.
            var rows = Regex.Matches(_phone.WaitUntil(x => Regex.Matches(x, @"\]: Photo task of the").Count == 2), @"item \[(\S+)\]:\s*label \[TaskCellTitleLabel\S*\]: Photo task of the").Select(x => x.Groups[1].Value).ToList();
            Assert.Equal(2, rows.Count);
            var photos = new System.Collections.Generic.List<string>();
            foreach (var row in rows)
            {
                _phone.Do("tap " + row);
                // The detail is read only once both its title and a ".jpg]" label have printed, so
                // the photo is counted after it loads.
                var detail = _phone.WaitUntil(x => x.Contains("[DistributedTaskDetailTitleLabel]: Photo task of the") && x.Contains(".jpg]"));
                // Assert.Single fails on zero or several jpg labels. The one file name found is
                // kept for the comparison after the loop.
                photos.Add(Assert.Single(Regex.Matches(detail, @"label \[(\S+\.jpg)\]")).Groups[1].Value);
                // The creation stamp must read as two digits, two digits, four digits, then "at"
                // and a two-digit hour and minute on the line after CREATED ON.
                Assert.Matches(@"CREATED ON\n.*: \d\d/\d\d/\d{4} at \d\d:\d\d", detail);
                _phone.Do("back");
                _phone.WaitFor("[TaskCellTitleLabel]");
            }
            // Two different file names show that each task got a separate picture rather than the
            // same one twice.
            Assert.NotEqual(photos[0], photos[1]);

            // The walk's text task, and t-9005, each have an attachments group of their own that holds no photo.
            _phone.Home();
            // The "No due date" section holds the walk's text task and the seeded "Plan the spring
            // campaign" task.
            TapRow("No due date");
            Assert.Contains("Agree the holiday opening hours", _phone.WaitFor("Agree the holiday opening hours"));
            foreach (var title in new[] { "Agree the holiday opening hours", "Plan the spring campaign" })
            {
                TapRow(title);
                // The comments header prints after the attachments section would, so waiting for
                // it means the page has finished loading.
                var detail = _phone.WaitUntil(x => x.Contains("[DistributedTaskDetailTitleLabel]: " + title) && x.Contains("[TaskDetailCommentsHeader]"));
                Assert.DoesNotContain(".jpg]", detail);
                Assert.DoesNotContain("[TaskDetailAttachmentsHeader]", detail);
                // Nor is one served to it later: the pictures of its (empty) attachments group, as the screen asks for them.
                var group = _phone.OnMain(() => (Screen.CurrentPage?.BindingContext as DistributedTaskDetailViewModel)?.TaskDetail?.Parent?.UniqueGuid);
                Assert.False(string.IsNullOrEmpty(group));
                // Calls the attachment service directly with that group and the corporate-task
                // type id. .Result blocks until the returned task finishes.
                var served = _phone.OnMain(() => Locator.Current.GetService<IAttachmentApiService>().GetAttachments(group, AttachmentType.CorporateTask.GetTypeId())).Result;
                Assert.True(served.IsSuccess);
                Assert.Empty(served.Response);
                _phone.Do("back");
                _phone.WaitFor("[TaskCellTitleLabel]");
            }
        }

        /// <summary>
        /// A walk of text tasks is created, edited, submitted, completed and reopened through its
        /// task, force closed and deleted. A second walk is deleted while offline, and the
        /// dashboard's due-today count ends where it began.
        /// </summary>
        [Fact]
        public void AQuickWalkBegunWithTextTasksIsEditedSubmittedForceClosedAndDeleted()
        {
            // The count before anything is created; the last line waits for the dashboard to
            // return to this value.
            var today = Today(_phone.Home());
            Assert.NotEmpty(today);
            _phone.OpenFromMenu("NavigationQuickWalksCell");
            _phone.WaitFor("[QuickWalkListCreateButton]");
            _phone.Do("tap QuickWalkListCreateButton");
            // The first create shows a tip dialog, which must be dismissed before the begin page
            // accepts input.
            var tip = _phone.WaitFor("--- dialog");
            Assert.Contains("Tip | Want to add tasks quickly? Press and hold the button to enter rapid mode.", tip);
            _phone.Do("answer " + FirstChoice(tip));
            // On a phone the icons' grid is padded at its sides by a sixth of the page's width: 60 of 360.
            Assert.Equal(60, _phone.OnMain(() => ((Grid)Screen.CurrentPage.Descendants().First(x => x.AutomationId == "BeginQuickWalkPhotoIcon").Parent).Padding.Left));
            // Typing with no text leaves the title empty, so the text icon raises the
            // required-title dialog instead of opening the text tool.
            _phone.Do("type BeginQuickWalkTitleEntry");
            _phone.Do("tap BeginQuickWalkTextIcon");
            Assert.Contains("A title is required to create a quick walk.", _phone.WaitFor("--- dialog"));
            _phone.Do("answer OK");
            _phone.Do("type BeginQuickWalkTitleEntry Module walk");
            _phone.Do("tap BeginQuickWalkTextIcon");
            AddTextTask("Module walk shelves");
            // Tapping the create page's text image opens the text tool again for a second task on
            // the same walk.
            _phone.Do("tap CreateQuickWalkTextImage");
            AddTextTask("Module walk till rolls");
            _phone.Do("tap CreateQuickWalkCreateButton");
            _phone.WaitFor("[SummaryQuickWalkTextButton]");
            // A third task is added from the summary's own text button, which reopens the create
            // page.
            _phone.Do("tap SummaryQuickWalkTextButton");
            AddTextTask("Module walk window");
            _phone.Do("tap CreateQuickWalkCreateButton");
            var summary = _phone.WaitFor("[SummaryQuickWalkItemTitleLabel_3]");
            Assert.Contains("Module walk shelves", summary);
            Assert.Contains("Module walk window", summary);

            // The toolbar icon on the summary opens the edit popup for the walk's title.
            _phone.Do("tap NavigationBarToolBarItemIcon");
            _phone.WaitFor("[EditQuickWalkTitleEntry]");
            _phone.Do("type EditQuickWalkTitleEntry Module walk, edited");
            _phone.Do("tap PopupBarSave");
            Assert.Contains("[SummaryQuickWalkTitleLabel]: Module walk, edited", _phone.WaitFor("[SummaryQuickWalkTitleLabel]: Module walk, edited"));
            // Taken before submit so the deleted walk's server id can later be compared with the
            // next walk's.
            var deleted = WalkId();
            _phone.Do("tap SummaryQuickWalkSubmitButton");
            _phone.Do("answer " + FirstChoice(_phone.WaitFor("--- dialog")));
            _phone.WaitFor("[SummaryQuickWalkCompleteLabel]");

            // A submitted walk's task row opens the task made for it. Completed there by its assignee, then
            // reopened from it, the walk as served counts it: in the list, which syncs it, and on its summary.
            Assert.Contains("[CorporateTaskDetailTitleLabel]: Module walk shelves", _phone.TapUntil(() => TapRow("Module walk shelves"), x => x.Contains("[CorporateTaskDetailTitleLabel]: Module walk shelves")));
            // The task made for the walk starts with one assignee, none complete.
            Assert.Contains("[CorporateTaskDetailResponsibilityLabel]: 1 assignee (0 complete, 1 open", _phone.WaitFor("1 assignee ("));
            TapRow("Assignees");
            _phone.WaitFor("[CorporateTaskAssigneeListView#0]");
            // "#0" names the first entry of the assignee list; completing it there counts as the
            // assignee's completion.
            _phone.Do("tap CorporateTaskAssigneeListView#0");
            _phone.WaitFor("[DistributedTaskDetailCompleteButton]");
            _phone.Do("tap DistributedTaskDetailCompleteButton");
            _phone.WaitFor("[CorporateTaskAssigneeStatusLabel]: Completed");
            // The second argument has the menu wait until this walk's title prints in the list.
            _phone.OpenFromMenu("NavigationQuickWalksCell", "Module walk, edited");
            // Polls the list until the walk's row counts one completed task. WalkRow returns ""
            // while the row is absent, so the predicate stays false until then.
            Assert.Contains("3 Tasks (2 open, 1 complete)", WalkRow(_phone.WaitUntil(x => WalkRow(x, "Module walk, edited").Contains("1 complete")), "Module walk, edited"));
            TapRow("Module walk, edited");
            // One of three tasks complete prints as 33 on the summary's percentage label.
            Assert.Contains("[SummaryQuickWalkCompleteLabel]: 33", _phone.WaitFor("[SummaryQuickWalkCompleteLabel]: 33"));
            // Reopened from its assignee's page with a comment: sent, not refused as if the task were force closed.
            _phone.TapUntil(() => TapRow("Module walk shelves"), x => x.Contains("[CorporateTaskDetailResponsibilityLabel]: 1 assignee (1 complete"));
            OpenAssignee("Module walk shelves");
            _phone.Do("tap DistributedTaskDetailReopenButton");
            _phone.WaitFor("[NewCommentTextEditor]");
            _phone.Do("type NewCommentTextEditor Module walk shelves restocked late");
            _phone.Do("tap PopupBarSave");
            // WaitFor returns on whichever of the two texts prints first. The absence of the
            // refusal text shows the reopen was accepted.
            Assert.DoesNotContain("Was not reopened", _phone.WaitFor("[DistributedTaskDetailCompleteButton]", "Was not reopened"));
            _phone.OpenFromMenu("NavigationQuickWalksCell", "Module walk, edited");
            Assert.Contains("3 Tasks (3 open)", WalkRow(_phone.WaitUntil(x => WalkRow(x, "Module walk, edited").Contains("3 open")), "Module walk, edited"));
            TapRow("Module walk, edited");
            Assert.Contains("[SummaryQuickWalkCompleteLabel]: 0% COMPLETE", _phone.WaitFor("[SummaryQuickWalkCompleteLabel]: 0%"));

            // The summary opened from the list lets a tap go while it loads; its menu shows once the walk has loaded.
            _phone.WaitFor("[NavigationBarToolBarItemIcon]");
            // The tap is repeated until a dialog prints, because a tap during loading is ignored.
            // The menu's first choice leads to the force-close confirmation checked next.
            _phone.Do("answer " + FirstChoice(_phone.TapUntil(() => _phone.Do("tap NavigationBarToolBarItemIcon"), x => x.Contains("--- dialog"))));
            Assert.Contains("Force close | Tapping OK force closes all tasks of this quick walk.", _phone.WaitFor("--- dialog (confirm)"));
            _phone.Do("answer OK");
            Assert.Contains("[SummaryQuickWalkStatusLabel]: Closed", _phone.WaitFor("[SummaryQuickWalkStatusLabel]: Closed"));
            // Once the force close is sent, the walk as served shows its tasks completed: on its summary and in the list.
            _phone.WaitUntilSent();
            Assert.Contains("[SummaryQuickWalkCompleteLabel]: 100% COMPLETE", _phone.WaitFor("[SummaryQuickWalkCompleteLabel]: 100%"));
            // So are the tasks made from it, as their pages read them: complete, with no Complete task button.
            _phone.TapUntil(() => TapRow("Module walk window"), x => x.Contains("[CorporateTaskDetailTitleLabel]: Module walk window"));
            // After the force close, the task made from the walk reports its one assignee as
            // complete and none open.
            Assert.Contains("1 assignee (1 complete, 0 open", _phone.WaitFor("[CorporateTaskDetailResponsibilityLabel]: 1 assignee (1 complete"));
            var made = OpenAssignee("Module walk window");
            Assert.Contains("COMPLETED BY", made);
            Assert.DoesNotContain("[DistributedTaskDetailCompleteButton]", made);
            _phone.OpenFromMenu("NavigationQuickWalksCell", "Module walk, edited");
            // Polls the list until the served walk shows all three tasks complete; the row must
            // then mention nothing open.
            var row = WalkRow(_phone.WaitUntil(x => WalkRow(x, "Module walk, edited").Contains("3 Tasks (3 complete)")), "Module walk, edited");
            Assert.Contains("3 Tasks (3 complete)", row);
            Assert.DoesNotContain("open", row);

            // Its delete, and the next walk's, track no error.
            var errors = Microsoft.AppCenter.Crashes.Crashes.Errors.Count;
            TapRow("Module walk, edited");
            _phone.WaitFor("[SummaryQuickWalkCompleteLabel]");
            // The summary opened from the list lets a tap go while it loads; its menu shows once the walk has loaded.
            _phone.WaitFor("[NavigationBarToolBarItemIcon]");
            // The menu's first choice starts the delete; the next answer confirms it, and the
            // walk's summary closes back to the list.
            _phone.Do("answer " + FirstChoice(_phone.TapUntil(() => _phone.Do("tap NavigationBarToolBarItemIcon"), x => x.Contains("--- dialog"))));
            _phone.Do("answer OK");
            Assert.Contains("=== QuickWalkListPage", _phone.WaitFor("[QuickWalkListCreateButton]"));

            // New walks cancelled, with a task and without: back on the list each time.
            BeginTextWalk("Module walk, cancelled");
            AddTextTask("Module walk cancelled task");
            // Leaving a new walk that already has a task raises a dialog; its first choice
            // discards the walk and returns to the list.
            TapBarLeft();
            _phone.Do("answer " + FirstChoice(_phone.WaitFor("--- dialog")));
            Assert.Contains("=== QuickWalkListPage", _phone.WaitFor("[QuickWalkListCreateButton]"));
            BeginTextWalk("Module walk, cancelled");
            _phone.WaitFor("[TextCreatorTextEntry]");
            // With no task added, leaving raises no dialog and goes straight back to the list.
            TapBarLeft();
            Assert.Contains("=== QuickWalkListPage", _phone.WaitFor("[QuickWalkListCreateButton]"));

            // The next walk gets an id of its own, not the deleted walk's; it is deleted too, offline: the delete
            // waits in the queue with the walk's state and is sent once the network is back.
            BeginTextWalk("Module walk, second");
            AddTextTask("Module walk second task");
            _phone.Do("tap CreateQuickWalkCreateButton");
            _phone.WaitFor("[SummaryQuickWalkTextButton]");
            var second = WalkId();
            // A new walk must not reuse the deleted walk's id.
            Assert.NotEqual(deleted, second);
            // On the create page the walk's menu is the second toolbar icon, hence the "_2"
            // suffix.
            _phone.WaitFor("[NavigationBarToolBarItemIcon_2]");
            // The deferred-action queue, resolved from Splat, is read directly to check what waits
            // to be sent.
            var queue = Locator.Current.GetService<IDeferredActionService>();
            var network = Path.Combine(AndroidContext.DataFolder, "network");
            // Writing "None" to the data folder's network file takes the app offline for the
            // block. The finally block writes "Internet" back so later tests run online even if an
            // assertion throws.
            File.WriteAllText(network, "None");
            try
            {
                _phone.Do("tap NavigationBarToolBarItemIcon_2");
                _phone.WaitFor("--- dialog");
                // This menu is answered by the delete choice's text, not by its position.
                _phone.Do("answer Delete quick walk");
                _phone.Do("answer OK");
                // The just created walk's delete closes its create page too, back to the list.
                Assert.Contains("=== QuickWalkListPage", _phone.WaitFor("[QuickWalkListCreateButton]"));
                // Reads the queued quick-walk deletes through Task.Run. Single fails unless
                // exactly one of them holds the second walk's id.
                var queued = Task.Run(() => queue.GetAllByStrategyId<QuickWalk>(DeferredActionType.QuickWalkDelete.ToStrategyId())).Result.Single(x => x.NewState.Id == second);
                Assert.Equal("Module walk, second", queued.NewState.Title);
                // The queued delete keeps the walk's full state, with its one task and that task's
                // title.
                Assert.Equal("Module walk second task", Assert.Single(queued.NewState.QuickTasks).Title);
                // A walk begun offline waits as a create whose old state keeps its tasks as saved, not yet set open.
                BeginTextWalk("Module walk, offline");
                AddTextTask("Module walk offline task");
                _phone.Do("tap CreateQuickWalkCreateButton");
                _phone.WaitFor("[SummaryQuickWalkTextButton]");
                var created = Task.Run(() => queue.GetAllByStrategyId<QuickWalk>(DeferredActionType.QuickWalkCreation.ToStrategyId())).Result.Single(x => x.NewState.Title == "Module walk, offline");
                // The new state holds the task as not complete; the old state, checked next, still
                // has it as None.
                Assert.Equal(Services.App.Models.Tasks.QuickTaskStatus.NotComplete, Assert.Single(created.NewState.QuickTasks).Status);
                Assert.Equal(Services.App.Models.Tasks.QuickTaskStatus.None, Assert.Single(created.OldState.QuickTasks).Status);
                // The offline walk is deleted the same way, so that nothing it created remains
                // once the queue is sent.
                _phone.WaitFor("[NavigationBarToolBarItemIcon_2]");
                _phone.Do("tap NavigationBarToolBarItemIcon_2");
                _phone.WaitFor("--- dialog");
                _phone.Do("answer Delete quick walk");
                _phone.Do("answer OK");
                _phone.WaitFor("[QuickWalkListCreateButton]");
            }
            finally
            {
                File.WriteAllText(network, "Internet");
            }
            // Once the network is back, the queue has to drain completely before the server is
            // asked about the second walk.
            _phone.WaitUntilSent();
            Assert.False(_phone.OnMain(queue.HasAnyAction).Result);
            // Asks the server for the ids of walks not closed; the deleted second walk must not be
            // among them.
            var served = _phone.OnMain(() => Locator.Current.GetService<IQuickWalkApiService>().GetAllIds(SynchronizationMode.OnlyNonClosed)).Result;
            Assert.True(served.IsSuccess);
            Assert.DoesNotContain(second, served.Response);
            // The errors collection is enumerated under a lock on itself. Skip(errors) limits the
            // check to errors tracked since the first delete, and none of them may be a
            // NullReferenceException.
            lock (Microsoft.AppCenter.Crashes.Crashes.Errors)
            {
                Assert.Empty(Microsoft.AppCenter.Crashes.Crashes.Errors.Skip(errors).OfType<NullReferenceException>());
            }

            // The list is reopened fresh and waited on for a seeded walk, so neither deleted walk
            // can be hiding behind a stale page.
            var list = _phone.OpenFromMenu("NavigationQuickWalksCell", "Year-end walk, North Region");
            Assert.DoesNotContain("Module walk, edited", list);
            Assert.DoesNotContain("Module walk, second", list);
            // The force closed and deleted walk's tasks are no longer open.
            _phone.Home();
            // Polls the dashboard until today's count matches the starting value, then asserts it.
            Assert.Equal(today, Today(_phone.WaitUntil(x => Today(x) == today)));
        }

        /// <summary>The dashboard's count of open tasks due today.</summary>
        private static string Today(string dashboard)
        {
            // Takes the number on the label just before the "Today" section title. Example: "…]:
            // 4\n  label [DashboardSectionItemTitleLabel]: Today" gives "4"; the result is empty
            // if no such pair prints.
            return Regex.Match(dashboard, @"\]: (\d+)\s*\n\s*label \[DashboardSectionItemTitleLabel\S*\]: Today").Groups[1].Value;
        }

        /// <summary>The quick walk list's row that shows the title, as printed; empty where none does.</summary>
        private static string WalkRow(string screen, string title)
        {
            // Splits the screen at each "item [" and keeps the first chunk holding "]: " + title +
            // newline. The newline stops "Module walk, edited" from matching a longer title that
            // starts the same way.
            return screen.Split("item [").FirstOrDefault(x => x.Contains("]: " + title + "\n")) ?? "";
        }

        /// <summary>The server's id of the quick walk whose summary shows, once it has one.</summary>
        private string WalkId()
        {
            string id = null;
            // Polls until the summary's walk Id parses as a long. The assignment inside the lambda
            // keeps the last value read, which is what gets returned.
            _phone.WaitUntil(_ => long.TryParse(id = _phone.OnMain(() => (Screen.CurrentPage?.BindingContext as SummaryQuickWalkViewModel)?.QuickWalk?.Id), out var _));
            return id;
        }

        /// <summary>From the quick walk list, a new walk begun with the title and its text tool opened.</summary>
        private void BeginTextWalk(string title)
        {
            _phone.Do("tap QuickWalkListCreateButton");
            // The tip dialog can appear before the title entry does, so the returned screen is
            // checked for it and dismissed with OK when present.
            if (_phone.WaitFor("--- dialog", "[BeginQuickWalkTitleEntry]").Contains("--- dialog"))
            {
                _phone.Do("answer OK");
            }
            _phone.WaitFor("[BeginQuickWalkTitleEntry]");
            _phone.Do("type BeginQuickWalkTitleEntry " + title);
            _phone.Do("tap BeginQuickWalkTextIcon");
        }

        /// <summary>
        /// A store visit saved without a receiver is refused with a toast; once a receiver is
        /// chosen it is created, conducted to 100%, completed with today's date and reopened.
        /// </summary>
        [Fact]
        public void AStoreVisitCreatedAfterTheMissingReceiverIsTurnedAwayIsListedConductedCompletedAndReopened()
        {
            var list = _phone.OpenFromMenu("NavigationStoreVisitCell", "Monthly store check");
            Assert.Contains("Safety audit", list);

            _phone.Do("tap StoreVisitListCreateButton");
            _phone.WaitFor("[CreateStoreVisitTypeTag]");
            _phone.Do("tap CreateStoreVisitTypeTag");
            _phone.WaitFor("[SelectorLabelItemNameLabel]");
            TapRow("Safety audit");
            _phone.WaitFor("[CreateStoreVisitTypeTag]");
            _phone.Do("tap CreateStoreVisitLocationTag");
            _phone.WaitFor("[SelectorLabelItemNameLabel]");
            TapRow("Station Road Store");
            _phone.WaitFor("[CreateStoreVisitTypeTag]");
            // Saving before a receiver is picked brings a toast, and the create page stays open.
            _phone.Do("tap PopupBarSave");
            Assert.Contains("--- toast", _phone.WaitFor("--- toast"));

            _phone.Do("tap CreateStoreVisitReceiverSelectedUserTag");
            TapRow("Alice Martin");
            _phone.Do("tap PopupBarSave");
            // The save is accepted only if the list returns without the popup's save button.
            Assert.DoesNotContain("[PopupBarSave]", _phone.WaitFor("[StoreVisitListCreateButton]"));

            // The row tap is retried until the visit's summary shows its conduct button.
            _phone.TapUntil(() => TapRow("Location: Station Road Store"), x => x.Contains("[StoreVisitSummaryConductButton]"));
            _phone.Do("tap StoreVisitSummaryConductButton");
            // The first conduct may show a dialog before the form; the question is waited on only
            // after that is handled.
            var form = _phone.WaitFor("--- dialog", "Are all fire exits free?");
            if (form.Contains("--- dialog"))
            {
                _phone.Do("answer " + FirstChoice(form));
            }
            Assert.Contains("Are all fire exits free?", _phone.WaitUntil(x => x.Contains("[CustomFormsDoneButton]") && x.Contains("Are all fire exits free?")));
            TapRow(": Yes");
            // TapDone leaves the form and checks the summary until it reads 100%.
            _phone.TapDone(x => x.Contains("[StoreVisitSummaryPercentValueLabel]: 100%"));
            // Its one question answered, its section reads complete on the summary and the questions page.
            AllSectionsComplete();
            _phone.Do("tap StoreVisitSummaryCompleteButton");
            // The completion page's date is picked by tapping today's local date printed as
            // "yyyy-MM-dd".
            _phone.Do("tap " + DateTime.Today.ToString("yyyy-MM-dd"));
            _phone.Do("tap StoreVisitCompleteButton");
            Assert.Contains("[StoreVisitSummaryCompleteButton]: Reopen", _phone.TapUntil(() => TapRow("Location: Station Road Store"), x => x.Contains("[StoreVisitSummaryStatusLabel]: Completed")));
            // The same button now reads Reopen, and tapping it returns the visit to InProgress.
            _phone.Do("tap StoreVisitSummaryCompleteButton");
            Assert.Contains("[StoreVisitSummaryCompleteButton]: Complete", _phone.WaitFor("[StoreVisitSummaryStatusLabel]: InProgress"));
            AllSectionsComplete();

            // Checks the summary's all-complete marker and the questions section status, then
            // comes back to the summary so the caller can carry on from it.
            void AllSectionsComplete()
            {
                Assert.Contains("[All_sections_complete]", _phone.WaitFor("[All_sections_complete]"));
                TapRow("[Questions]: Questions");
                Assert.Contains("StatusLabel]: Complete", _phone.WaitFor("[StoreVisitQuestionsSectionItemStatusLabel]: Complete"));
                _phone.Do("back");
                _phone.WaitFor("[StoreVisitSummaryPage]");
            }
        }

        /// <summary>
        /// A task requirement form cannot close with a required question unanswered. Once answered,
        /// its text and choice are kept and shown again.
        /// </summary>
        [Fact]
        public void ATaskRequirementsFormIsTurnedAwayWithoutItsRequiredAnswerThenKeptAndShownAgain()
        {
            _phone.Home();
            TapRow(": Upcoming");
            TapRow("Check the aisle shelves");
            _phone.WaitFor("[TaskDetailRequirementHeader]");
            _phone.Do("tap TaskDetailRequirementHeader");
            TapRow("Fill in the shelf check");
            _phone.WaitFor("[CustomFormsSingleLineValueEntry]");
            _phone.Do("type CustomFormsSingleLineValueEntry Rye bread and oat milk");
            // Done with the required selector still unanswered raises a dialog; answering No keeps
            // the form open.
            Assert.Contains("Not all required questions are answered. Close the form without saving?", _phone.TapDone(x => x.Contains("--- dialog")));
            _phone.Do("answer No");
            TapRow("CustomFormsSelectorItemNameLabel]: No");
            // Done now succeeds, and the requirement row shows a completion note.
            Assert.Contains("Completed on", _phone.TapDone(x => x.Contains("[CustomFormRequirementDescriptionLabel]") && x.Contains("Completed on")));

            TapRow("Fill in the shelf check");
            Assert.Contains("[CustomFormsSingleLineValueEntry]: Rye bread and oat milk", _phone.WaitFor("[CustomFormsSingleLineValueEntry]: Rye"));
            // Reads the stored value of the titled field from the live form view model. It gives
            // null when the current page is another one or the field is absent.
            string Answer() => _phone.OnMain(() => (Screen.CurrentPage?.BindingContext as CustomFormsViewModel)?.FieldsList.FirstOrDefault(x => x.Title == "Are the shelves full?")?.Value);
            // The chosen answer is stored as "1"; the value is polled until it loads.
            _phone.WaitUntil(_ => Answer() == "1");
            Assert.Equal("1", Answer());
            _phone.Do("tap NavigationClose");
            // Closing the form asks for confirmation, answered OK.
            _phone.Do("answer OK");
        }

        /// <summary>
        /// Answering Yes to the damaged-goods question creates a follow-up task. The visit's tasks
        /// page lists it, and the answer and earlier answers show again on a new conduct.
        /// </summary>
        [Fact]
        public void AnAnswerThatAsksForAFollowUpTaskMakesOneThatTheVisitsTasksPageLists()
        {
            ConductMonthlyStoreCheck();

            var lines = _phone.WaitFor("Are there damaged goods?").Split('\n');
            // Starting from the question's own line, finds the first later line that prints "]:
            // Yes".
            var yes = Array.FindIndex(lines, Array.FindIndex(lines, x => x.Contains("Are there damaged goods?")), x => x.Contains("]: Yes"));
            // The line above that answer holds its tap target. Splitting "  tap [X]" on brackets
            // leaves X at index 1.
            _phone.Do("tap " + lines[yes - 1].Split('[', ']')[1]);
            Assert.Contains("This answer requires a follow-up task. Create it now?", _phone.WaitFor("--- dialog"));
            _phone.Do("answer Yes");
            _phone.WaitFor("[CreateTaskTitleEntry]");
            _phone.Do("type CreateTaskTitleEntry Damaged goods in aisle 4");
            // A save tapped while the page still loads is let go (CreateTaskViewModel.Save returns while IsLoading).
            _phone.TapUntil(() => _phone.Do("tap PopupBarSave"), x => x.Contains("[CustomFormsFieldTaskButton_4]: 1"));
            _phone.Do("tap NavigationClose");

            TapRow(": Follow up tasks");
            // The follow-up task's row shows the assignee that the created task was given.
            Assert.Contains("[StoreVisitTasksItemAssignedLabel]: Bob Keller", _phone.WaitFor("Damaged goods in aisle 4"));

            // The answer is kept and shown again, and the earlier visit's answers are offered.
            _phone.Do("back");
            _phone.WaitFor("[StoreVisitSummaryConductButton]");
            _phone.Do("tap StoreVisitSummaryConductButton");
            Assert.Contains("[CustomFormsFieldAnswersLabel]: Previous answers", _phone.WaitFor("[CustomFormsFieldAnswersLabel]: Previous answers"));
            string Answer() => _phone.OnMain(() => (Screen.CurrentPage?.BindingContext as CustomFormsViewModel)?.FieldsList.FirstOrDefault(x => x.Title == "Are there damaged goods?")?.Value);
            // On the new conduct the kept answer is stored as "2".
            _phone.WaitUntil(_ => Answer() == "2");
            Assert.Equal("2", Answer());
            _phone.Do("tap NavigationClose");
        }

        /// <summary>
        /// The Remarks field's previous-answers page lists the answer that the seeded earlier visit
        /// gave.
        /// </summary>
        [Fact]
        public void AVisitFieldsPreviousAnswersListTheEarlierVisitsAnswer()
        {
            ConductMonthlyStoreCheck();
            // The Remarks field's own "Previous answers" link (its row holds no '#', the next row's name does).
            var link = _phone.WaitUntil(x => Regex.IsMatch(x, @"\]: Remarks[^#]*\]: Previous answers"));
            _phone.Do("type CustomFormsMultiLineValueEditor Sticky floor by the tills");
            // The capture takes the tap id that prints just before the Remarks field's own
            // "Previous answers" label.
            _phone.Do("tap " + Regex.Match(link, @"\]: Remarks[^#]*\[(\S+)\]: Previous answers").Groups[1].Value);
            // The page counts as loaded only when the page marker and the earlier remark have both
            // printed.
            var answers = _phone.WaitUntil(x => x.Contains("[PreviousAnswersPage]") && x.Contains("Two price labels missing in aisle 3"));
            Assert.Contains("Two price labels missing in aisle 3", answers);
            _phone.Do("tap PopupBarCancel");
            _phone.Do("tap NavigationClose");
        }

        /// <summary>
        /// Knowledge base categories and topics list; a search that matches nothing shows the
        /// no-data label; an article takes a new comment.
        /// </summary>
        [Fact]
        public void AKnowledgeBasesTopicOpensIntoAnArticleThatTakesACommentAndASearchForNothingFindsNoArticles()
        {
            _phone.OpenFromMenu("NavigationKnowledgeBaseCell");
            var list = _phone.WaitFor("Store Operations");
            Assert.Contains("Company News", list);

            TapRow("Store Operations");
            var topics = _phone.WaitFor("Opening and closing");
            Assert.Contains("Safety", topics);
            // A query with no matching articles; the cross icon clears it again before a topic is
            // opened.
            _phone.Do("type Search_articles zzzz");
            Assert.Contains("[KbTopicListNoDataLabel]", _phone.WaitFor("[KbTopicListNoDataLabel]"));
            _phone.Do("tap search_cross.png");

            TapRow("Opening and closing");
            TapRow("How to open the store");
            Assert.Contains("[KbArticleSectionTitleLabel]: Before 8:00", _phone.WaitFor("[KbArticleSectionTitleLabel]"));
            _phone.Do("tap KbArticleDetailCommentsCount");
            // The add-comment control differs depending on whether the article already has
            // comments. The returned screen decides between the article's add button and the
            // comments page's create button.
            _phone.Do("tap " + (_phone.WaitFor("[KbArticleDetailAddCommentButton]").Contains("[KbArticleDetailAddCommentButton]") ? "KbArticleDetailAddCommentButton" : "CommentsCreateButton"));
            _phone.WaitFor("[NewCommentTextEditor]");
            _phone.Do("type NewCommentTextEditor Keys are in the office safe");
            _phone.Do("tap PopupBarSave");
            // The new comment appears with its author's name as the panel title.
            Assert.Contains("[ImageTitleTextPanelTitleLabel]: Alice Martin", _phone.WaitFor("[ImageTitleTextPanelTitleLabel]: Alice Martin"));
        }

        /// <summary>
        /// Filtering news by category and by creator hides news outside the filter, and a remaining
        /// item opens to its detail.
        /// </summary>
        [Fact]
        public void NewsOfACategoryAndNewsFilteredByACreatorListOnlyTheirItemsAndOneOpens()
        {
            _phone.OpenFromMenu("NavigationNewsCell");
            _phone.WaitFor("Winter campaign starts on Monday");
            // The category picker has no id of its own printed beside its label. Its tap id is
            // taken from the "tap [id]" line just above the category label.
            var categories = Regex.Match(_phone.WaitFor("[NewsListCategoryLabel]"), @"tap \[(\S+)\]\s*\n\s*label \[NewsListCategoryLabel\]").Groups[1].Value;
            _phone.Do("tap " + categories);
            _phone.WaitFor("--- dialog");
            _phone.Do("answer Store Operations");
            Assert.DoesNotContain("Winter campaign starts on Monday", _phone.WaitUntil(x => x.Contains("[NewsListCategoryLabel]: Store Operations") && !x.Contains("Winter campaign starts on Monday")));
            _phone.Do("tap " + categories);
            _phone.WaitFor("--- dialog");
            _phone.Do("answer All categories");
            _phone.WaitFor("Winter campaign starts on Monday");
            _phone.Do("tap " + Regex.Match(_phone.WaitFor("[NewsListFilterLabel]"), @"tap \[(\S+)\]\s*\n\s*label \[NewsListFilterLabel\]").Groups[1].Value);
            var filter = _phone.WaitFor("[NewsFilterApplyButton]");
            // The creator filter is the tap target right above the third panel's title label on
            // the filter page.
            _phone.Do("tap " + Regex.Match(filter, @"tap \[(\S+)\]\s*\n\s*label \[IconTitleTextPanelTitleLabel_3\]").Groups[1].Value);
            TapRow("Bob Keller");
            _phone.Do("tap PopupBarSave");
            _phone.WaitFor("[NewsFilterApplyButton]");
            _phone.Do("tap NewsFilterApplyButton");

            // The list is re-read until the creator's news shows and the other news is gone.
            var list = _phone.WaitUntil(x => x.Contains("Hiring for the holiday season") && !x.Contains("Winter campaign starts on Monday"));
            Assert.DoesNotContain("Winter campaign starts on Monday", list);
            TapRow("Hiring for the holiday season");
            Assert.Contains("[KbArticleDetailNewsTitleLabel]: Hiring for the holiday season", _phone.WaitFor("[KbArticleDetailNewsTitleLabel]"));
        }

        /// <summary>
        /// Opening a feed item lowers the unread count by one; marking all read turns the
        /// dashboard's activity icon back to its plain image.
        /// </summary>
        [Fact]
        public void TheFeedMarksAnOpenedItemReadAndMarkingAllReadClearsTheIconsCount()
        {
            _phone.Home();
            // The dashboard must first show the "new" icon, that is, at least one unread item.
            Assert.Equal("bar_icon_activity_new.png", ActivityIcon("bar_icon_activity_new.png"));
            var feed = string.Empty;
            // Up to three taps on the toolbar icon, each followed by a wait for four notification
            // labels, until the feed page prints.
            for (var tries = 0; tries < 3 && !feed.Contains("[ActivityFeedPage]"); tries++)
            {
                _phone.Do("tap NavigationBarToolBarItemIcon");
                // Label ids may carry a "_n" suffix, so the first label and numbered ones all
                // count.
                feed = _phone.WaitUntil(x => Regex.Matches(x, @"\[ActivityFeedItemNotificationLabel(_\d+)?\]").Count == 4);
            }
            // The screen dump is the assertion's message, so a failed count shows what printed.
            Assert.True(Regex.Matches(feed, @"\[ActivityFeedItemNotificationLabel(_\d+)?\]").Count == 4, feed);
            // The article's and the news' items name their authors, as the article and the news show them.
            Assert.Contains("]: Alice Martin created the article \"How to open the store\"", feed);
            Assert.Contains("]: Alice Martin posted the news \"Winter campaign starts on Monday\"", feed);
            var unread = Unread();

            // TapRow taps the first row holding a notification label.
            TapRow("ActivityFeedItemNotificationLabel");
            // The feed's row names the article too.
            Assert.Contains("[KbArticleDetailNewsTitleLabel]: Winter campaign starts on Monday", _phone.WaitFor("[KbArticleDetailNewsTitleLabel]: Winter campaign starts on Monday"));
            TapBarLeft();
            _phone.WaitFor("[ActivityFeedPage]");
            // Polls until the feed's view model holds one fewer unread item than before.
            _phone.WaitUntil(_ => Unread() == unread - 1);
            Assert.Equal(unread - 1, Unread());

            _phone.Do("tap NavigationBarToolBarItemIcon");
            // The first dialog comes from the feed's menu, and its first choice leads to a second,
            // answered the same way to mark all read.
            _phone.Do("answer " + FirstChoice(_phone.WaitFor("--- dialog")));
            _phone.Do("answer " + FirstChoice(_phone.WaitFor("--- dialog")));
            // The feed closes back to the dashboard it was opened over.
            TapBarLeft();
            Assert.Contains("=== DashboardPage", _phone.WaitFor("[DashboardTitleLabel]"));
            Assert.Equal("bar_icon_activity.png", ActivityIcon("bar_icon_activity.png"));
        }

        /// <summary>The feed's items not yet read, as the open feed page holds them.</summary>
        private int Unread()
        {
            // Counts items whose IsRead is false. Returns -1 when the current page is not the
            // feed, so comparisons fail instead of throwing.
            return _phone.OnMain(() => (Screen.CurrentPage?.BindingContext as ActivityFeedViewModel)?.ActivitySource.Count(x => !x.IsRead) ?? -1);
        }

        /// <summary>Taps the left of the navigation bar: back where the page has it, else the side menu button.</summary>
        private void TapBarLeft()
        {
            // Runs on the main thread. For the first element with the NavigationMenu id, it walks
            // up the parents to the nearest View that has a tap recognizer and fires that
            // recognizer's tap. It then returns whether such a View was found.
            _phone.OnMain(() =>
            {
                foreach (var icon in Screen.CurrentPage?.Descendants().Where(x => x.AutomationId == "NavigationMenu") ?? Enumerable.Empty<Element>())
                {
                    var bar = icon;
                    // The icon itself may carry no recognizer; the tappable area can be any
                    // ancestor.
                    while (bar != null && !(bar is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().Any()))
                    {
                        bar = bar.Parent;
                    }
                    (bar as View)?.GestureRecognizers.OfType<TapGestureRecognizer>().First().SendTapped((View)bar);
                    return bar != null;
                }
                return false;
            });
        }

        /// <summary>The first Monthly store check of the store visit list conducted, up to its form.</summary>
        private void ConductMonthlyStoreCheck()
        {
            // The list must show a monthly check before its first such row is tapped; that tap is
            // repeated until the summary offers Conduct.
            _phone.OpenFromMenu("NavigationStoreVisitCell", "Monthly store check");
            _phone.TapUntil(() => TapRow("Monthly store check"), x => x.Contains("[StoreVisitSummaryConductButton]"));
            _phone.Do("tap StoreVisitSummaryConductButton");
            // A dialog can come before the form; it is dismissed with OK, otherwise the form's
            // damaged-goods question already shows.
            if (_phone.WaitUntil(x => x.Contains("--- dialog") || x.Contains("Are there damaged goods?")).Contains("--- dialog"))
            {
                _phone.Do("answer OK");
            }
        }

        /// <summary>Taps the row (list item or tappable view) that holds the text, by the name the screen gives it.</summary>
        private void TapRow(string text)
        {
            // Waits for the text, then walks up from its first line to the nearest "item [id]:" or
            // "tap [id]" line, which names the row to tap. Without such a line above it, the
            // method throws with the screen attached.
            var lines = _phone.WaitFor(text).Split('\n');
            var at = Array.FindIndex(lines, l => l.Contains(text));
            for (var i = at; i >= 0; i--)
            {
                var row = Regex.Match(lines[i], @"^\s*(?:item \[(\S+)\]:|tap \[(\S+)\])");
                if (row.Success)
                {
                    // Group 1 holds an item id and group 2 a tap id; only one of them matches on a
                    // given line.
                    _phone.Do("tap " + (row.Groups[1].Success ? row.Groups[1].Value : row.Groups[2].Value));
                    return;
                }
            }
            throw new InvalidOperationException($"no row holds '{text}':\n{string.Join("\n", lines)}");
        }

        /// <summary>From a task's page, its one assignee's page once it has loaded; the screen then.</summary>
        private string OpenAssignee(string title)
        {
            TapRow("Assignees");
            _phone.WaitFor("[CorporateTaskAssigneeListView#0]");
            _phone.Do("tap CorporateTaskAssigneeListView#0");
            // Both an open assignee (Complete button) and a completed one (COMPLETED BY) count as
            // loaded, so the helper works before and after completion.
            return _phone.WaitUntil(x => x.Contains("[DistributedTaskDetailTitleLabel]: " + title) && (x.Contains("COMPLETED BY") || x.Contains("[DistributedTaskDetailCompleteButton]")));
        }

        /// <summary>Types a task title into the open text tool and saves it.</summary>
        private void AddTextTask(string title)
        {
            _phone.WaitFor("[TextCreatorTextEntry]");
            _phone.Do("type TextCreatorTextEntry " + title);
            _phone.Do("tap TextCreatorSaveButton");
            // Waiting for the title shows the task was saved to the create page.
            _phone.WaitFor(title);
        }

                /// <summary>
                /// Returns a dialog's first answer from a line like "--- dialog … | answer: OK /
                /// Cancel", which gives "OK". The dialog marker and its answers have to share one
                /// line, and the result is empty when no dialog prints.
                /// </summary>
                private static string FirstChoice(string screen)
        {
            return Regex.Match(screen, @"--- dialog.*\| answer: ([^/\r\n]+?)(?: /|$)", RegexOptions.Multiline).Groups[1].Value.Trim();
        }

        /// <summary>The dashboard's activity icon as the app sets it from the server's count of unread items.</summary>
        private string ActivityIcon(string expected)
        {
            // Polls the current page's toolbar every 300 ms for up to 60 seconds, until the item
            // whose image starts with "bar_icon_activity" shows the expected image. The last value
            // read is returned even on timeout, so the caller's assert reports it.
            var end = DateTime.UtcNow.AddSeconds(60);
            string source = null;
            while (DateTime.UtcNow < end && (source = _phone.OnMain(() =>
                (Screen.CurrentPage?.BindingContext as BaseViewModel)?.ToolbarItems.FirstOrDefault(x => x.Source?.StartsWith("bar_icon_activity") == true)?.Source)) != expected)
            {
                System.Threading.Thread.Sleep(300);
            }
            return source;
        }
    }
}
