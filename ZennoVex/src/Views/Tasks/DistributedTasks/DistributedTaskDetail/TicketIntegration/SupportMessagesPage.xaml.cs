/*
 * Hosts the support messages screen, tracking XAML load errors instead of throwing them and
 * supplying a default view model before base initialization.
 */
using System;
using ZennoVex.Extensions;
using ZennoVex.ViewModels.Tasks.DistributedTasks.DistributedTaskDetail.TicketIntegration;
using ZennoVex.Views.BaseViews;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.Tasks.DistributedTasks.DistributedTaskDetail.TicketIntegration
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SupportMessagesPage : BasePage
    {
        /// <summary>
        /// Yields null when the binding context is unset or holds another type.
        /// </summary>
        public new SupportMessagesViewModel ViewModel => BindingContext as SupportMessagesViewModel;

        public SupportMessagesPage()
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception ex)
            {
                ex.TrackError();
            }
        }

        public override void Initialize()
        {
            // Keeps a view model bound beforehand and creates one only when it is missing, so
            // base.Initialize always runs with a context.
            if (ViewModel == null)
            {
                BindingContext = new SupportMessagesViewModel();
            }

            base.Initialize();
        }
    }
}
