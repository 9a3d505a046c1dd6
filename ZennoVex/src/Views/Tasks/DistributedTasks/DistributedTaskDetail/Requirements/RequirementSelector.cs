/*
 * Maps each requirement view model to the view that displays it, choosing by the item's runtime
 * type. The four templates are built once in the constructor and returned on every selection, so
 * all items of one kind share a template instance.
 */
using ZennoVex.Models.Tasks.Requirements;
using Xamarin.Forms;

namespace ZennoVex.Views.Tasks.DistributedTasks.DistributedTaskDetail.Requirements
{
    public class RequirementSelector:DataTemplateSelector
    {
        private readonly DataTemplate _actualWorkEffortRequirementView;
        private readonly DataTemplate _customFormRequirementView;
        private readonly DataTemplate _fileUploadRequirementView;
        private readonly DataTemplate _qualityRatingRequirementView;
        public RequirementSelector()
        {
            _actualWorkEffortRequirementView = new DataTemplate(typeof(ActualWorkEffortRequirementView));
            _customFormRequirementView = new DataTemplate(typeof(CustomFormRequirementView));
            _fileUploadRequirementView = new DataTemplate(typeof(FileUploadRequirementView));
            _qualityRatingRequirementView = new DataTemplate(typeof(QualityRatingRequirementView));
        }
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // Items that are not a RequirementVm, including null, get no template.
            var requirementVm = item as RequirementVm;
            if (requirementVm == null)
            {
                return null;
            }
            // Checks run top to bottom and the first match wins, so a type matching several checks
            // gets the earliest template.
            if(requirementVm is CustomFormRequirementVm)
            {
                return _customFormRequirementView;
            }
            else if(requirementVm is QualityRatingRequirementVm)
            {
                return _qualityRatingRequirementView;
            }
            else if (requirementVm is ActualWorkEffortRequirementVm)
            {
                return _actualWorkEffortRequirementView;
            }
            else if (requirementVm is FileUploadRequirementVm)
            {
                return _fileUploadRequirementView;
            }
            // A RequirementVm of any other subtype also yields null.
            return null;
        }
    }
}
