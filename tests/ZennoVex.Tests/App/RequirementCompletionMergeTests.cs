/*
 * Checks RequirementCompletionStrategy.MergeServerState when the server still reports as not
 * completed a requirement that a pending deferred action completed on the device.
 */
using System.Threading.Tasks;
using Xunit;
using ZennoVex.Services.App.Models.DeferredActions;
using ZennoVex.Services.App.Models.Tasks.Requirements;
using ZennoVex.Services.App.Strategies.Tasks.Requirements;

namespace ZennoVex.Tests.App
{
    public class RequirementCompletionMergeTests
    {
        [Fact]
        public async Task ACompletionTheServerHasNotSeenYetStaysAndItsUndoStillReopens()
        {
            var strategy = new RequirementCompletionStrategy(DeferredActionType.RequirementCompletion);
            var action = new DeferredAction<Requirement>
            {
                OldState = new Requirement { Id = "r1", Status = RequirementStatus.NotCompleted },
                NewState = new Requirement { Id = "r1", Status = RequirementStatus.Completed }
            };
            var server = new Requirement { Id = "r1", Status = RequirementStatus.NotCompleted };

            // The merge must write the pending Completed onto the server's copy, while the action
            // keeps NotCompleted as its old state, the one an undo returns to.
            await strategy.MergeServerState(action, server);

            Assert.Equal(RequirementStatus.Completed, server.Status);
            Assert.Equal(RequirementStatus.Completed, action.NewState.Status);
            Assert.Equal(RequirementStatus.NotCompleted, action.OldState.Status);
        }
    }
}
