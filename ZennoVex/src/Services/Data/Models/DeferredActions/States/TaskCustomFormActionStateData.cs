/*
 * Realm-persisted state for a task custom-form action, linking one custom form object with parent
 * and requirement ids and a JSON display string.
 */
using System.Collections.Generic;
using ZennoVex.Services.Data.Models.CustomForms;
using ZennoVex.Services.Data.Models.Tasks;
using Realms;

namespace ZennoVex.Services.Data.Models.DeferredActions.States
{
    public class TaskCustomFormActionStateData : RealmObject, IDeferrableData, IData
    {
        #region Properties

        [PrimaryKey]
        public string Id { get; set; }

        public CustomFormData CustomForm { get; set; }
        
        public string ParentId { get; set; }

        public string RequirementId { get; set; }
        
        public string DisplayInfoJson { get; set; }

        public bool IsLocal { get; set; }

        public IList<string> DeferredActionIds { get; }

        /// <summary>
        /// Stored on its own and set independently of DeferredActionIds; nothing here derives it
        /// from the list's length.
        /// </summary>
        public int DeferredActionsCount { get; set; }

        #endregion
    }
}
