/*
 * Shows the earlier answers given to one custom form field during a store visit. The caller must
 * set StoreVisitId, CustomFormGuid and CfField before Initialize and LoadData run. Initialize
 * subscribes to CustomFormService with a key built from the store visit id, and LoadData asks the
 * service to synchronize previous answers for this field. OnCustomFormChanged handles each form
 * the subscription delivers: it finds this field's answers, maps them to view models and, for
 * selector fields, turns stored option ids into option names. Tapping an answer opens read-only
 * modal screens for its attachments, comments or tasks when there are any.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using AutoMapper;
using Splat;
using ZennoVex.Helpers;
using ZennoVex.Models.CustomForms;
using ZennoVex.Models.CustomForms.Fields;
using ZennoVex.Services.App.Services.CustomForms;
using ZennoVex.Services.App.Services.StoreVisits;
using ZennoVex.ViewModels.BaseViewModels;
using ZennoVex.ViewModels.CustomForms.FollowUpTask;
using ZennoVex.ViewModels.FileUpload;

namespace ZennoVex.ViewModels.CustomForms.PreviousAnswers
{
    public class PreviousAnswersViewModel : CachingBaseViewModel
    {
        /// <summary>
        /// Both services are resolved once, when the view model is constructed.
        /// </summary>
        private readonly IStoreVisitService StoreVisitService = Locator.Current.GetService<IStoreVisitService>();
        private readonly ICustomFormService CustomFormService = Locator.Current.GetService<ICustomFormService>();

        private ObservableCollection<CustomFormPreviousAnswerVm> _previousAnswersItems;

        public ObservableCollection<CustomFormPreviousAnswerVm> PreviousAnswersItems
        {
            get => _previousAnswersItems;
            set
            {
                _previousAnswersItems = value;
                OnPropertyChanged(nameof(PreviousAnswersItems));
            }
        }

        /// <summary>
        /// Must be set before Initialize, because the subscription key is built from it there.
        /// </summary>
        public string StoreVisitId { get; set; } = string.Empty;
        public string CustomFormGuid { get; set; } = string.Empty;
        public BaseFieldVm CfField { get; set; }

        #region Commands
        public ICommand AttachmentsTapedCommand
        {
            get
            {
                return new LockedCommand(
                    async param =>
                    {
                        await OpenAttachmentsScreen(param);
                    }
                );
            }
        }

        public ICommand CommentsTapedCommand
        {
            get
            {
                return new LockedCommand(
                    async param =>
                    {
                        await OpenComments(param);
                    }
                );
            }
        }

        public ICommand TasksTapedCommand
        {
            get
            {
                return new LockedCommand(
                    async param =>
                    {
                        await OpenTasksScreen(param);
                    }
                );
            }
        }
        #endregion

        public override void Initialize(object navigationData = null)
        {
            base.Initialize(navigationData);

            // The key is the store visit id followed by the enum name; for example, id "42" gives
            // "42StoreVisit".
            Subscribe<Services.App.Models.CustomForms.CustomForm>(CustomFormService, OnCustomFormChanged,
                StoreVisitId + CustomFormType.StoreVisit.ToString());
        }

        public override async Task LoadData()
        {
            await base.LoadData();

            // Uses CfField.FieldId, so CfField must already be set when data is loaded.
            await CustomFormService.SynchronizePreviousAnswers(StoreVisitId, CustomFormGuid, CfField.FieldId);
        }

        private void OnCustomFormChanged(Services.App.Models.CustomForms.CustomForm newdata)
        {
            if (newdata == null)
                return;

            // Flattens the fields of all sections and takes the first one whose FormFieldId
            // matches. If Sections is null, the whole chain short-circuits and field is null.
            var field = newdata.Sections?.SelectMany(x => x.Fields).ToList()
                .FirstOrDefault(x => x.FormFieldId == CfField.FieldId);

            // When no field matched, null is passed to the mapper in place of the answer list.
            var cfAnswers = Mapper.Map<IList<Services.App.Models.CustomForms.CustomFormPreviousAnswer>, IList<CustomFormPreviousAnswerVm>>(field?.PreviousAnswers);

            if (cfAnswers != null)
            {
                // Selector answers are stored as comma-separated option ids, and each is replaced
                // by the matching option names joined with ", ". For example, "3,7" with options 3
                // "Yes" and 7 "Partial" becomes "Yes, Partial". Ids with no matching option are
                // dropped, and the mapped answers are changed in place.
                if (CfField is SelectorFieldVm selectorField) // for selector item
                {
                    foreach (var cfAnswer in cfAnswers)
                    {
                        // Blank answers are left as they are.
                        if (string.IsNullOrWhiteSpace(cfAnswer.FieldValue.Value))
                            continue;

                        var values = cfAnswer.FieldValue.Value.Split(',');
                        var selectedOptions = new List<string>();

                        if (values != null && values.Any())
                        {
                            foreach (var option in values)
                            {
                                var item = selectorField.SelectorItems.FirstOrDefault(x => x.Id.ToString() == option);
                                if (item != null)
                                    selectedOptions.Add(item.Name);
                            }
                        }

                        cfAnswer.FieldValue.Value = string.Join(", ", selectedOptions);
                    }
                    
                }
            }

            PreviousAnswersItems = new ObservableCollection<CustomFormPreviousAnswerVm>(cfAnswers);
            IsDataAvailable = true;
        }

        private async Task OpenAttachmentsScreen(object param)
        {
            // The tap does nothing unless the answer has at least one attachment.
            if (param is CustomFormPreviousAnswerVm item && item.AttachmentCount > 0)
            {
                // The attachments screen is set up for viewing only: editing and the add button
                // are turned off.
                await NavigationService.OpenModalAsync<FileUploadViewModel>(item.Attachments,
                    initVm =>
                    {
                        initVm.BarImage = "title_attachments.png";
                        initVm.BarTitle = Resources.AppStrings.Attachments;
                        initVm.IsEditable = false;
                        initVm.AddButtonEnabled = false;
                    });
            }
        }

        private async Task OpenTasksScreen(object param)
        {
            if (param is CustomFormPreviousAnswerVm item && item.TaskCount > 0)
            {
                // Passes the answer's tasks as navigation data; FollowUpTaskListViewModel shows
                // them only if they arrive as a List of task items.
                await NavigationService.OpenModalAsync<FollowUpTaskListViewModel>(item.Tasks,
                    initVm =>
                    {

                    });
            }
        }

        private async Task OpenComments(object param)
        {
            if (param is CustomFormPreviousAnswerVm item && item.CommentCount > 0)
            {
                await NavigationService.OpenModalAsync<ZennoVex.ViewModels.Comments.CommentViewModel>(item.Comments,
                    initVm =>
                    {
                        // Comments from a previous answer are opened read-only.
                        initVm.IsReadOnly = true;
                    });
            }
        }
    }
}
