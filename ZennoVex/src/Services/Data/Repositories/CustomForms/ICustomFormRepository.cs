/*
 * Custom form lookups by id and CustomFormType, by guid and by form id.
 */
namespace ZennoVex.Services.Data.Repositories.CustomForms
{
    using ZennoVex.Models.CustomForms;
    using ZennoVex.Services.Data.Models.CustomForms;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    public interface ICustomFormRepository : IDeferrableRepository<CustomFormData>
    {
        /// <summary>
        /// Filters by a set of ids and one CustomFormType together.
        /// </summary>
        Task<IList<CustomFormData>> GetAllByIdsIn(IEnumerable<string> ids, CustomFormType type);

        Task<CustomFormData> Get(string id, CustomFormType type);

        Task<CustomFormData> GetByGuid(string guid);

        Task<CustomFormData> GetByFormId(string formId);
    }
}
