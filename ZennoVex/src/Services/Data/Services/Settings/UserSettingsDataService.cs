/*
 * Reuses the app settings service unchanged for user settings. IUserSettingsRepository must
 * convert to IAppSettingsRepository for the base constructor, so the base repository cast holds.
 */
using ZennoVex.Services.App.Models.Settings;
using ZennoVex.Services.Data.DataSet;
using ZennoVex.Services.Data.Models.Settings;
using ZennoVex.Services.Data.Repositories.Settings;

namespace ZennoVex.Services.Data.Services.Settings
{
    internal class UserSettingsDataService : AppSettingsDataService, IUserSettingsDataService
    {
        public UserSettingsDataService(IUserSettingsRepository repository) : base(repository)
        { }
    }
}
