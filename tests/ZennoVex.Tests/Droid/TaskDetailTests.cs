using System;
using System.Linq;
using System.Threading;
using Splat;
using Xunit;
using ZennoVex.Services.Navigation;
using ZennoVex.ViewModels.BaseViewModels;
using ZennoVex.ViewModels.Comments;
using ZennoVex.ViewModels.Tasks.CorporateTasks.CorporateTaskDetail;
using ZennoVex.ViewModels.Tasks.DistributedTasks.DistributedTaskDetail;
using ZennoVex.ViewModels.Tasks.StoreVisitTask;
using ZennoVex.ViewModels.Tasks.ValidationTask.ValidationTaskSummary;

namespace ZennoVex.Tests.Droid
{
    /// <summary>
    /// The seed's tasks opened as the task boards open them (the app's navigation with the task's
    /// id), then driven through their screens.
    /// </summary>
    [Collection("Phone")]
    public class TaskDetailTests
    {
        private readonly PhoneFixture _phone;

        public TaskDetailTests(PhoneFixture phone)
        {
            _phone = phone;
        }

        private TViewModel Open<TViewModel>(object id, Action<TViewModel> init = null) where TViewModel : BaseViewModel
        {
            _phone.Home();
            var opened = _phone.OnMain(() => Locator.Current.GetService<INavigationService>().OpenAsync(id, init));
            return opened.Wait(TimeSpan.FromSeconds(30)) ? opened.Result : throw new TimeoutException();
        }

        private void Until(Func<bool> done)
        {
            var end = DateTime.UtcNow.AddSeconds(30);
            while (!_phone.OnMain(done) && DateTime.UtcNow < end)
            {
                Thread.Sleep(200);
            }
        }

        [Fact]
        public void ADistributedTaskShowsItsDetailAndMarkingAllSubtasksCompleteKeepsThem()
        {
            var detail = Open<DistributedTaskDetailViewModel>("9002");
            var screen = _phone.WaitFor("1 Left to complete (2 total)");
            Assert.Contains("Count every register at closing", screen);
            Assert.Contains("2 Left to complete (2 total)", screen);

            // The task's options (one subtask has no role), as the toolbar's menu button shows them.
            Until(() => detail.ToolbarItems.Any(x => x.ItemAutomationId == "ToolbarButtonItemMore"));
            _phone.OnMain(() => { detail.ToolbarItems.First(x => x.ItemAutomationId == "ToolbarButtonItemMore").OnTap(); return 0; });
            Assert.Contains("Mark all subtasks complete", _phone.WaitFor("--- dialog"));
            _phone.Do("answer Mark all subtasks complete");
            _phone.WaitFor("answer: OK");
            _phone.Do("answer OK");
            Assert.Contains("All complete (2 total)", _phone.WaitFor("All complete"));
        }

        [Fact]
        public void AQuestionAskedOnATaskIsTurnedAwayEmptyThenShowsInItsSupportMessages()
        {
            var detail = Open<DistributedTaskDetailViewModel>("9003");
            _phone.WaitFor("Walk every fire exit");
            _phone.OnMain(() => { detail.OpenTicketCommand.Execute(null); return 0; });
            _phone.WaitFor("[AskQuestionQuestionEditor]");

            // Saved empty (the page's save), the app asks for the required fields.
            var ask = _phone.OnMain(() => (ZennoVex.ViewModels.Tasks.DistributedTasks.DistributedTaskDetail.TicketIntegration.AskQuestionViewModel)ZennoVex.Device.Screen.CurrentPage.BindingContext);
            _phone.OnMain(() => ask.Save());
            Assert.Contains("Required fields", _phone.WaitFor("--- dialog"));
            _phone.Do("answer OK");
            _phone.Do("type AskQuestionSubjectEditor Exit 2 is blocked");
            _phone.Do("type AskQuestionQuestionEditor Who moves the pallets?");
            _phone.OnMain(() => ask.Save());
            Until(() => detail.TaskDetail?.TicketId > 0);

            // Asked once, the same action opens the support messages of its ticket.
            _phone.OnMain(() => { detail.OpenTicketCommand.Execute(null); return 0; });
            var screen = _phone.WaitFor("SupportMessagesCommentsHeaderRequesterLabel]: Alice Martin");
            Assert.Contains("[SupportMessagesPage]", screen);
            _phone.Do("tap PopupBarCancel");
        }

        [Fact]
        public void ACorporateTaskShowsItsDetailIsForceClosedAndReopened()
        {
            var detail = Open<CorporateTaskDetailViewModel>("9101");
            var screen = _phone.WaitFor("Dress both windows");
            Assert.Contains("Set up the Christmas windows", screen);
            Until(() => detail.ToolbarItems.Any(x => x.ItemAutomationId == "ToolbarButtonItemMore"));
            _phone.OnMain(() => { detail.ToolbarItems.First(x => x.ItemAutomationId == "ToolbarButtonItemMore").OnTap(); return 0; });
            Assert.Contains("answer: Force close / Edit / Delete / Cancel", _phone.WaitFor("--- dialog"));
            _phone.Do("answer Force close");
            Assert.Contains("Force close confirm", _phone.WaitFor("--- dialog"));
            _phone.Do("answer Yes");

            // Closed, it offers to be reopened instead.
            Thread.Sleep(1000);
            Until(() => detail.ToolbarItems.Any(x => x.ItemAutomationId == "ToolbarButtonItemMore"));
            _phone.OnMain(() => { detail.ToolbarItems.First(x => x.ItemAutomationId == "ToolbarButtonItemMore").OnTap(); return 0; });
            Assert.Contains("answer: Reopen task / Delete / Cancel", _phone.WaitFor("--- dialog"));
            _phone.Do("answer Reopen task");
            Assert.Contains("Reopen and notify", _phone.WaitFor("--- dialog (actionsheet):  |"));
            _phone.Do("answer Dont notify");
            detail = Open<CorporateTaskDetailViewModel>("9101");
            _phone.WaitFor("Dress both windows");
            Until(() => detail.ToolbarItems.Any(x => x.ItemAutomationId == "ToolbarButtonItemMore"));
            _phone.OnMain(() => { detail.ToolbarItems.First(x => x.ItemAutomationId == "ToolbarButtonItemMore").OnTap(); return 0; });
            Assert.Contains("answer: Force close / Edit / Delete / Cancel", _phone.WaitFor("--- dialog"));
            _phone.Do("answer Cancel");
        }

        [Fact]
        public void AValidationTaskListsItsLocationsAndValidatingOneMovesItToValidated()
        {
            var summary = Open<ValidationTaskSummaryViewModel>(9201);
            Until(() => summary.ReadyToValidateItems?.Count > 0);
            Assert.Equal("Harbour Street Store", summary.ReadyToValidateItems.Single().LocationName);
            Assert.Equal("Market Square Store", summary.NotReadyToValidateItems.Single().LocationName);

            // A swipe's validate item, then its undo.
            _phone.OnMain(() => { summary.ValidateTaskCommand.Execute(summary.ReadyToValidateItems.Single()); return 0; });
            Until(() => summary.ValidatedItems?.Count == 1);
            Assert.Equal("Harbour Street Store", summary.ValidatedItems.Single().LocationName);
            _phone.OnMain(() => { summary.UndoValidateTaskCommand.Execute(summary.ValidatedItems.Single()); return 0; });
            Until(() => summary.ReadyToValidateItems?.Count == 1);
            Assert.Empty(summary.ValidatedItems);
        }

        [Fact]
        public void AStoreVisitTaskShowsItsVisitAndConductsOne()
        {
            var task = Open<StoreVisitTaskViewModel>("9302");
            var screen = _phone.WaitFor("[StoreVisitTaskConductButton]");
            Assert.Contains("Safety audit at Market Square", screen);

            // Conducting one makes a visit of the task's type at its store, linked to the task.
            _phone.Do("tap StoreVisitTaskConductButton");
            _phone.WaitFor("StoreVisitDetail");
            Open<StoreVisitTaskViewModel>("9302");
            screen = _phone.WaitFor("[StoreVisitTaskTitleLabel]");
            Assert.Contains("Market Square Store", screen);
            Assert.DoesNotContain("[StoreVisitTaskConductButton]", screen);
        }

        [Fact]
        public void WorkEffortIsAddedAndTheTaskRatedFromItsRequirementRows()
        {
            var detail = Open<DistributedTaskDetailViewModel>("9001");
            Until(() => detail.Requirements?.OfType<ZennoVex.Models.Tasks.Requirements.ActualWorkEffortRequirementVm>().Any() == true);
            _phone.OnMain(() => { detail.RequirementSelect(detail.Requirements.OfType<ZennoVex.Models.Tasks.Requirements.ActualWorkEffortRequirementVm>().First()); return 0; });
            var screen = _phone.WaitFor("[WorkEffortPageSaveButton]");
            Assert.Contains("[WorkEffortViewMinutesEntry]", screen);
            _phone.Do("type WorkEffortViewHoursEntry 1");
            _phone.Do("type WorkEffortViewMinutesEntry 30");
            _phone.Do("tap WorkEffortPageSaveButton");
            Assert.Contains("--- toast: Successful", _phone.WaitFor("--- toast"));

            detail = Open<DistributedTaskDetailViewModel>("9001");
            Assert.Contains("2 Left to complete (3 total)", _phone.WaitFor("(3 total)"));
            Until(() => detail.Requirements?.OfType<ZennoVex.Models.Tasks.Requirements.QualityRatingRequirementVm>().Any() == true);
            _phone.OnMain(() => { detail.RequirementSelect(detail.Requirements.OfType<ZennoVex.Models.Tasks.Requirements.QualityRatingRequirementVm>().First()); return 0; });
            Assert.Contains("0 Stars", _phone.WaitFor("[RatingPageSaveButton]"));

            // Four stars, as a tap on the fourth star sets them.
            _phone.OnMain(() => ((ZennoVex.ViewModels.Tasks.TaskDetails.Rating.RatingViewModel)ZennoVex.Device.Screen.CurrentPage.BindingContext).RatingValue = 4);
            _phone.Do("tap RatingPageSaveButton");
            Open<DistributedTaskDetailViewModel>("9001");
            Assert.Contains("1 Left to complete (3 total)", _phone.WaitFor("1 Left to complete (3"));
        }

        [Fact]
        public void TheCommentsOfATaskAreListedAndANewOneIsKept()
        {
            var comments = Open<CommentViewModel>(null, vm =>
            {
                vm.CommentType = ZennoVex.Services.App.Models.Common.CommentType.DistributedTask;
                vm.Id = "9001";
            });
            Until(() => comments.Comments?.Count > 0);
            Assert.Contains("[CommentPage]", _phone.WaitFor("[CommentsCreateButton]"));
            Assert.Equal(new[] { "The winter kit is in the stock room.", "Thanks, I start tomorrow." }, comments.Comments.Select(x => x.Text).OrderByDescending(x => x.Length));

            _phone.Do("tap CommentsCreateButton");
            _phone.WaitFor("[NewCommentTextEditor]");
            _phone.Do("type NewCommentTextEditor The display is done.");
            _phone.Do("tap NewCommentPhotoButton");
            Assert.Contains("answer: Camera / Gallery / Cancel", _phone.WaitFor("--- dialog"));
            _phone.Do("answer Cancel");
            _phone.Do("tap PopupBarSave");
            Until(() => comments.Comments?.Count == 3);
            Assert.Contains("The display is done.", comments.Comments.Select(x => x.Text));
        }
    }
}
