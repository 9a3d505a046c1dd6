namespace ZennoVex.Services.App.Services.Settings
{
    /// <summary>
    /// App-wide key-value store, kept apart from the per-user settings.
    /// </summary>
    public interface IAppKeyValueService : IKeyValueService
    {
    }
}
