/*
 * Forwards taps on a product row's two action buttons to the page hosting the row. Each handler
 * takes the product from the tapped button's binding context and calls the matching method on the
 * checklist page or the inspection page, depending on ParentPage's runtime type.
 */
using System;
using ZennoVex.Models.UseBy;
using ZennoVex.Views.BaseViews;
using ZennoVex.Views.UseBy.UseByInspection;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.UseBy.UseByChecklist
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InspectionProductCell : ContentView
    {
        public InspectionProductCell()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The host must set this before taps do anything; when null or another page type, both
        /// handlers do nothing.
        /// </summary>
        public BasePage ParentPage { get; set; }

        private async void PrimaryActionBtn_OnClicked(object sender, EventArgs e)
        {
            var btn = (View) sender;
            var c = btn.BindingContext;
            // Taps on buttons not bound to a ProductVm are ignored.
            if (c is ProductVm useByProduct)
            {
                if (ParentPage is UseByChecklistPage useByPage) await useByPage.SelectPrimaryAction(useByProduct);
                if (ParentPage is UseByInspectionPage useByInspectionPage)
                    await useByInspectionPage.SelectPrimaryAction(useByProduct);
            }
        }

        private void SecondaryActionBtn_OnClicked(object sender, EventArgs e)
        {
            var btn = (View) sender;
            var c = btn.BindingContext;
            if (c is ProductVm useByProduct)
            {
                // The secondary action also receives the button itself and is not awaited.
                if (ParentPage is UseByChecklistPage page) page.SelectSecondaryAction(btn, useByProduct);
                if (ParentPage is UseByInspectionPage useByInspectionPage)
                    useByInspectionPage.SelectSecondaryAction(btn, useByProduct);
            }
        }
    }
}
