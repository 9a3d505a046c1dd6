using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.Data.Models.Common;

namespace ZennoVex.Services.Data.Services.Common
{
    /// <summary>
    /// Data service for corporate departments.
    /// </summary>
    public interface ICorporateDepartmentDataService : IDataService<CorporateDepartment, CorporateDepartmentData>
    {
    }
}
