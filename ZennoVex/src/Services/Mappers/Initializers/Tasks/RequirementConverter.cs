/*
 * Converts a stored task requirement into a view model whose concrete subclass matches the
 * requirement's type, for use as an AutoMapper type converter. A null source or an Unknown type
 * yields null; otherwise the chosen subclass receives the fields shared by all requirements.
 */
using AutoMapper;
using ZennoVex.Models.Tasks.Requirements;
using ZennoVex.Services.App.Models.Tasks.Requirements;

namespace ZennoVex.Services.Mappers.Initializers.Tasks
{
    public class RequirementConverter : ITypeConverter<Requirement, RequirementVm>
    {
        public RequirementVm Convert(Requirement source, RequirementVm destination,
            ResolutionContext context)
        {
            if (source == null)
            {
                return null;
            }
            
            var type = (TaskRequirementType)source.Type;
            if (type == TaskRequirementType.Unknown)
            {
                return null;
            }
            
            // Only the Completed status counts as done; every other status maps to false.
            var isCompleted = source.Status == RequirementStatus.Completed;
            // The four listed types replace the destination passed in; any other type keeps the
            // caller's destination, which may be null.
            switch (type)
            {
                case TaskRequirementType.CustomForm:
                    destination = new CustomFormRequirementVm();
                    break;
                case TaskRequirementType.FileUpload:
                    destination = new FileUploadRequirementVm();
                    break;
                case TaskRequirementType.QualityRating:
                    destination = new QualityRatingRequirementVm();
                    break;
                case TaskRequirementType.ActualWorkEffort:
                    destination = new ActualWorkEffortRequirementVm();
                    break;
            }

            // Skipped when no case matched and the caller passed no destination, so null is
            // returned.
            if (destination != null)
            {
                destination.UpdatedAt = source.UpdatedAt;
                destination.Id = source.Id;
                destination.Value = source.Value;
                destination.Title = source.Title;
                destination.IsOptional = source.IsOptional;
                destination.IsCompleted = isCompleted;
                destination.DeferredActionIds = source.DeferredActionIds;
                destination.IsLocal = source.IsLocal;
            }

            return destination;
        }
    }
}
