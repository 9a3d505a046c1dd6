/*
 * Code-behind for a XAML menu view whose button clicks forward the clicked button's Source to the
 * bound view model's view-selection command.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZennoVex.ViewModels.TaskViews;
using ZennoVex.Controls.ButtonRoundControl;

namespace ZennoVex.Views.Tasks.TaskList
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TaskViewMenuView : ContentView
    {
        public TaskViewMenuView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Does nothing unless BindingContext is a TaskViewsViewModel; a sender other than
        /// ButtonRound passes null to the command.
        /// </summary>
        private void OnViewClicked(object sender, EventArgs e)
        {
            (BindingContext as TaskViewsViewModel)?.SelectViewCommand.Execute((sender as ButtonRound)?.Source);
        }
    }
}
