using ZennoVex.Services.Data.Models.Common;

namespace ZennoVex.Services.Data.Repositories.Common
{
    /// <summary>
    /// Repository for distribution departments.
    /// </summary>
    public interface IDistributionDepartmentRepository : IRepository<DistributionDepartmentData>
    {
    }
}
