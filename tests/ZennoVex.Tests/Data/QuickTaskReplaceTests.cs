/*
 * Checks, with the repository and data service taken from the Splat registrations, that replacing
 * a quick walk's non-local tasks with the server's empty list deletes the stored server task and
 * keeps the one marked IsLocal.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Splat;
using Xunit;
using ZennoVex.Services.App.Models.Tasks;
using ZennoVex.Services.Data;
using ZennoVex.Services.Data.Models.Tasks;
using ZennoVex.Services.Data.Repositories.Tasks;
using ZennoVex.Services.Data.Services.Tasks;
using ZennoVex.Services.Mappers;

namespace ZennoVex.Tests.Data
{
    public class QuickTaskReplaceTests
    {
        [Fact]
        public async Task AWalkThatTheServerSendsWithoutTasksKeepsTheOnesMadeOnTheDevice()
        {
            RepositoryDependencyInjectionRegistry.Registration();
            DataServiceDependencyInjectionRegistry.Registration();
            if (Locator.Current.GetService<IDataMapper>() == null)
            {
                // No app has started in this run: a mapper without maps carries an empty list.
                Locator.CurrentMutable.RegisterConstant(new DataMapper(), typeof(IDataMapper));
            }
            var repository = Locator.Current.GetService<IQuickTaskRepository>();
            // A new walk id each run keeps these rows apart from any others in the same store, so
            // GetAllByQuickWalkId sees only this test's tasks.
            var walkId = Guid.NewGuid().ToString();

            await repository.InsertAll(new[]
            {
                new QuickTaskData { Id = walkId + "-local", QuickWalkId = walkId, Title = "made on the device", IsLocal = true },
                new QuickTaskData { Id = walkId + "-old", QuickWalkId = walkId, Title = "no longer on the server" }
            });

            // The empty array is the server's task list for the walk.
            await Locator.Current.GetService<IQuickTaskDataService>().ReplaceAllNonLocalQuickWalkTasks(Array.Empty<QuickTask>(), walkId);

            var titles = (await repository.GetAllByQuickWalkId(walkId)).Select(x => x.Title);
            // Only the local task's title may remain.
            Assert.Equal(new[] { "made on the device" }, titles);
        }
    }
}
