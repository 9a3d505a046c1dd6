/*
 * Declares inspection storage on IDataService, adding one bool query that takes a DateTime.
 */
using System;
using System.Threading.Tasks;
using ZennoVex.Services.App.Models.UseBy;
using ZennoVex.Services.Data.Models.UseBy;

namespace ZennoVex.Services.Data.Services.UseBy
{
    public interface IInspectionDataService : IDataService<Inspection, InspectionData>
    {
        Task<bool> IsExist(DateTime date);
    }
}
