using ZennoVex.Services.Data.Models.Common;

namespace ZennoVex.Services.Data.Repositories.Common
{
    /// <summary>
    /// Repository for corporate departments.
    /// </summary>
    public interface ICorporateDepartmentRepository : IRepository<CorporateDepartmentData>
    {
    }
}
