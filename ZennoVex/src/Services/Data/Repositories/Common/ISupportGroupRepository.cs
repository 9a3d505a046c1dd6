using ZennoVex.Services.Data.Models.Common;

namespace ZennoVex.Services.Data.Repositories.Common
{
    /// <summary>
    /// Repository for support groups.
    /// </summary>
    public interface ISupportGroupRepository : IRepository<SupportGroupData>
    {
    }
}
