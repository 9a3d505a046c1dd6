/*
 * Extends IRepository for InspectionData with a single asynchronous lookup keyed by a DateTime.
 */
using System;
using System.Threading.Tasks;
using ZennoVex.Services.Data.Models.UseBy;

namespace ZennoVex.Services.Data.Repositories.UseBy
{
    public interface IInspectionRepository : IRepository<InspectionData>
    {
        Task<InspectionData> GetByDate(DateTime date);
    }
}
