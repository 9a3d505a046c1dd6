using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.Data.Models.Common;

namespace ZennoVex.Services.Data.Services.Common
{
    /// <summary>
    /// Data service for distribution departments.
    /// </summary>
    public interface IDistributionDepartmentDataService : IDataService<DistributionDepartment, DistributionDepartmentData>
    {
    }
}
