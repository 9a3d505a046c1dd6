namespace ZennoVex.Services.App.Services
{
    /// <summary>
    /// Marks an app service.
    /// </summary>
    public interface IService
    {
    }
}
