/*
 * Manages the requirements attached to the task being created or edited, and opens the modal
 * pickers for start and due dates, owner, created-on location, task category and distribution
 * departments. To add a requirement, the user picks from an action sheet listing only the kinds
 * the task lacks. A per-kind method then prompts for a title, appends the requirement to
 * CorporateTask.Requirements and raises IsAddRequirementVisible. Each picker passes a data
 * provider and an init callback to NavigationService.OpenModalAsync, and the choice comes back
 * through the callbacks set on the selector. The date pickers bound their range by the subtasks'
 * dates and store the picked value marked as UTC.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using AutoMapper;
using ZennoVex.Models;
using ZennoVex.Models.Common;
using ZennoVex.Models.CustomForms;
using ZennoVex.Models.Tasks.CorporateTasks;
using ZennoVex.Models.Tasks.Requirements;
using ZennoVex.Resources;
using ZennoVex.Services;
using ZennoVex.Services.App.Services.Common;
using ZennoVex.Services.App.Services.Settings;
using ZennoVex.Services.App.Services.Tasks;
using ZennoVex.Services.Utilities.Permissions;
using ZennoVex.ViewModels.BaseViewModels;
using ZennoVex.ViewModels.CustomForms.Create;
using ZennoVex.ViewModels.Popups.DateSelector;
using ZennoVex.ViewModels.Popups.Selectors;
using ZennoVex.ViewModels.Popups.Selectors.DataProvider;
using ZennoVex.ViewModels.Popups.Selectors.DataProvider.PreDistributed;
using ZennoVex.ViewModels.Popups.Selectors.Models;
using ZennoVex.Views.Tasks.CreateEdit;
using Xamarin.Forms;

namespace ZennoVex.ViewModels.Tasks.CreateEdit
{
    public partial class CreateTaskViewModel : CachingBaseViewModel
    {
        #region Private Methods

        /// <summary>
        /// Each requirement kind may appear at most once. For each kind, the method scans
        /// Requirements for an instance of that type and offers the kind only if none is found. For
        /// example, a task that already has a quality rating and a file upload is offered only
        /// custom form, plus actual work effort when the user setting allows it.
        /// </summary>
        private void AddRequirement()
        {
            var variants = new List<string>();
            RequirementVm existsRequirement = null;
            foreach (var requirement in CorporateTask.Requirements)
            {
                existsRequirement = requirement as CustomFormRequirementVm;
                if (existsRequirement != null)
                {
                    break;
                }
            }
            if (existsRequirement == null)
            {
                variants.Add(AppStrings.CustomForm);
            }

            // The variable is cleared before each scan so that a match from the previous kind's
            // scan cannot count for this one.
            existsRequirement = null;
            foreach (var requirement in CorporateTask.Requirements)
            {
                existsRequirement = requirement as QualityRatingRequirementVm;
                if (existsRequirement != null)
                {
                    break;
                }
            }
            if (existsRequirement == null)
            {
                variants.Add(AppStrings.QualityRating);
            }

            // Actual work effort is offered only when this user setting is on. Otherwise it never
            // appears, even if it is missing.
            if (UserProfileService.Settings.UserSettings.ShowActualWorkEffortRequirement)
            {
                existsRequirement = null;
                foreach (var requirement in CorporateTask.Requirements)
                {
                    existsRequirement = requirement as ActualWorkEffortRequirementVm;
                    if (existsRequirement != null)
                    {
                        break;
                    }
                }
                if (existsRequirement == null)
                {
                    variants.Add(AppStrings.ActualWorkEffort);
                }
            }

            existsRequirement = null;
            foreach (var requirement in CorporateTask.Requirements)
            {
                existsRequirement = requirement as FileUploadRequirementVm;
                if (existsRequirement != null)
                {
                    break;
                }
            }
            if (existsRequirement == null)
            {
                variants.Add(AppStrings.FileUpload);
            }


            // Every allowed kind is already present, so no sheet is shown.
            if (variants.Count == 0)
            {
                return;
            }

            // The dialog runs on the main thread, and AddRequirement returns before the user
            // answers. The answer is matched against the same localized strings used to build the
            // sheet. Cancel, or any other result, matches no branch, and nothing is added.
            Device.BeginInvokeOnMainThread(async () =>
            {
                var answer = await UserDialogs.Instance.ActionSheetAsync(AppStrings.ChooseRequirement, AppStrings.Cancel, null, null, variants.ToArray());

                if (answer == AppStrings.CustomForm)
                {
                    await AddCustomFormRequirement();
                }
                else if (answer == AppStrings.QualityRating)
                {
                    await AddQualityRatingRequirement();
                }
                else if (answer == AppStrings.ActualWorkEffort)
                {
                    await AddActualWorkEffortRequirement();
                }
                else if (answer == AppStrings.FileUpload)
                {
                    await AddFileUploadRequirement();
                }
            });
        }

        /// <summary>
        /// This handler takes two kinds of parameter. A bare RequirementVm while settings are
        /// deactivated opens a rename instead of a removal. A panel tap whose Context is a
        /// requirement asks for confirmation and then removes it.
        /// </summary>
        private async void NeedToRemoveRequirement(object param)
        {
            // A recurring task with deactivated settings allows neither rename nor removal.
            if (_isSettingsDeactivated && _isRecurringTask)
            {
                return;
            }

            if (param is RequirementVm rename && IsSettingsDeactivated)
            {
                RenameRequirement(rename);
                return;
            }

            // Any other parameter type is ignored.
            if (!(param is ZennoVex.Templates.Panels.PanelTappedEventArgs eventArgs))
            {
                return;
            }

            if (eventArgs.Context is RequirementVm requirementItem && CorporateTask != null)
            {
                var answer = await UserDialogs.Instance.ConfirmAsync(AppStrings.ByTappingYesYouWillRemoveRequirement, AppStrings.AreYouSure, AppStrings.Yes, AppStrings.No);
                if (answer)
                {
                    CorporateTask.Requirements.Remove(requirementItem);
                    // Removing a requirement can make a kind available again, so the add button's
                    // visibility must be recomputed.
                    OnPropertyChanged(nameof(IsAddRequirementVisible));
                }
            }
        }

        /// <summary>
        /// The prompt is prefilled with the current title, and its heading is chosen by requirement
        /// kind. A kind not listed in the switch leaves the heading unset.
        /// </summary>
        private async void RenameRequirement(RequirementVm requirementVm)
        {
            var config = new PromptConfig()
            {
                Message = AppStrings.AddRequirementTitleMessage,
                Text = requirementVm.Title,
                OkText = AppStrings.OK,
                CancelText = AppStrings.Cancel
            };
            switch (requirementVm)
            {
                case CustomFormRequirementVm _:
                    config.Title = AppStrings.CustomForm;
                    break;
                case QualityRatingRequirementVm _:
                    config.Title = AppStrings.QualityRating;
                    break;
                case ActualWorkEffortRequirementVm _:
                    config.Title = AppStrings.ActualWorkEffort;
                    break;
                case FileUploadRequirementVm _:
                    config.Title = AppStrings.FileUpload;
                    break;
            }

            var result = await UserDialogs.Instance.PromptAsync(config);
            // Cancelling leaves the title unchanged. A blank or whitespace entry falls back to the
            // custom form placeholder, whatever the requirement's kind.
            if (result?.Ok == true)
            {
                requirementVm.Title = !string.IsNullOrWhiteSpace(result.Value) ? result.Value : AppStrings.AddCustomFormPlaceholder;
            }
        }

        /// <summary>
        /// Opens the item selector, which gets its list from SynchronizeCustomFormData. When the
        /// user has creator permission, the provider also gets an extra entry with Guid "0" that
        /// stands for building a simple form. The update callback is handled by OnCustomFormUpdated
        /// and the close callback by OnCustomFormSelected.
        /// </summary>
        private async Task AddCustomFormRequirement()
        {
            await NavigationService.OpenModalAsync<CommonItemSelectorViewModel>(new SimpleApiSearchDataProvider(SynchronizeCustomFormData, PermissionsService.HasCustomFormCreatorPermission() ? new CustomFormTypeVm { Guid = "0", Name = AppStrings.BuildSimpleCustomForm } : null), initVm =>
            {
                initVm.AllowOfflineExecution = true;
                initVm.BarTitle = AppStrings.AddCustomForm;
                initVm.OnUpdateCallback = OnCustomFormUpdated;
                initVm.OnCloseCallback = OnCustomFormSelected;
                initVm.EmptyListPlaceholder = AppStrings.NoCustomForms;
                initVm.SubscribeSelector<Services.App.Models.Settings.KeyValue, CustomFormTypeVm>(UserKeyValueService, "TASKS_CUSTOM_FORM_TYPES");
            });
        }

        /// <summary>
        /// Adds a requirement only for a real form with a non-blank Description. Description holds
        /// the title entered in OnCustomFormUpdated. The Guid "0" entry is skipped, as is any item
        /// whose Description was cleared by a cancelled prompt. CustomFormCreateViewModel also
        /// calls this method through OnCreateCustomForm.
        /// </summary>
        private void OnCustomFormSelected(object item)
        {
            if (!(item is CustomFormTypeVm customFormItem))
            {
                return;
            }
            if (string.IsNullOrWhiteSpace(customFormItem.Guid) || customFormItem.Guid == "0" || string.IsNullOrWhiteSpace(customFormItem.Description))
            {
                return;
            }

            var customFormRequirement = new CustomFormRequirementVm()
            {
                Title = customFormItem.Description,
                CfGuid = customFormItem.Guid,
            };

            CorporateTask.Requirements.Add(customFormRequirement);

            // Adding a custom form removes that kind from the choices, so the add button's
            // visibility is refreshed.
            OnPropertyChanged(nameof(IsAddRequirementVisible));
        }

        /// <summary>
        /// Returns true only for the build-new entry, after opening the creator. For a real form,
        /// it prompts for a requirement title, stores it in the item's Description and returns
        /// false.
        /// </summary>
        private async Task<bool> OnCustomFormUpdated(object item)
        {
            if (!(item is CustomFormTypeVm customFormItem))
            {
                return false;
            }

            if (customFormItem.Guid == "0") //create new custom form using simple creator
            {
                var createViewModel = await NavigationService.OpenModalAsync<CustomFormCreateViewModel>(customFormItem);
                if (createViewModel != null)
                {
                    // The creator's result is routed to OnCustomFormSelected, so a newly built
                    // form goes through the same checks and is added the same way.
                    createViewModel.OnCreateCustomForm = OnCustomFormSelected;
                }
                return true;

            }

            var result = await UserDialogs.Instance.PromptAsync(AppStrings.AddRequirementTitleMessage, AppStrings.CustomForm, AppStrings.OK, AppStrings.Cancel, AppStrings.AddCustomFormPlaceholder);
            if (result?.Ok != true)
            {
                // Cancelling empties Description so that OnCustomFormSelected will later skip this
                // item.
                customFormItem.Description = string.Empty;
                return false;
            }
            // A blank entry falls back to the placeholder. This keeps Description non-empty, so
            // the item can be added.
            customFormItem.Description = !string.IsNullOrWhiteSpace(result.Value) ? result.Value : AppStrings.AddCustomFormPlaceholder;

            return false;
        }

        /// <summary>
        /// The first API call parameter, if any, is passed to the service as a string. With no
        /// parameters, null is passed. The returned forms are mapped to CustomFormTypeVm for the
        /// selector.
        /// </summary>
        private async Task<IEnumerable<INameDataVm>> SynchronizeCustomFormData(params object[] apiCallParams)
        {
            var mapper = Mapper;
            var customFormTypes = await CorporateTaskService.SynchronizeTasksCustomFormTypesAsync(true, apiCallParams.FirstOrDefault()?.ToString());
            return mapper.Map<IList<Services.App.Models.CustomForms.CustomForm>, IList<CustomFormTypeVm>>(customFormTypes);
        }

        /// <summary>
        /// Cancelling adds nothing. A blank title falls back to the quality rating placeholder.
        /// </summary>
        private async Task AddQualityRatingRequirement()
        {
            var result = await UserDialogs.Instance.PromptAsync(AppStrings.AddRequirementTitleMessage, AppStrings.QualityRating, AppStrings.OK, AppStrings.Cancel, AppStrings.AddQualityRatingPlaceholder);
            if (result?.Ok == true)
            {
                var qualityRatingRequirement = new QualityRatingRequirementVm()
                {
                    Title = !string.IsNullOrWhiteSpace(result.Value) ? result.Value : AppStrings.AddQualityRatingPlaceholder,
                };

                CorporateTask.Requirements.Add(qualityRatingRequirement);

                OnPropertyChanged(nameof(IsAddRequirementVisible));
            }
        }

        /// <summary>
        /// Works like the quality rating adder, but creates an actual work effort requirement with
        /// its own placeholder.
        /// </summary>
        private async Task AddActualWorkEffortRequirement()
        {
            var result = await UserDialogs.Instance.PromptAsync(AppStrings.AddRequirementTitleMessage, AppStrings.ActualWorkEffort, AppStrings.OK, AppStrings.Cancel, AppStrings.AddActualWorkEffortPlaceholder);
            if (result?.Ok == true)
            {
                var qualityRatingRequirement = new ActualWorkEffortRequirementVm()
                {
                    Title = !string.IsNullOrWhiteSpace(result.Value) ? result.Value : AppStrings.AddActualWorkEffortPlaceholder,
                };

                CorporateTask.Requirements.Add(qualityRatingRequirement);

                OnPropertyChanged(nameof(IsAddRequirementVisible));
            }
        }

        /// <summary>
        /// Cancelling the title prompt adds nothing. The requirement is optional only when the user
        /// setting allows it and the user chooses optional.
        /// </summary>
        private async Task AddFileUploadRequirement()
        {
            var result = await UserDialogs.Instance.PromptAsync(AppStrings.AddRequirementTitleMessage, AppStrings.FileUpload, AppStrings.OK, AppStrings.Cancel, AppStrings.AddFileUploadPlaceholder);
            if (result?.Ok == true)
            {
                var isOptional = false;
                if (UserProfileService.Settings.UserSettings.AllowFileReqOptional)
                {
                    // The confirm button is labelled Required and the cancel button JustOptional.
                    // Tapping Required returns true, so isOptional becomes false.
                    var isRequired = await UserDialogs.Instance.ConfirmAsync(AppStrings.DoYouWantFileUploadOptional, AppStrings.MakeOptional, AppStrings.Required, AppStrings.JustOptional);
                    isOptional = !isRequired;
                }
                var qualityRatingRequirement = new FileUploadRequirementVm()
                {
                    Title = !string.IsNullOrWhiteSpace(result.Value) ? result.Value : AppStrings.AddFileUploadPlaceholder,
                    IsOptional = isOptional
                };

                CorporateTask.Requirements.Add(qualityRatingRequirement);

                OnPropertyChanged(nameof(IsAddRequirementVisible));
            }
        }

        /// <summary>
        /// The latest allowed start date is the earliest start date among the subtasks. Subtasks
        /// with no start are ignored. For example, subtasks starting on day 5 and day 2 cap the
        /// picker at day 2. With no subtask starts, there is no cap.
        /// </summary>
        private async Task StartDateOpenPage()
        {
            DateTime maxDate = DateTime.MaxValue;
            foreach (var subTask in CorporateTask.SubTasks)
            {
                if ((subTask.StartDate != null) && (subTask.StartDate < maxDate))
                {
                    maxDate = (DateTime)subTask.StartDate;
                }
            }

            var optionsVm = await NavigationService.OpenModalAsync<DateSelectorViewModel>(null, initVm =>
            {
                initVm.AllowOfflineExecution = true;
                initVm.InitSelectedDate(CorporateTask.StartDate);
                initVm.MinDate = DateTime.MinValue;
                initVm.MaxDate = maxDate;
                initVm.BarTitle = AppStrings.ChooseStartDate;
                initVm.SelectDateButtonTitle = AppStrings.ChooseDate;

            });
            if (optionsVm != null)
            {
                // The close callback is attached after the modal opens, and it runs only if a
                // DateTime comes back.
                optionsVm.OnCloseCallback = (param) =>
                {
                    if (param is DateTime paramDateTime)
                    {
                        // SpecifyKind only relabels the value as UTC and does not shift its clock
                        // time.
                        paramDateTime = DateTime.SpecifyKind(paramDateTime, DateTimeKind.Utc);
                        CorporateTask.StartDate = paramDateTime;
                        // If the new start date is later than the due date, the due date is moved
                        // up to the start date so that start never falls after due.
                        if ((CorporateTask.StartDate != null) && (CorporateTask.DueDate != null) && (CorporateTask.StartDate > CorporateTask.DueDate))
                        {
                            CorporateTask.DueDate = CorporateTask.StartDate;
                        }
                    }
                };
            }

        }

        /// <summary>
        /// The earliest allowed due date is the latest of the task start and the subtask due dates.
        /// A missing value counts as DateTime.MinValue, so with no start and no subtask due dates
        /// the range has no lower bound. No upper bound is set.
        /// </summary>
        private async Task DueDateOpenPage()
        {
            CloseKeyboard();
            var minDate = CorporateTask.StartDate.GetValueOrDefault();
            foreach (var subTask in CorporateTask.SubTasks)
            {
                if (subTask.DueDate.GetValueOrDefault() > minDate)
                {
                    minDate = subTask.DueDate.GetValueOrDefault();
                }
            }

            var optionsVm = await NavigationService.OpenModalAsync<DateSelectorViewModel>(null, initVm =>
            {
                initVm.AllowOfflineExecution = true;
                initVm.InitSelectedDate(CorporateTask.DueDate);
                initVm.MinDate = minDate;
                initVm.BarTitle = AppStrings.ChooseDueDate;
                initVm.SelectDateButtonTitle = AppStrings.ChooseDate;
            });
            if (optionsVm != null)
            {
                optionsVm.OnCloseCallback = (param) =>
                {
                    if (param is DateTime paramDateTime)
                    {
                        paramDateTime = DateTime.SpecifyKind(paramDateTime, DateTimeKind.Utc);
                        CorporateTask.DueDate = paramDateTime;
                        // Overdue is judged by calendar day: a picked day (only relabelled UTC
                        // above, so not shifted) earlier than today's local date is overdue; due
                        // today is not.
                        CorporateTask.IsOverdue = CorporateTask.DueDate.GetValueOrDefault(DateTime.Now).Date < DateTime.Now.Date;
                    }
                };
            }
        }

        /// <summary>
        /// Owner changes are blocked for a recurring task whose settings are deactivated. The
        /// choice is handled by OnOwnerSelected.
        /// </summary>
        private async Task SelectOwner()
        {
            if (IsSettingsDeactivated && IsRecurringTask)
            {
                return;
            }

            await NavigationService.OpenModalAsync<CommonItemSelectorViewModel>(new PreDistributedOwnerDataProvider(), initVm =>
            {
                initVm.BarTitle = AppStrings.ChooseOwner;
                initVm.OnCloseCallback = OnOwnerSelected;
                initVm.EmptyListPlaceholder = AppStrings.NoUsersFound;
            });
        }

        /// <summary>
        /// Locations are served from the in-memory Locations collection, so the selector needs no
        /// remote call and is allowed offline.
        /// </summary>
        private async Task SelectCreatedOnLocation()
        {
            await NavigationService.OpenModalAsync<CommonItemSelectorViewModel>(new SimpleLocalSearchDataProvider(_ => Task.FromResult(Locations as IEnumerable<INameDataVm>)), initVm =>
            {
                initVm.AllowOfflineExecution = true;
                initVm.BarTitle = AppStrings.ChooseLocation;
                initVm.OnCloseCallback = OnCreatedOnLocationSelected;
                initVm.EmptyListPlaceholder = AppStrings.NoLocationsFound;
            });
        }

        /// <summary>
        /// Blocked under the same recurring and deactivated condition as the owner picker. The list
        /// is loaded through SynchronizeTaskCategories when the provider asks for data.
        /// </summary>
        private async Task SelectTaskCategory()
        {
            if (IsSettingsDeactivated && IsRecurringTask)
            {
                return;
            }

            await NavigationService.OpenModalAsync<CommonItemSelectorViewModel>(
                new SimpleLocalSearchDataProvider(async _ => await SynchronizeTaskCategories()),
                initVm =>
                {
                    initVm.AllowOfflineExecution = true;
                    initVm.BarTitle = AppStrings.ChooseTaskCategory;
                    initVm.OnCloseCallback = OnTaskCategorySelected;
                    initVm.EmptyListPlaceholder = AppStrings.NoTaskCategories;
                    initVm.SubscribeSelector<Services.App.Models.Common.TaskCategory, TaskCategoryVm>(TaskCategoryService);
                });
        }

        /// <summary>
        /// Synchronizes all task categories through the service, then maps them to view models for
        /// the selector.
        /// </summary>
        private async Task<IList<TaskCategoryVm>> SynchronizeTaskCategories()
        {
            var mapper = Mapper;
            var taskCategories = await TaskCategoryService.SynchronizeAll(true);
            return mapper.Map<IList<Services.App.Models.Common.TaskCategory>, IList<TaskCategoryVm>>(taskCategories);
        }

        /// <summary>
        /// Unlike the owner and category pickers, this one is blocked whenever settings are
        /// deactivated, whether or not the task is recurring.
        /// </summary>
        private async Task SelectDistributionDepartment()
        {
            if (IsSettingsDeactivated)
            {
                return;
            }

            CloseKeyboard();
            var specialModel = DistributionDepartmentVm.None;
            // Entries with an empty Id are left out of the preselected values.
            // DistributionDepartmentVm.None is passed to the provider as its special model.
            await NavigationService.OpenModalAsync<MultipleItemsSelectorViewModel>(new SimpleLocalSearchMultiDataProvider(async _ => await SynchronizeDistributionDepartments(), specialModel)
            {
                SelectedValues = CorporateTask.DistributionDepartments.Where(x => !string.IsNullOrEmpty(x.Id)).ToList()
            }, initVm =>
            {
                initVm.AllowOfflineExecution = true;
                initVm.ErrorMessage = AppStrings.Error;
                initVm.BarTitle = AppStrings.ChooseDepartment;
                initVm.OnCloseCallback = OnDistributionDepartmentSelected;
                initVm.EmptyListPlaceholder = AppStrings.NoDepartments;
                // Quick and recurring tasks allow only a single department. Other tasks allow
                // several.
                initVm.IsSingleMode = IsQuickTask || IsRecurringTask;
                initVm.ClearOnDefault = true;
            });
        }

        /// <summary>
        /// Loads all departments from the service and maps them to view models for the
        /// multi-selector.
        /// </summary>
        private async Task<IList<DistributionDepartmentVm>> SynchronizeDistributionDepartments()
        {
            var distributionDepartments = await DistributionDepartmentService.GetAll();

            // check quick walk permission for location and get options accordingly
            if (!PermissionService.IsUserDepartmentManager() && _corporateTask.IsQuickWalkTask)
            {
                // The filter keeps departments that have a location whose Id equals the Id of the
                // task's first distribution location. When the task has no distribution location,
                // the compared Id is null.
                distributionDepartments = distributionDepartments.Where(x => x.Locations != null && x.Locations.Any(l => l.Id == _corporateTask.DistributionLocations.FirstOrDefault()?.Id)).ToList();
            }

            var mapper = Mapper;
            return mapper.Map<IList<Services.App.Models.Common.DistributionDepartment>, IList<DistributionDepartmentVm>>(distributionDepartments);
        }
        #endregion Private Methods
    }
}
