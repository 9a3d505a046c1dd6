/*
 * Hosts a Syncfusion PDF viewer and connects it to its view model through delegates. The
 * constructor sets the viewer's resource manager only when none is set yet, and hides the print
 * toolbar item. Initialize creates a view model when the binding context is not one already. It
 * then assigns OnSave and OnLoad so the view model can drive the viewer. When the viewer starts a
 * save, its save stream goes to the view model's command.
 */
namespace ZennoVex.Views.Preview.PdfPreview
{
    using System;
    using System.Reflection;
    using System.Resources;
    using Extensions;
    using Syncfusion.SfPdfViewer.XForms;
    using ViewModels.Preview.PdfPreview;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PdfPreviewPage
    {
        public PdfPreviewViewModel ViewModel => this.BindingContext as PdfPreviewViewModel;

        public PdfPreviewPage()
        {
            this.InitializeComponent();

            if (PdfViewerResourceManager.Manager == null)
            {
                // Manager is static, so the first page sets it and later pages keep it; resources
                // are looked up in this page's assembly.
                PdfViewerResourceManager.Manager = new ResourceManager("Zennovex.Resources.Syncfusion.SfPdfViewer.XForms", this.GetType().GetTypeInfo().Assembly);
            }

            this.PdfViewer.Toolbar.SetToolbarItemVisibility("print", false);
        }

        public override void Initialize()
        {
            if (this.ViewModel == null)
            {
                this.BindingContext = new PdfPreviewViewModel();
            }

            if (this.ViewModel != null)
            {
                this.ViewModel.OnSave = () =>
                {
                    try
                    {
                        this.PdfViewer?.SaveDocument();
                    }
                    catch (Exception exc)
                    {
                        exc.TrackError();
                    }
                };

                this.ViewModel.OnLoad = (stream, fileName) =>
                {
                    // A null, empty or whitespace name loads the stream without a file name.
                    if (string.IsNullOrWhiteSpace(fileName))
                    {
                        this.PdfViewer?.LoadDocument(stream);
                    }
                    else
                    {
                        this.PdfViewer?.LoadDocument(stream, fileName);
                    }
                };
            }

            base.Initialize();
        }

        private void SfPdfViewer_OnDocumentSaveInitiated(object sender, DocumentSaveInitiatedEventArgs args) => this.ViewModel.SavePdfChangingCommand.Execute(args.SaveStream);
    }
}
