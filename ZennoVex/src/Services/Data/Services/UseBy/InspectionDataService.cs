/*
 * Inspection data service that adds a check for whether an inspection exists on a date, answering
 * true whenever the repository returns a record for that date.
 */
using System;
using System.Threading.Tasks;
using ZennoVex.Services.App.Models.UseBy;
using ZennoVex.Services.Data.Models.UseBy;
using ZennoVex.Services.Data.Repositories.UseBy;

namespace ZennoVex.Services.Data.Services.UseBy
{
    internal class InspectionDataService : DataService<Inspection, InspectionData>, IInspectionDataService
    {
        private new IInspectionRepository Repository => (IInspectionRepository)base.Repository;

        public InspectionDataService(IInspectionRepository inspectionRepository) : base(inspectionRepository) { }

        public async Task<bool> IsExist(DateTime date)
        {
            return (await Repository.GetByDate(date) != null ? true : false);
        }
    }
}
