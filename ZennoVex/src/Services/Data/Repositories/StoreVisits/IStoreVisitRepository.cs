/*
 * Joins the deferrable and plain repository contracts for StoreVisitData, adding a query filtered
 * by StoreVisitsDisplayingOptions and one that returns only the stored ids as strings.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Services.App.Models.StoreVisits;
using ZennoVex.Services.Data.Models.StoreVisits;

namespace ZennoVex.Services.Data.Repositories.StoreVisits
{
    public interface IStoreVisitRepository : IDeferrableRepository<StoreVisitData>, IRepository<StoreVisitData>
    {
        Task<IList<StoreVisitData>> GetAll(StoreVisitsDisplayingOptions displayingOptions);
        Task<IList<string>> GetAllIds();
    }
}
