/*
 * Returns the first inspection, in GetAll order, whose due time is later than the given date. Any
 * error is tracked and null is returned.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ZennoVex.Extensions;
using ZennoVex.Services.Data.Models.UseBy;

namespace ZennoVex.Services.Data.Repositories.UseBy
{
	internal class InspectionRepository : Repository<InspectionData>, IInspectionRepository
	{
		public async Task<InspectionData> GetByDate(DateTime date)
		{
			try
			{
				var data = await GetAll();

				return data?.FirstOrDefault(x => x.DueDateTime > date);
			}
			catch (Exception ex)
			{
				ex.TrackError();
			}

			return null;
		}
	}
}
