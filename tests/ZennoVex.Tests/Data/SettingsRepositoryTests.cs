/*
 * Checks that an AppSettingsData inserted through IAppSettingsRepository is read back both by
 * GetAll for its user and by Get for its id.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Splat;
using Xunit;
using ZennoVex.Services.Data;
using ZennoVex.Services.Data.Models.Settings;
using ZennoVex.Services.Data.Repositories.Settings;

namespace ZennoVex.Tests.Data
{
    public class SettingsRepositoryTests
    {
        [Fact]
        public async Task SettingWrittenThroughRepositoryIsReadBack()
        {
            RepositoryDependencyInjectionRegistry.PrimaryRegistration();
            var repository = Locator.Current.GetService<IAppSettingsRepository>();
            // A new user id each run lets Assert.Single hold even if earlier runs left settings in
            // the store.
            var userId = Guid.NewGuid().ToString();
            var id = userId + "Domain";

            await repository.Insert(new AppSettingsData { Id = id, UserId = userId, ParamValue = "acme" });

            var stored = await repository.GetAll(userId);
            Assert.Equal("acme", Assert.Single(stored).ParamValue);
            Assert.Equal(userId, (await repository.Get(id)).UserId);
        }
    }
}
