/*
 * Connects a Syncfusion image editor to its view model: Initialize gives the view model callbacks
 * that save or reset the editor, the saving event hands the image stream to the view model, and
 * edit events copy the modified flag.
 */
namespace ZennoVex.Views.ImageEditor
{
    using System;
    using ZennoVex.ViewModels.ImageEditor;
    using ZennoVex.Views.BaseViews;
    using Syncfusion.SfImageEditor.XForms;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ImageEditorPage : BasePage
    {
        public ImageEditorViewModel ViewModel => this.BindingContext as ImageEditorViewModel;

        public ImageEditorPage()
        {
            this.InitializeComponent();
            // Hides the editor's own reset and save toolbar items, so these actions come through
            // the view model callbacks set in Initialize.
            this.ImageEditor.SetToolbarItemVisibility("reset,save",false);
        }
        public override void Initialize()
        {
            base.Initialize();
            // If the binding context is not an ImageEditorViewModel, no callbacks are set.
            if (ViewModel!=null)
            {
                this.ViewModel.OnSave = () =>
                {
                    this.ImageEditor.Save();
                };
                this.ViewModel.OnReset = () =>
                {
                    ImageEditor.Reset();
                };
            }

        }
        private void ImageEditor_OnImageSaving(System.Object sender, ImageSavingEventArgs args)
        {
            ViewModel?.ImageSaved(args.Stream);
            // Cancelling stops the editor's own save once the view model has the stream.
            args.Cancel = true;
        }

        private void ImageEditor_ImageEdited(object sender, ImageEditedEventArgs e)
        {
            if (ViewModel != null)
            {
                ViewModel.IsModified = e.IsImageEdited;
            }
        }
    }
}
