using Splat;

namespace ZennoVex.Services.App.Resolver
{
    /// <summary>
    /// Resolves services registered with the Splat locator, optionally by contract.
    /// </summary>
    public static class ResolverContainer
    {
        public static T Resolve<T>(string contract = null)
        {
            return Locator.Current.GetService<T>(contract);
        }
    }
}
