/*
 * Declares the deferrable data service between CustomForm and CustomFormData, with lookups by id
 * and CustomFormType, by id set and type, and by two kinds of guid.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Models.CustomForms;
using ZennoVex.Services.App.Models.CustomForms;
using ZennoVex.Services.Data.DataSet;
using ZennoVex.Services.Data.Models.CustomForms;

namespace ZennoVex.Services.Data.Services.CustomForms
{
    public interface ICustomFormDataService : IDeferrableDataService<CustomForm, CustomFormData>
    {
        Task<IList<CustomForm>> GetAllByIds(IEnumerable<string> ids, CustomFormType type);

        /// <summary>
        /// Overloads the inherited Get by id with a required CustomFormType.
        /// </summary>
        Task<CustomForm> Get(string id, CustomFormType type);

        Task<CustomForm> GetByGuid(string guid);

        Task<CustomForm> GetByFormGuid(string formId);
    }
}
