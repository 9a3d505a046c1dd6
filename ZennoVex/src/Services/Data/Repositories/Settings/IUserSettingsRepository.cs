namespace ZennoVex.Services.Data.Repositories.Settings
{
    /// <summary>
    /// Settings repository over the per-user data realm.
    /// </summary>
    public interface IUserSettingsRepository : IAppSettingsRepository
    {
    }
}
