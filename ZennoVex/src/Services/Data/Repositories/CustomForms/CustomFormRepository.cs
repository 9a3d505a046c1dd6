/*
 * Reads custom form records whose stored id is a form id joined to the form type. Type-aware
 * overloads build that key and pass it to the inherited lookups. GetByGuid and GetByFormId load
 * all matches and keep the first.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZennoVex.Models.CustomForms;
using ZennoVex.Services.Data.Models.CustomForms;

namespace ZennoVex.Services.Data.Repositories.CustomForms
{
    internal class CustomFormRepository : DeferrableRepository<CustomFormData>, ICustomFormRepository
    {
        public async Task<IList<CustomFormData>> GetAllByIdsIn(IEnumerable<string> ids, CustomFormType type)
        {
            // Each id gets type.ToString() appended, so the keys match the stored composite ids.
            return await GetAllByIdsIn(ids.Select(x => x + type.ToString()));
        }

        public Task<CustomFormData> Get(string id, CustomFormType type)
        {
            return Get(id + type.ToString());
        }

        public async Task<CustomFormData> GetByGuid(string guid)
        {
            // All records with this Guid are loaded before the first is taken. If none match, null
            // is returned.
            return (await GetAll(x => x.Guid == guid)).FirstOrDefault();
        }

        public async Task<CustomFormData> GetByFormId(string formId)
        {
            return (await GetAll(x => x.FormGuid == formId)).FirstOrDefault();
        }
    }
}
