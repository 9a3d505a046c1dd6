/*
 * Fetches the inspection settings from the API service through the shared CallApiAsync wrapper and
 * returns whatever that wrapper yields.
 */
using System.Threading.Tasks;
using ZennoVex.Services.Api.Services.UseBy;
using ZennoVex.Services.App.Models.UseBy;
using ZennoVex.Services.Data.Services.UseBy;

namespace ZennoVex.Services.App.Services.UseBy
{
    internal partial class InspectionService
    {
        public async Task<Models.UseBy.Settings> GetSettings()
        {
            return await CallApiAsync(async () =>
                await ApiService.GetSettings(), null, true);
        }
    }
}
