/*
 * Repository for distribution department records, adding nothing to the base Repository.
 */
using ZennoVex.Services.Data.Models.Common;

namespace ZennoVex.Services.Data.Repositories.Common
{
    internal class DistributionDepartmentRepository : Repository<DistributionDepartmentData>, IDistributionDepartmentRepository
    {
    }
}
