/*
 * Checks ISubtaskRepository.ReplaceAll: given the stored subtasks and a new list, the task ends
 * with exactly the new list, a row with a matching id overwritten and a row missing from the list
 * deleted.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Splat;
using Xunit;
using ZennoVex.Services.Data;
using ZennoVex.Services.Data.Models.Tasks;
using ZennoVex.Services.Data.Repositories.Tasks;

namespace ZennoVex.Tests.Data
{
    public class SubtaskReplaceTests
    {
        [Fact]
        public async Task ReplacingTaskSubtasksDropsTheOnesNoLongerSent()
        {
            RepositoryDependencyInjectionRegistry.Registration();
            var repository = Locator.Current.GetService<ISubtaskRepository>();
            // A fresh task id keeps these subtasks apart from any others stored.
            var taskId = Guid.NewGuid().ToString();

            await repository.InsertAll(new[]
            {
                new SubtaskData { Id = taskId + "-a", TaskId = taskId, Title = "old a" },
                new SubtaskData { Id = taskId + "-b", TaskId = taskId, Title = "old b" }
            });
            var current = await repository.GetAllByTaskId(taskId);

            // Trace: a and b are stored and b and c are sent; a goes, b's title becomes "new b"
            // and c is added, so the sorted titles read "new b", "new c".
            await repository.ReplaceAll(current, new[]
            {
                new SubtaskData { Id = taskId + "-b", TaskId = taskId, Title = "new b" },
                new SubtaskData { Id = taskId + "-c", TaskId = taskId, Title = "new c" }
            });

            var titles = (await repository.GetAllByTaskId(taskId)).Select(x => x.Title).OrderBy(x => x);
            Assert.Equal(new[] { "new b", "new c" }, titles);
        }
    }
}
