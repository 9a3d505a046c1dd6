namespace ZennoVex.Services.Data.Services.Settings
{
    /// <summary>
    /// Key-value settings kept per user.
    /// </summary>
    public interface IUserSettingsDataService : IAppSettingsDataService
    {
    }
}
