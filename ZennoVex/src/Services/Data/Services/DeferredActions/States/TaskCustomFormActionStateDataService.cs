/*
 * Stores custom-form action states with the form, section and field ids made distinct per state
 * record. WrapId appends "#" plus the record id at all three levels before writing. RestoreId
 * passes the same three levels through GetSplitId. Example: field "f1" in record "s9" is stored as
 * "f1#s9". data.CustomForm, its Sections and each Fields must be non-null.
 */
using AutoMapper;
using ZennoVex.Extensions;
using ZennoVex.Services.App.Models.CustomForms;
using ZennoVex.Services.App.Models.DeferredActions;
using ZennoVex.Services.App.Models.DeferredActions.CustomStates;
using ZennoVex.Services.Data.DataSet;
using ZennoVex.Services.Data.Repositories.DeferredActions.States;
using ZennoVex.Services.Data.Models.CustomForms;
using ZennoVex.Services.Data.Models.DeferredActions;
using ZennoVex.Services.Data.Models.DeferredActions.States;
using ZennoVex.Services.Mappers;

namespace ZennoVex.Services.Data.Services.DeferredActions.States
{
    internal class TaskCustomFormActionStateDataService
        : DeferrableDataService<TaskCustomFormActionState, TaskCustomFormActionStateData>, ITaskCustomFormActionStateDataService
    {
        public TaskCustomFormActionStateDataService(ITaskCustomFormActionStateRepository repository) : base(repository)
        {
        }

        protected override void WrapId(TaskCustomFormActionState entity, string actionId, TaskCustomFormActionStateData data)
        {
            // The suffix uses data.Id as it stands after base.WrapId. Wrapping the same data twice
            // stacks suffixes, giving "f1#s9#s9".
            base.WrapId(entity, actionId, data);

            data.CustomForm.Id += "#" + data.Id;

            foreach (var section in data.CustomForm.Sections)
            {
                section.Id += "#" + data.Id;
                foreach (var field in section.Fields)
                {
                    field.Id+= "#" + data.Id;
                }
            }
        }

        protected override void RestoreId(TaskCustomFormActionState entity)
        {
            // The base runs first, and then the nested ids are rewritten in the same form, section
            // and field order used by WrapId.
            base.RestoreId(entity);

            entity.CustomForm.Id = entity.CustomForm.Id.GetSplitId();

            foreach (var section in entity.CustomForm.Sections)
            {
                section.Id = section.Id.GetSplitId();

                foreach (var field in section.Fields)
                {
                    field.Id = field.Id.GetSplitId();
                }
            }
        }
    }
}
