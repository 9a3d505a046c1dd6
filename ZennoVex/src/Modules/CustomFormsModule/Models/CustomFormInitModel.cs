/*
 * Carries the parameters a custom form is initialised with: identifiers of the form, its response,
 * parent and owner, section display options, and whether it may be edited.
 */
using ZennoVex.Models.CustomForms;
using ZennoVex.Models.StoreVisits;
using ZennoVex.Services.App.Models.CustomForms;

namespace ZennoVex.Modules.CustomFormsModule.Models
{
    public class CustomFormInitModel
    {
        public CustomFormType Type { get; set; }

        public string RequirementId { get; set; }

        public string ParentId { get; set; }

        public string CfResponseGuid { get; set; }

        public string CfGuid { get; set; }

        public bool IsDistributedTaskCompleted { get; set; }

        private bool _isReadOnly;
        public bool IsReadOnly
        {
            // The read-only conditions win over the stored flag. A completed store visit or a
            // completed distributed task makes this true even after IsReadOnly = false is set. A
            // null StoreVisit counts as not completed.
            get => StoreVisit?.IsCompleted == true || IsDistributedTaskCompleted || _isReadOnly;
            set => _isReadOnly = value;
        }

        public StoreVisitVm StoreVisit { get; set; }

        public bool IsSingleSectionView { get; set; } = true;

        public string IdSelectedSection { get; set; }

        public bool ShouldToShowAllQuestions { get; set; }

        public string OwnerId { get; set; }

        public bool IsBindToCategory { get; set; }

        public CustomForm OldCustomForm { get; set; }
        public bool IsCompleted { get; set; }
    }
}
