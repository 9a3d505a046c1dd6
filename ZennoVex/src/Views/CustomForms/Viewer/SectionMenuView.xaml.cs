/*
 * A Xamarin.Forms view that passes each section-button tap to the section-selection command of its
 * bound view model.
 */
using System;
using ZennoVex.Controls.ButtonRoundControl;
using ZennoVex.ViewModels.CustomForms.Viewer;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.CustomForms.Viewer
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SectionMenuView : ContentView
    {
        public SectionMenuView()
        {
            InitializeComponent();
        }

        void OnSectionClicked(object sender, EventArgs e)
        {
            // A tap does nothing unless the binding context is a CustomFormsViewModel.
            if (this.BindingContext is CustomFormsViewModel viewModel)
            {
                // The tapped button's Source value becomes the command parameter.
                viewModel.SelectSectionCommand.Execute((sender as ButtonRound).Source);
            }
        }
    }
}
