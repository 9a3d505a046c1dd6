/*
 * Converts CustomForm app models to and from CustomFormData through ICustomFormRepository. Form
 * lookups take a CustomFormType alongside the id. The single-form getters run the repository call
 * through ExecuteAndMapOne, report any exception with TrackError and rethrow it with its original
 * stack trace. Get(domain) is overridden to use the typed lookup. The post-insert step is replaced
 * with a no-op.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using AutoMapper;
using ZennoVex.Extensions;
using ZennoVex.Models.CustomForms;
using ZennoVex.Services.App.Models.CustomForms;
using ZennoVex.Services.App.Models.DeferredActions.CustomStates;
using ZennoVex.Services.Data.Models.CustomForms;
using ZennoVex.Services.Data.Repositories.CustomForms;

namespace ZennoVex.Services.Data.Services.CustomForms
{
    internal class CustomFormDataService : DeferrableDataService<CustomForm, CustomFormData>, ICustomFormDataService
    {
        protected new ICustomFormRepository Repository => (ICustomFormRepository) base.Repository;

        public CustomFormDataService(ICustomFormRepository customFormRepository) : base(customFormRepository)
        {
        }

        /// <summary>
        /// The form type narrows the repository query as well as the id list.
        /// </summary>
        public async Task<IList<CustomForm>> GetAllByIds(IEnumerable<string> ids, CustomFormType type)
        {
            var data = await Repository.GetAllByIdsIn(ids, type);

            return MapToEntitiesList(data);
        }

        public async Task<CustomForm> Get(string id, CustomFormType type)
        {
            try
            {
                return await ExecuteAndMapOne(async () => await Repository.Get(id, type));
            }
            catch (System.Exception e)
            {
                e.TrackError();
                throw;
            }
        }

        public async Task<CustomForm> GetByGuid(string guid)
        {
            try
            {
                return await ExecuteAndMapOne(async () => await Repository.GetByGuid(guid));
            }
            catch (System.Exception e)
            {
                e.TrackError();
                throw;
            }
        }

        /// <summary>
        /// The formId argument is passed to the repository's GetByFormId lookup.
        /// </summary>
        public async Task<CustomForm> GetByFormGuid(string formId)
        {
            try
            {
                return await ExecuteAndMapOne(async () => await Repository.GetByFormId(formId));
            }
            catch (System.Exception e)
            {
                e.TrackError();
                throw;
            }
        }

        /// <summary>
        /// Completes at once, so nothing runs after an insert for custom forms.
        /// </summary>
        protected override Task OnPostInsert(CustomForm entity, CustomFormData data)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Maps one item at a time. A failure is reported and rethrown, and the partly built list
        /// is discarded.
        /// </summary>
        protected override IList<CustomFormData> MapToDataList(IEnumerable<CustomForm> domainList)
        {
            var dataList = new List<CustomFormData>();
            try
            {
                foreach (var domain in domainList)
                {
                    dataList.Add(DataMapper.Map<CustomForm, CustomFormData>(domain));
                }
            }
            catch (System.Exception e)
            {
                e.TrackError();
                throw;
            }

            return dataList;
        }

        /// <summary>
        /// Looks the form up by Id and FormType alone; other fields of domain are ignored.
        /// </summary>
        public override async Task<CustomForm> Get(CustomForm domain)
        {
            return await Get(domain.Id, domain.FormType);
        }
    }
}
