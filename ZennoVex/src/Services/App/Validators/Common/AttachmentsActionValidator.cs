/*
 * Checks that the entity owning an attachment still exists before an attachment action runs.
 * Validate looks the owner up in the service that matches the new state's attachment type,
 * resolving each service from the Splat locator on every access. It adds OwningEntityNotAvailable
 * when the lookup yields null. The old state is not used.
 */
using System;
using System.Threading.Tasks;
using Splat;
using ZennoVex.Extensions;
using ZennoVex.Models.CustomForms;
using ZennoVex.Services.App.Models;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.DeferredActions.CustomStates;
using ZennoVex.Services.App.Services.Calendar;
using ZennoVex.Services.App.Services.Common;
using ZennoVex.Services.App.Services.CustomForms;
using ZennoVex.Services.App.Services.Tasks;
using ZennoVex.Services.App.Services.Tasks.Requirements;
using ZennoVex.Services.App.Services.Tickets;

namespace ZennoVex.Services.App.Validators.Common
{
    public class AttachmentsActionValidator : IValidator<AttachmentsActionState, AttachmentsActionErrors>
    {
        private IQuickTaskService QuickTaskService => Locator.Current.GetService<IQuickTaskService>();

        private ICorporateTaskService CorporateTaskService => Locator.Current.GetService<ICorporateTaskService>();

        private ICustomFormService CustomFormService => Locator.Current.GetService<ICustomFormService>();

        private IRequirementService RequirementService => Locator.Current.GetService<IRequirementService>();

        private ITicketService TicketService => Locator.Current.GetService<ITicketService>();

        private ICalendarService CalendarService => Locator.Current.GetService<ICalendarService>();
        
        private ICommentService CommentService => Locator.Current.GetService<ICommentService>();

        public async Task<ValidationResult<AttachmentsActionErrors>> Validate(AttachmentsActionState oldState, AttachmentsActionState newState)
        {
            var validationResult = new ValidationResult<AttachmentsActionErrors>();

            IEntity owningEntity = null;
            switch (newState.AttachmentType)
            {
                case AttachmentType.RecurringTask:
                    // Recurring task attachments skip the lookup and always pass with no errors.
                    return validationResult;

                case AttachmentType.CorporateTask:
                    // Looks the owner up by UniqueGuid among corporate tasks, then among quick
                    // tasks if not found. Only a miss in both counts as unavailable.
                    owningEntity = await CorporateTaskService.GetByUniqueGuid(newState.Owner.UniqueGuid);
                    if (owningEntity == null)
                    {
                        owningEntity = await QuickTaskService.GetByUniqueGuid(newState.Owner.UniqueGuid);
                    }

                    break;
                case AttachmentType.CustomFormQuestion:
                    // The owner's Id is read as a store visit custom form.
                    owningEntity = await CustomFormService.Get(newState.Owner.Id, CustomFormType.StoreVisit);
                    break;
                case AttachmentType.CustomFormResponse:
                    owningEntity = await CustomFormService.GetByFormGuid(newState.Owner.Id);
                    break;
                case AttachmentType.DistributedTask:
                    owningEntity = await RequirementService.Get(newState.Owner.Id);
                    break;
                case AttachmentType.Ticket:
                    owningEntity = await TicketService.SynchronizeAsync(newState.Owner.Id);
                    break;
                case AttachmentType.Event:
                    owningEntity = await CalendarService.GetEventDetails(newState.Owner.Id);
                    break;
                case AttachmentType.StoreVisitComment:
                    // The owner object itself stands in for the lookup, so only a null Owner fails
                    // here.
                    owningEntity = newState.Owner;
                    break;
                default:
                    // Any other attachment type throws instead of returning a result.
                    throw new ArgumentOutOfRangeException();
            }

            if (owningEntity == null)
            {
                validationResult.ValidationErrors.Add(AttachmentsActionErrors.OwningEntityNotAvailable);
            }
            
            return validationResult;
        }
    }
}
