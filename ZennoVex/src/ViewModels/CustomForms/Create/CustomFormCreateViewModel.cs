/*
 * Lets the user build a new custom form one question at a time and then save the whole form.
 * SaveQuestion turns the question inputs (title, text or number type, default value, required
 * flag) into a field appended to CustomForm.Fields, then resets those inputs. Save checks that
 * there is at least one field, that the title is not blank and that no existing form already has
 * that title. It then prompts for a description, sends the form to the custom forms module and, on
 * a non-null result, raises OnCreateCustomForm and unwinds the modal stack. CustomForm comes from
 * the navigation data in Initialize and must be set before questions are added or the form is
 * saved; IsLoading keeps both save paths from running twice at once.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using ZennoVex.Extensions;
using ZennoVex.Helpers;
using ZennoVex.Modules.CustomFormsModule;
using ZennoVex.Models.CustomForms;
using ZennoVex.Models.CustomForms.Fields;
using ZennoVex.ViewModels.BaseViewModels;
using ZennoVex.ViewModels.Popups.Selectors;
using Xamarin.Forms;
using Splat;
using ZennoVex.Resources;
using System.Linq;

namespace ZennoVex.ViewModels.CustomForms.Create
{
    public class CustomFormCreateViewModel : BaseViewModel
    {
        /// <summary>
        /// The default title is a localized prefix followed by the date and time at which the view
        /// model was constructed.
        /// </summary>
        private string _title = $"{AppStrings.CustomFormOn} {DateTime.Now.ToDateTimeFormat(DateTimeFormatType.DateTimeFormat)}";
        private string _questionTitle = string.Empty;
        private string _questionDefaultValue = string.Empty;
        private string _questionDefaultNumberValue = string.Empty;
        private CustomFormTypeVm _customForm;
        private bool _isTextSelected = true;
        private bool _isNumberSelected;
        private bool _isRequired;
        /// <summary>
        /// Both callbacks are cleared in Dispose, so subscribers must not rely on them firing after
        /// the view model is disposed.
        /// </summary>
        public Action<CustomFormTypeVm> OnCreateCustomForm;
        public Action OnBottomScroll;
        /// <summary>
        /// Holds the existing forms, loaded by IsTitleUnique on its first call and reused by later
        /// Save attempts in this view model.
        /// </summary>
        private IList<CustomFormTypeVm> _customFormList;

        /// <summary>
        /// Resolved from the Splat locator on every access rather than cached.
        /// </summary>
        private ICustomFormsModule CustomFormsModule => Locator.Current.GetService<ICustomFormsModule>();

        public CustomFormTypeVm CustomForm
        {
            get => _customForm;
            set
            {
                _customForm = value;
                OnPropertyChanged(nameof(CustomForm));
            }
        }

        public string Title
        {
            get => _title;
            set
            {
                _title = value;
                // The save button's look depends on whether the title is blank, so it is
                // re-notified along with Title.
                OnPropertyChanged(nameof(SaveBtnColor));
                OnPropertyChanged(nameof(Title));
            }
        }

        public string QuestionTitle
        {
            get => _questionTitle;
            set
            {
                _questionTitle = value;
                OnPropertyChanged(nameof(QuestionTitle));
            }
        }
        public string QuestionDefaultValue
        {
            get => _questionDefaultValue;
            set
            {
                _questionDefaultValue = value;
                OnPropertyChanged(nameof(QuestionDefaultValue));
            }
        }

        public string QuestionDefaultNumberValue
        {
            get => _questionDefaultNumberValue;
            set
            {
                _questionDefaultNumberValue = value;
                OnPropertyChanged(nameof(QuestionDefaultNumberValue));
            }
        }

        /// <summary>
        /// IsTextSelected and IsNumberSelected act as a radio pair: setting one true clears the
        /// other and its default value. Setting the active one false is undone, so one type always
        /// stays selected. For example, with text selected, setting IsTextSelected false leaves
        /// both flags false, and the check below sets it back to true.
        /// </summary>
        public bool IsTextSelected
        {
            get => _isTextSelected;
            set
            {
                _isTextSelected = value;
                if (value)
                {
                    // Writes the backing field directly so the IsNumberSelected setter does not
                    // run and recurse back into this one, then raises its notification by hand.
                    _isNumberSelected = false;
                    OnPropertyChanged(nameof(IsNumberSelected));

                    QuestionDefaultNumberValue = string.Empty;
                }
                if (!_isTextSelected && !_isNumberSelected)
                {
                    _isTextSelected = true;
                }

                OnPropertyChanged(nameof(IsTextSelected));
            }
        }

        public bool IsNumberSelected
        {
            get => _isNumberSelected;
            set
            {
                _isNumberSelected = value;
                if (value)
                {
                    _isTextSelected = false;
                    OnPropertyChanged(nameof(IsTextSelected));

                    QuestionDefaultValue = string.Empty;
                }
                if (!_isTextSelected && !_isNumberSelected)
                {
                    _isNumberSelected = true;
                }

                OnPropertyChanged(nameof(IsNumberSelected));
            }
        }

        public bool IsRequired
        {
            get => _isRequired;
            set
            {
                _isRequired = value;
                OnPropertyChanged(nameof(IsRequired));
            }
        }

        /// <summary>
        /// Each read returns a new LockedCommand that wraps SaveQuestion.
        /// </summary>
        public ICommand SaveQuestionCommand
        {
            get
            {
                return new LockedCommand(
                    async () =>
                    {
                        await SaveQuestion();
                    }
                );
            }
        }


        public CustomFormCreateViewModel()
        {
            BarTitle = AppStrings.AddCustomForm;
            SaveBtnText = AppStrings.Create;
        }

        public override void Initialize(object navigationData = null)
        {
            base.Initialize(navigationData);

            // Any other navigation data is ignored and leaves CustomForm null.
            if (navigationData is CustomFormTypeVm resultTask)
            {
                CustomForm = resultTask;
            }
        }

        public override void Dispose()
        {
            OnCreateCustomForm = null;
            OnBottomScroll = null;

            base.Dispose();
        }

        public override async Task<bool> HandleClose()
        {
            await NavigationService.UnwindModalStackWith<CommonItemSelectorViewModel>();
            return false;
        }

        public async Task RemoveField(BaseFieldVm baseCfField)
        {
            if (baseCfField == null)
            {
                return;
            }

            // The field is removed only if the user confirms; cancelling leaves Fields untouched.
            var confirmed = await UserDialogs.Instance.ConfirmAsync(AppStrings.RemoveQuestionMessage, AppStrings.AreYouSure, AppStrings.Yes, AppStrings.No);
            if (confirmed)
            {
                CustomForm.Fields.Remove(baseCfField);
                OnPropertyChanged(nameof(CustomForm));
                OnPropertyChanged(nameof(SaveBtnColor));
            }
        }

        public override bool IsSaveBtnAvailable()
        {
            // When CustomForm or Fields is null, the null-conditional count compares as null > 0,
            // which is false, so the button is unavailable.
            return CustomForm?.Fields?.Count > 0 && !string.IsNullOrWhiteSpace(Title);
        }

        public override async Task Save()
        {
            // A second tap while a save is running is ignored.
            if (IsLoading)
            {
                return;
            }

            try
            {
                IsLoading = true;

                // The checks run in order: at least one question, a non-blank title, then a unique
                // title. The first one that fails shows its alert and stops the save.
                if (CustomForm.Fields.Count == 0)
                {
                    await UserDialogs.Instance.AlertAsync(AppStrings.YouMustAddQuestion, AppStrings.Error, AppStrings.OK);
                    return;
                }
                else if (string.IsNullOrWhiteSpace(Title))
                {
                    await UserDialogs.Instance.AlertAsync(AppStrings.AllCustomFormsRequireTitle, AppStrings.Error, AppStrings.OK);
                    return;
                }
                else if (!await IsTitleUnique())
                {
                    await UserDialogs.Instance.AlertAsync(AppStrings.ThisFormTitleUse, AppStrings.Error, AppStrings.OK);
                    return;
                }

                var result = await UserDialogs.Instance.PromptAsync(
                    message: AppStrings.AddRequirementTitleMessage,
                    title: AppStrings.CustomForm,
                    okText: AppStrings.OK,
                    cancelText: AppStrings.Cancel,
                    placeholder: AppStrings.AddCustomFormPlaceholder,
                    inputType: InputType.Default);

                // Cancelling the description prompt clears the description and ends the save
                // without calling the module, leaving this screen open.
                if (result == null || !result.Ok)
                {
                    CustomForm.Description = string.Empty;
                    return;
                }

                // If the user enters only blanks, the placeholder text is used as the description.
                CustomForm.Description = !string.IsNullOrWhiteSpace(result.Value) ? result.Value : AppStrings.AddCustomFormPlaceholder;

                var isSuccess = false;

                CustomForm.Name = Title;
                // A new CancellationToken built this way is never cancelled, so the save cannot be
                // aborted from here.
                var newCustomform = await CustomFormsModule.Save(CustomForm, new System.Threading.CancellationToken() { });
                if (newCustomform != null)
                {
                    isSuccess = true;
                    // The description entered here is copied onto the returned form that is handed
                    // to OnCreateCustomForm.
                    newCustomform.Description = CustomForm.Description;
                }

                // A null result from the module skips the callback and navigation, so the user
                // stays on this screen.
                if (isSuccess)
                {
                    OnCreateCustomForm?.Invoke(newCustomform);
                    await NavigationService.UnwindModalStackWith<CommonItemSelectorViewModel>();
                }
            }
            finally
            {
              // Runs on every exit, including the validation early returns, so IsLoading cannot
              // stay stuck at true.
              IsLoading = false;
            }
        }

        private async Task SaveQuestion()
        {
            if (IsLoading)
            {
                return;
            }

            IsLoading = true;

            if (string.IsNullOrWhiteSpace(QuestionTitle))
            {
                await UserDialogs.Instance.AlertAsync(AppStrings.QuestionRequiresFieldLabel, AppStrings.Error, AppStrings.OK);
                // There is no try/finally here, so IsLoading has to be reset by hand before
                // returning.
                IsLoading = false;
                return;
            }

            var field = new BaseFieldVm()
            {
                Guid = Guid.NewGuid().ToString(),
                Title = QuestionTitle,
                IsRequired = IsRequired
            };

            // The field type comes from the radio pair, and its value comes from the default-value
            // input that matches that type.
            if (IsTextSelected)
            {
                field.FieldType = FieldTypeVm.SingleLineTextBox;
                field.Value = QuestionDefaultValue;
            }
            else if (IsNumberSelected)
            {
                field.FieldType = FieldTypeVm.Number;
                field.Value = QuestionDefaultNumberValue;
            }

            // Resets the inputs for the next question. Setting IsTextSelected true also clears the
            // number default.
            IsTextSelected = true;
            QuestionTitle = string.Empty;
            QuestionDefaultValue = string.Empty;
            QuestionDefaultNumberValue = string.Empty;
            IsRequired = false;

            CustomForm.Fields.Add(field);
            OnPropertyChanged(nameof(CustomForm));

            // The scroll callback and the IsLoading reset are posted to the main thread after a 1
            // ms delay. Until that work runs, another SaveQuestion call is refused by the
            // IsLoading check.
            Device.BeginInvokeOnMainThread(async () =>
            {
                await Task.Delay(1);
                OnBottomScroll?.Invoke();
                IsLoading = false;
                OnPropertyChanged(nameof(SaveBtnColor));
            });
        }

        private async Task<bool> IsTitleUnique()
        {
            // ??= loads the list only once; a null result leaves the cache empty, so the next
            // check tries again.
            _customFormList ??= await CustomFormsModule.GetCustomFormTasks(new System.Threading.CancellationToken() { });

            // The title is unique when no existing name equals it under a current-culture,
            // case-insensitive comparison. For example, an existing "Audit" blocks "audit". If the
            // list is null, the null-conditional lookup yields null, so the title counts as
            // unique.
            return _customFormList?.FirstOrDefault(x => string.Compare(x.Name, Title, StringComparison.CurrentCultureIgnoreCase) == 0) is null;
        }
    }
}
