/*
 * Keeps custom forms for tasks, tickets, support groups, categories and store visits in step
 * between the remote API and the local data store, using the base class's RunAsync,
 * SynchronizeAsync, CallApiAsync and UpdateDataAsync helpers. Remote forms are fetched, stamped
 * with the owning entity's id and form type, then inserted locally, so later lookups by that id
 * and type find them. Edits to store-visit and task forms become deferred actions that hold an old
 * and a new snapshot and are queued with the deferred action service; the UpdateRemote overloads
 * send a form to the API. Loading store visits merges stored responses into the visits' form
 * definitions, and local saves create or delete auto-created follow-up tasks for yes/no questions.
 */
using Realms;
using Splat;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZennoVex.Models.CustomForms;
using ZennoVex.Resources;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.Api.Networking;
using ZennoVex.Services.Api.Services.CustomForms;
using ZennoVex.Services.App.Exceptions;
using ZennoVex.Services.App.Extensions;
using ZennoVex.Services.App.Models;
using ZennoVex.Services.App.Models.CustomForms;
using ZennoVex.Services.App.Models.DeferredActions;
using ZennoVex.Services.App.Models.DeferredActions.CustomStates;
using ZennoVex.Services.App.Models.StoreVisits;
using ZennoVex.Services.App.Models.Tasks;
using ZennoVex.Services.App.Services.Account;
using ZennoVex.Services.App.Services.Tasks;
using ZennoVex.Services.App.Services.UserProfiles;
using ZennoVex.Services.App.Services.StoreVisits;
using ZennoVex.Services.App.Subscriptions;
using ZennoVex.Services.Data.DataSet;
using ZennoVex.Services.Data.Models.CustomForms;
using ZennoVex.Services.Data.Services;
using ZennoVex.Services.Data.Services.CustomForms;
using ZennoVex.Extensions;
using ZennoVex.Helpers;
using ZennoVex.Providers;
using Xamarin.Forms.Internals;
using ZennoVex.Providers.ToastNotifier;
using DistributedTask = ZennoVex.Services.App.Models.Tasks.DistributedTask;
using CustomFormConductFieldResponseApiDto = ZennoVex.Services.Api.Models.CustomForm.CustomFormConductFieldResponseDto;

namespace ZennoVex.Services.App.Services.CustomForms
{
    /// <summary>
    /// Store-visit and task form edits are queued as deferred actions rather than written straight
    /// to the API; other helper services are looked up on demand.
    /// </summary>
    internal class CustomFormService
        : DeferrableService<CustomForm, CustomFormData>, ICustomFormService
    {
        /// <summary>
        /// Both properties hide the base members with casts to the form-specific interfaces; the
        /// constructor hands exactly those interface instances to the base.
        /// </summary>
        protected new ICustomFormApiService ApiService => (ICustomFormApiService)base.ApiService;
        protected new ICustomFormDataService DataService => (ICustomFormDataService)base.DataService;

        /// <summary>
        /// These services are resolved from the Splat locator on every access rather than injected,
        /// so each call gets whatever is registered at that moment.
        /// </summary>
        private IStoreVisitService StoreVisitService => Locator.Current.GetService<IStoreVisitService>();
        private IDistributedTaskService DistributedTaskService => Locator.Current.GetService<IDistributedTaskService>();
        private IQuickTaskService QuickTaskService => Locator.Current.GetService<IQuickTaskService>();
        private IUserProfileService UserProfileService => Locator.Current.GetService<IUserProfileService>();
        private ICorporateTaskService CorporateTaskService => Locator.Current.GetService<ICorporateTaskService>();
        private IAccountService AccountService => Locator.Current.GetService<IAccountService>();

        internal CustomFormService(ICustomFormDataService dataService, ICustomFormApiService apiService)
            : base(dataService, apiService)
        {
        }

        /// <summary>
        /// Reads only the local store; the (id, type) pair selects the form, since one id can own
        /// forms of different types.
        /// </summary>
        public async Task<CustomForm> Get(string id, CustomFormType type)
        {
            return await RunAsync(async () =>
            {
                return await DataService.Get(id, type);
            });
        }

        /// <summary>
        /// The fetch lambda overwrites the remote form's Id with taskId and forces the Tasks type,
        /// which is what Get(taskId, CustomFormType.Tasks) later looks up; a null remote form ends
        /// the sync with null.
        /// </summary>
        public async Task<CustomForm> SynchronizeAsync(string taskId, string guid, string responseGuid)
        {
            return await SynchronizeAsync(async () =>
            {
                var response = await GetRemote(guid, responseGuid);

                if (response == null)
                    return null;

                response.Id = taskId;
                response.FormType = CustomFormType.Tasks;
                return new ResponseMetaData<CustomForm> { Response = response };
            }, async form =>
            {
                return await DataService.Insert(form);
            }, null, nameof(SynchronizeAsync));
        }

        /// <summary>
        /// Makes no network call: the fetch step yields an empty CustomForm that the store step
        /// fills with the ticket id, form guid and TicketHistory type before inserting.
        /// </summary>
        public async Task<CustomForm> UpdateTicketCustomForm(string ticketId, string formGuid, IList<BaseCustomFormField> fields)
        {
            return await SynchronizeAsync(() =>
            {
                // This is just to SynchronizeAsync wait for result insertion.
                // So we do not care about what is returning
                return Task.FromResult(new ResponseMetaData<CustomForm>
                {
                    Response = new CustomForm()
                });
            }, async form =>
            {
                form.Id = ticketId;
                form.FormGuid = formGuid;
                form.FormType = CustomFormType.TicketHistory;
                // All incoming fields are flattened into one section, whatever sections they came
                // from.
                var formSection = new CustomFormSection
                {
                    Fields = new List<CustomFormField>()
                };
                foreach (var field in fields)
                {
                    // Only these eight properties carry over; every other CustomFormField property
                    // keeps its default.
                    var customFormField = new CustomFormField
                    {
                        Value = field.Value,
                        Description = field.Description,
                        Name = field.Name,
                        Guid = field.Guid,
                        ValueText = field.ValueText,
                        FieldType = field.FieldType,
                        IsSubmitted = field.IsSubmitted,
                        SelectedIds = field.SelectedIds,
                    };
                    formSection.Fields.Add(customFormField);
                }

                // Replaces any sections the placeholder form had, so the stored ticket form holds
                // exactly one section.
                form.Sections = new List<CustomFormSection> { formSection };

                return await DataService.Insert(form);
            }, null, nameof(UpdateTicketCustomForm));
        }

        /// <summary>
        /// Stores the support group's form under the group id, so one group maps to one local form.
        /// </summary>
        public async Task<CustomForm> SynchronizeSupportGroupCustomForm(string supportGroupId)
        {
            return await SynchronizeAsync(async () =>
            {
                return await ApiService.GetForSupportGroup(supportGroupId);
            }, async form =>
            {
                // Every section is given the same Id "0" before storing, so section ids sent by
                // the server are not kept.
                form.Sections.ForEach(x =>
                {
                    x.Id = "0";
                });
                form.Id = supportGroupId;
                return await DataService.Insert(form);
            }, null, nameof(SynchronizeSupportGroupCustomForm));
        }

        /// <summary>
        /// Same flow as the support group sync, keyed by category id, but section ids are left as
        /// the server sent them.
        /// </summary>
        public async Task<CustomForm> SynchronizeSupportGroupCategoryCustomForm(string categoryId)
        {
            return await SynchronizeAsync(async () =>
            {
                return await ApiService.GetForSupportGroupCategory(categoryId);
            }, async form =>
            {
                form.Id = categoryId;
                return await DataService.Insert(form);
            }, null, nameof(SynchronizeSupportGroupCategoryCustomForm));
        }

        /// <summary>
        /// Fetches the task form definition by guid and, when responseGuid is non-empty, the
        /// submitted response too, then merges the response into the definition.
        /// </summary>
        public async Task<CustomForm> GetRemote(string guid, string responseGuid)
        {
            var response = await CallApiAsync(async () =>
            {
                return await ApiService.GetForTask(guid);
            });
            // An empty or null responseGuid skips the second API call, and the definition is
            // returned unmerged.
            var serverMergeResponse = string.IsNullOrEmpty(responseGuid)
                ? null
                : await CallApiAsync(async () =>
                {
                    return await ApiService.GetResponseForTask(responseGuid);
                });
            if (serverMergeResponse != null && response != null)
            {
                // Only the first section of the response is marked submitted, and only first
                // sections are merged below.
                var section = serverMergeResponse.Sections.FirstOrDefault();
                section?.Fields.ForEach(x =>
                {
                    x.IsSubmitted = true;
                });
                // Form-level properties are copied from the response before the field merge. The
                // fields were marked submitted first, so merging Value and IsSubmitted carries
                // that flag. For example, a definition field with no Value merged with a response
                // field holding "5" ends with Value "5" and IsSubmitted true.
                response.CopyPropertiesFrom(serverMergeResponse, true, true);

                var responseSection = response.Sections.FirstOrDefault();
                responseSection?.Fields.MergeFields(serverMergeResponse.Sections.FirstOrDefault()?.Fields, false, nameof(CustomFormField.Value), nameof(CustomFormField.IsSubmitted));
            }

            return response;
        }

        public async Task Delete(CustomForm customForm)
        {
            // Deletion goes through UpdateDataAsync like the other local writes.
            await UpdateDataAsync(DataService.Delete, customForm);
        }

        /// <summary>
        /// Builds the local form for each store visit from its definition plus any stored response,
        /// then writes them all in one batch.
        /// </summary>
        public async Task InsertAll(List<StoreVisit> storeVisits, IEnumerable<CustomForm> customFormsResponses, bool doCalculations = false)
        {
            // Responses are keyed by form Id, which must match the visit Id. ToDictionary throws
            // on duplicate ids, and a null sequence leaves the map null, so every visit is built
            // from its definition alone.
            var responses = customFormsResponses?.ToDictionary(cf => cf.Id, cf => cf);
            var customForms = new List<CustomForm>();
            if (storeVisits != null)
            {
                foreach (var model in storeVisits)
                {
                    // Visits without a form definition get no local form.
                    if (model.CustomForm == null) 
                        continue;
                    // A visit with no stored response passes null, which makes MergeCustomForms
                    // build a fresh form from the definition.
                    var customForm = MergeCustomForms(responses?.GetValueOrDefault(model.Id), model.CustomForm);
                    customForm.Id = model.Id;
                    await OnServerDataLoaded(customForm);
                    // The stored copy is read before the batch insert below, so it still reflects
                    // the earlier local state.
                    var original = await Get(customForm.Id, CustomFormType.StoreVisit);
                    // Stats are recalculated when asked, or when the stored copy has pending
                    // deferred actions. A null stored copy or null id list makes the lifted
                    // comparison false; for example, two pending action ids give a count of 2,
                    // which triggers the recalculation.
                    if (doCalculations || original?.DeferredActionIds?.Count > 0)
                    {
                        customForm.UpdateCustomFormStats();
                        model.UpdateStoreVisitStats(customForm);
                    }

                    customForms.Add(customForm);
                }

                // The batch write runs once after the loop, and only when storeVisits is non-null.
                await UpdateDataAsync(DataService.InsertAll, customForms);
            }
        }

        /// <summary>
        /// Turns an edit of a store-visit form into a queued deferred action. It returns null when
        /// the input form is null, no form is stored, or the deep copy fails.
        /// </summary>
        public async Task<DeferredAction<CustomForm>> Update(CustomForm customForm, string changedSectionId)
        {
            if (customForm == null)
                return null;

            return await RunAsync(async () =>
            {
                var currentState = await DataService.Get(customForm.Id, CustomFormType.StoreVisit);
                var visit = await StoreVisitService.Get(customForm.Id);
                if (currentState == null)
                    return null;

                if (visit != null)
                {
                    // The visit's conductor and location names are set before the deep copy, so
                    // both the old and the new snapshots carry them.
                    currentState.ConductorName = visit.ConductorName;
                    currentState.LocationName = visit.LocationName;
                }

                var newState = currentState.DeepCopy();
                if (newState == null)
                    return null;

                // Only the listed field properties are taken from the edited sections. Everything
                // else in the new state comes from the stored copy.
                newState.Sections?.MergeSections(customForm.Sections, true,
                    nameof(CustomFormField.Value), nameof(CustomFormField.UpdatedAt), nameof(CustomFormField.IsSubmitted), 
                    nameof(CustomFormField.Comments), nameof(CustomFormField.Attachments), nameof(CustomFormField.QuickTasks), 
                    nameof(CustomFormField.IsHidden), nameof(CustomFormField.HasPreviousAnswers));

                // Pushes the merged state back into the caller's object, so the caller sees the
                // same values that are queued.
                customForm.CopyPropertiesFrom(newState, false, false);
                // Without a section id, the whole form's stats are recalculated; otherwise only
                // the matching section's stats are, and an unknown id recalculates nothing.
                if (changedSectionId == null)
                    newState.UpdateCustomFormStats();
                else
                {
                    var changedSection = newState.Sections?.FirstOrDefault(x => x.Id == changedSectionId);
                    changedSection?.UpdateSectionStats();
                }

                var customFormAction = new DeferredAction<CustomForm>
                {
                    NewState = newState,
                    OldState = currentState,
                    Type = DeferredActionType.CustomFormUpdate,
                    Replaceable = true
                };

                // When no field differs from the stored state, the action is returned without
                // being queued. Callers get an action either way, and null only for the early
                // exits above.
                if (!customFormAction.NewState.AnyFieldsChanged(customFormAction.OldState))
                    return customFormAction;

                return await DeferredActionService.EnqueueDeferredAction(customFormAction, DeferredActions.DeferredActionService.DefaultExpiresInSeconds);
            });
        }

        /// <summary>
        /// Task-form variant: merges Value, UpdatedAt and IsSubmitted only, recalculates whole-form
        /// stats, and queues the action without checking whether anything changed.
        /// </summary>
        public async Task<DeferredAction<TaskCustomFormActionState>> Update(CustomForm customForm, string parentId,
            string requirementId)
        {
            return await RunAsync(async () =>
            {
                var currentState = await DataService.Get(customForm.Id, CustomFormType.Tasks);
                var newState = currentState?.DeepCopy();

                newState.Sections.MergeSections(customForm.Sections, true, nameof(CustomFormField.Value),
                    nameof(CustomFormField.UpdatedAt), nameof(CustomFormField.IsSubmitted));

                customForm.CopyPropertiesFrom(newState, false, false);
                newState.UpdateCustomFormStats();

                ActionDisplayInfo actionDisplayInfo;
                // Display info comes from the distributed task with the form's id, or else from
                // the corporate task. If neither exists, the null-conditional reads leave every
                // display field null.
                var task = await DistributedTaskService.Get(customForm.Id);
                if (task != null)
                {
                    actionDisplayInfo = new ActionDisplayInfo
                    {
                        Id = task?.Id,
                        User = task?.AssignedUser,
                        Info = task?.Creator?.Name,
                        Date = task?.DueDate,
                        Title = task?.Title
                    };
                }
                else
                {
                    var corporateTask = await CorporateTaskService.Get(customForm.Id);
                    actionDisplayInfo = new ActionDisplayInfo
                    {
                        Id = corporateTask?.Id,
                        User = corporateTask?.AssignedUser,
                        Info = corporateTask?.Creator?.Name,
                        Date = corporateTask?.DueDate,
                        Title = corporateTask?.Title
                    };
                }

                // Both snapshots share the same parent id, requirement id and display info; only
                // the form differs.
                var customFormAction = new DeferredAction<TaskCustomFormActionState>
                {
                    NewState = new TaskCustomFormActionState
                    {
                        CustomForm = newState,
                        ParentId = parentId,
                        RequirementId = requirementId,
                        DisplayInfo = actionDisplayInfo
                    },
                    OldState = new TaskCustomFormActionState
                    {
                        CustomForm = currentState,
                        ParentId = parentId,
                        RequirementId = requirementId,
                        DisplayInfo = actionDisplayInfo
                    },
                    Type = DeferredActionType.TaskCustomFormUpdate,
                    Replaceable = true
                };

                return await DeferredActionService.EnqueueDeferredAction(customFormAction, DeferredActions.DeferredActionService.DefaultExpiresInSeconds);
            });
        }

        /// <summary>
        /// Local lookup by the form definition's guid rather than by owning entity id.
        /// </summary>
        public async Task<CustomForm> GetByFormGuid(string formId)
        {
            return await RunAsync(() =>
            {
                return DataService.GetByFormGuid(formId);
            });
        }

        public async Task Insert(CustomForm currentState)
        {
            await UpdateDataAsync(DataService.Insert, currentState);
        }

        /// <summary>
        /// Sets the comments count on the field with the given guid and saves the whole form. The
        /// break only leaves the inner loop, so if the guid appears in several sections the last
        /// match wins. With no match, nothing is saved.
        /// </summary>
        public async Task UpdateCommentsCount(CustomForm customForm, string fieldGuid, int count)
        {
            CustomFormField field = null;
            foreach (var section in customForm.Sections)
            {
                foreach (var sectionField in section.Fields)
                {
                    if (sectionField.Guid != fieldGuid)
                        continue;
                    field = sectionField;
                    break;
                }
            }

            if (field == null)
                return;
            field.CommentsCount = count;
            await Insert(customForm);
        }

        /// <summary>
        /// Order matters: InvalidateAutoCreatedTasks reads the previously stored form and passes it
        /// to MinimizeForm. After the insert, it would get the new state instead. The store visit's
        /// copy of the response is updated last.
        /// </summary>
        public async Task UpdateLocal(CustomForm customForm)
        {
            await InvalidateAutoCreatedTasks(customForm);
            await UpdateDataAsync(DataService.Insert, customForm);
            await StoreVisitService.UpdateCustomFormResponse(customForm.Id, customForm);
        }

        /// <summary>
        /// Creates or deletes auto-created follow-up tasks for yes/no questions that require a
        /// quick task. It works on a deep copy, so MinimizeForm leaves the caller's form untouched.
        /// </summary>
        public async Task InvalidateAutoCreatedTasks(CustomForm customForm)
        {
            var copiedForm = customForm.DeepCopy();
            var storedCustomForm = await DataService.Get(customForm.Id, CustomFormType.StoreVisit);
            copiedForm.MinimizeForm(storedCustomForm);

            var storeVisit = await StoreVisitService.Get(copiedForm.Id);
            // Each candidate field is paired with its section id, which the created task records
            // as SectionId.
            var invalidateCheckFields = copiedForm.Sections.SelectMany(x => x.Fields.Select(f => Tuple.Create(x.Id, f))).Where(field => field.Item2.SpecifyTaskDetails);

            foreach (var fieldTuple in invalidateCheckFields)
            {
                var field = fieldTuple.Item2;
                // The existing auto-created tasks for the question are loaded for every candidate
                // field, before the type checks below.
                var tasks = await DistributedTaskService.GetAllAutoCreatedByQuestionId(field.FormFieldId);

                if (field.FieldType != FieldType.YesNo)
                    continue;

                // RequireQuickTask must be exactly true; null counts as not required.
                if (field.RequireQuickTask != true || !field.SpecifyTaskDetails)
                {
                    continue;
                }

                // Yes is detected through the chosen item's ValueType of 2, and the removal
                // branch below uses the same test.
                var isYesChosen = field.ValueItems?.FirstOrDefault(x => x.Id == field.Value.ToNullableLong())?.ValueType == 2;
                
                // Four cases: Yes chosen with no task creates one; anything else with existing
                // tasks deletes them all. Yes with a task already present, or no Yes with no
                // tasks, changes nothing.
                if (isYesChosen && !tasks.Any())
                {
                    var task = new DistributedTask
                    {
                        Parent = new CorporateTask
                        {
                            ParentStoreVisitId = copiedForm.Id,
                            ParentStoreVisitTitle = copiedForm.Name,
                            SectionId = fieldTuple.Item1
                        }
                    };

                    if (field.TaskMetadata != null)
                    {
                        task.Title = field.TaskMetadata.PredistrTitle;
                        task.Description = field.TaskMetadata.PredistrDescription;
                        // The due date is local midnight today plus the configured days; for
                        // example, 3 gives midnight three days from now. Without metadata, title,
                        // description and due date stay at their defaults.
                        task.DueDate = DateTime.Now.Date.AddDays(field.TaskMetadata.NumberOfDaysToDueDate);
                    }

                    // A user receiver becomes the assigned user. Otherwise the first receiver role
                    // is used, which is null when there are no roles, and AssignedUser stays
                    // unset.
                    if (storeVisit.ReceiverType == AssigneeType.User)
                        task.AssignedUser = new Models.Common.User
                        {
                            Id = storeVisit.ReceiverId.ToString(),
                            Name = storeVisit.ReceiverName
                        };
                    else
                        task.AssignedRole = storeVisit.ReceiverRoles?.FirstOrDefault();

                    // OriginalUser mirrors AssignedUser, so it is null when the task went to a
                    // role.
                    task.OriginalUser = task.AssignedUser;
                    task.Location = new Models.Common.Location
                    {
                        Id = storeVisit.LocationId.ToString(),
                        Name = storeVisit.LocationName
                    };
                    // The question id is the same FormFieldId the lookup above queries by, which
                    // is how a later run sees this task and skips creating another.
                    task.QuestionId = field.FormFieldId;
                    task.IsAutoCreated = true;

                    await DistributedTaskService.Insert(task);
                    
                    // One toast is shown for each task created.
                    StringHelper.ToToast(AppStrings.FollowupTaskCreated, ToastType.Info);
                }
                else if (!isYesChosen && tasks.Any())
                {
                    await DistributedTaskService.DeleteAll(tasks);
                }
            }
        }

        /// <summary>
        /// Sends a store-visit form to the API; the delegate receives API state changes during the
        /// call.
        /// </summary>
        public async Task<CustomFormConductFieldResponseApiDto> UpdateRemote(CustomForm customForm,
            RequestMetaInfo metaInfo = null, OnApiStateChangedDelegate apiStateChangedDelegate = null)
        {
            return await CallApiAsync(async () =>
            {
                return await ApiService.Update(customForm, metaInfo);
            }, apiStateChangedDelegate, true);
        }

        /// <summary>
        /// Task-form upload, identified by parent and requirement ids; it returns the API's string
        /// result.
        /// </summary>
        public async Task<string> UpdateRemote(CustomForm model, string parentId, string reqId, RequestMetaInfo metaInfo = null, OnApiStateChangedDelegate apiStateChangedDelegate = null)
        {
            return await CallApiAsync(async () =>
            {
                return await ApiService.Update(model, parentId, reqId, metaInfo);
            }, apiStateChangedDelegate, true);
        }

        /// <summary>
        /// Loads the forms of the given type owned by the entities' ids, then deletes them. The
        /// cast selects the base data service's DeleteAll, which takes the loaded models.
        /// </summary>
        public async Task DeleteAllByOwningEntities<T>(IList<T> owningEntities, CustomFormType type) where T : IEntity
        {
            await SynchronizeLocalAsync(async () =>
            {
                return await DataService.GetAllByIds(owningEntities.Select(x => x.Id), type);
            }, async model =>
            {
                return await ((IDataService<CustomForm, CustomFormData>)DataService).DeleteAll(model);
            }, null, nameof(DeleteAllByOwningEntities));
        }

        /// <summary>
        /// Fetches previous answers for a store visit's field, stores them on the local form found
        /// by cfGuid, then re-reads them from the store. If the sync yields null, null is returned.
        /// </summary>
        public async Task<IList<CustomFormPreviousAnswer>> SynchronizePreviousAnswers(string svId, string cfGuid, string fieldId)
        {
            var response = await SynchronizeAsync(async () =>
            {
                return await ApiService.GetPreviousAnswers(svId, fieldId);
            }, async model =>
            {
                return await SetPreviousAnswers(cfGuid, fieldId, model);
            }, null, nameof(SynchronizePreviousAnswers));

            if(response != null)
                return await GetPreviousAnswers(cfGuid, fieldId);

            return null;
        }

        /// <summary>
        /// If no field has the given FormFieldId, the form is re-inserted unchanged; the returned
        /// id is whatever the insert yields.
        /// </summary>
        private async Task<DataSetId> SetPreviousAnswers(string cfGuid, string fieldId, IList<CustomFormPreviousAnswer> previousAnswers)
        {
            var customForm = await DataService.GetByGuid(cfGuid);

            // Fields are matched by their form field id, the id the previous answers were asked for.
            var field = customForm.Sections?.SelectMany(x => x.Fields).ToList().FirstOrDefault(x => x.FormFieldId == fieldId);
            if (field != null)
                field.PreviousAnswers = previousAnswers;

            return await DataService.Insert(customForm);
        }

        private async Task<IList<CustomFormPreviousAnswer>> GetPreviousAnswers(string cfGuid, string fieldId)
        {
            var customForm = await DataService.GetByGuid(cfGuid);
            // Reads back from the store rather than returning the API list, so callers get what
            // was actually persisted.
            var field = customForm.Sections?.SelectMany(x => x.Fields).ToList().FirstOrDefault(x => x.FormFieldId == fieldId);
            return field?.PreviousAnswers;
        }

        // support methods

        private CustomForm MergeCustomForms(CustomForm customForm, StoreVisitsCustomForm storeVisitCustomForm)
        {
            // With a stored response and both section lists present, the definition is merged into
            // the stored form. Otherwise a new form is built that uses the definition's section
            // list directly.
            if (customForm != null && customForm.Sections != null && storeVisitCustomForm.Sections != null)
            {
                var oldFields = customForm.Sections.SelectMany(x => x.Fields).ToList();

                // When field rules are off (false or null), every stored field is unhidden, so no
                // field stays hidden without rules.
                if (storeVisitCustomForm.FormFieldRulesSetEnabled != true && oldFields.Any())
                {
                    foreach (var oldField in oldFields)
                    {
                        oldField.IsHidden = false;
                    }
                }

                var newFields = storeVisitCustomForm.Sections.SelectMany(x => x.Fields).ToList();
                // Stored fields that the definition no longer contains, judged by CustomFormField
                // equality, are dropped from every section.
                var removeFields = oldFields.Except(newFields);

                foreach (var section in customForm.Sections)
                {
                    section.Fields = section.Fields.Except(removeFields).ToList();
                }

                // Sections emptied by that removal are deleted. Walking backwards keeps RemoveAt
                // from shifting sections not yet checked; for example, with sections 0–2 and
                // section 1 empty, removing index 1 leaves index 0 still valid.
                for (int i = customForm.Sections.Count() - 1; i >= 0; i--)
                {
                    if (customForm.Sections[i].Fields.Count == 0)
                    {
                        customForm.Sections.RemoveAt(i);
                    }
                }

                // AllowMergeCustomForms is called for field pairs during the section merge.
                customForm.Sections.MergeSections(storeVisitCustomForm.Sections, false, AllowMergeCustomForms);
            }
            else
            {
                customForm = new CustomForm
                {
                    FormGuid = storeVisitCustomForm.Guid,
                    Sections = storeVisitCustomForm.Sections
                };
            }

            // Definition-level settings always overwrite the stored ones, in both branches.
            customForm.Name = storeVisitCustomForm.Name;
            customForm.FormType = storeVisitCustomForm.Type.ToNullableInt().ConvertToEnum<CustomFormType>();
            customForm.ForceCompletion = storeVisitCustomForm.ForceCompletion;
            customForm.HideScore = storeVisitCustomForm.HideScore;
            customForm.FormFieldRulesSetEnabled = storeVisitCustomForm.FormFieldRulesSetEnabled;
            customForm.RulesVersion = storeVisitCustomForm.RulesVersion;
            customForm.RulesListV1 = storeVisitCustomForm.RulesListV1;
            
            // Sections are ordered by their string Id, so "10" sorts before "2".
            customForm.Sections = customForm.Sections.OrderBy(x => x.Id).ToList();

            return customForm;
        }
        
        /// <summary>
        /// Copies the definition field's values into the stored field, except IsHidden and
        /// HasPreviousAnswers, which keep their stored values. It returns false in every case.
        /// </summary>
        private bool AllowMergeCustomForms(CustomFormField toField, CustomFormField fromField, string sectionId)
        {
            if (toField != null)
            {
                toField.CopyPropertiesFromWithIgnore(fromField, overrideObject: false, ignore: true, nameof(CustomFormField.IsHidden), nameof(CustomFormField.HasPreviousAnswers));
            }

            return false;
        }
    }
}
