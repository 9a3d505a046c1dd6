namespace ZennoVex.Services.App.Strategies
{
    /// <summary>
    /// Marks a matcher that finds the deferred actions related to an entity.
    /// </summary>
    public interface IMatcher
    {
    }
}
