/*
 * Sets up the corporate full task detail page and wires its view model to four detail layouts.
 * Initialize supplies a view model when none is bound and registers a data-available callback.
 * When the view model calls that callback, the comment layout and then the dates, people and time
 * layouts are run through their appearing helpers.
 */
using System;

using Xamarin.Forms;
using ZennoVex.ViewModels.Tasks.CorporateTasks.CorporateFullTaskDetail;
using ZennoVex.ViewModels.BaseViewModels;
using ZennoVex.Resources;
using ZennoVex.Extensions;
using ZennoVex.ViewModels;
using ZennoVex.ViewModels.Tasks.CorporateTasks.CorporateTaskDetail;
using ZennoVex.Views.BaseViews;

namespace ZennoVex.Views.Tasks.CorporateTasks.CorporateFullTaskDetail
{
    public partial class CorporateFullTaskDetailPage : BasePage
    {
        public CorporateFullTaskDetailViewModel ViewModel => BindingContext as CorporateFullTaskDetailViewModel;

        public CorporateFullTaskDetailPage()
        {
            InitializeComponent();
        }

        #region Public Methods

        public override void Initialize()
        {
            // A binding context of another type also gets replaced, because the `as` cast yields
            // null.
            if (ViewModel == null) BindingContext = new CorporateFullTaskDetailViewModel();

            if(ViewModel != null)
                ViewModel.OnDataAvailable = InitDetailViews;

            base.Initialize();
        }
        #endregion

        #region Private Methods
        private async void InitDetailViews()
        {
            // Not awaited, so the dates layout starts without waiting for the comment layout.
            CorporateFullTaskDetailCommentLayout.ViewAppearing(500, null);
            await CorporateFullTaskDetailDatesLayout.ViewAppearingDelay(100, 500, null);
            // Each await holds back the next layout until the previous helper's task completes.
            await CorporateFullTaskDetailPeopleLayout.ViewAppearingDelay(100, 500, null);
            await CorporateFullTaskDetailTimeLayout.ViewAppearingDelay(100, 500, null);
        }
        #endregion
    }
}
