/*
 * A detail-pane placeholder page that shows a message, by default the prompt to choose a knowledge
 * base, and replaces it with any string passed as navigation data. It closes itself once the
 * device is no longer in landscape tablet mode.
 */
using ZennoVex.Resources;
using ZennoVex.Services.Utilities.Device;
using ZennoVex.ViewModels.BaseViewModels;

namespace ZennoVex.ViewModels.KnowledgeBase.KbList.ChooseKb
{
    public class ChooseKbViewModel : BaseViewModel
    {
        #region private und protected fields

        private string _messageText = AppStrings.ChooseaKnowledgeBase;

        #endregion

        #region Constructors

        public ChooseKbViewModel()
        {
            BarTitle = AppStrings.KnowledgeBase;
        }
        #endregion

        #region Bindable Properties

        public string MessageText
        {
            get => _messageText;
            set
            {
                _messageText = value;
                OnPropertyChanged();
            }
        }

        #endregion

        #region Services

        #endregion

        #region ViewModel Event Handlers /protected

        public override void Initialize(object navigationData = null)
        {
            base.Initialize(navigationData);

            // Only a string replaces the message; null or any other type keeps the default prompt.
            if(navigationData is string)
                MessageText = (string) navigationData;
        }

        

        #endregion

        #region methodes

        #endregion

        #region command implementations

        #endregion

        #region PropertyChanged handlers

        /// <summary>
        /// The page closes itself as soon as an orientation change leaves landscape tablet mode, so
        /// it never remains outside that layout.
        /// </summary>
        public override void OrientationChanged()
        {
            if(!DeviceService.IsLandscapeTabletMode)
            {
                 NavigationService.CloseAsync(this);
            }
        }

        #endregion
    }
}
