/*
 * Declares an empty class with no members and only a parameterless constructor.
 */
namespace ZennoVex.Services.Api.Networking
{
    public class DeferredActionMetaInfo
    {
        public DeferredActionMetaInfo()
        {
        }
    }
}
