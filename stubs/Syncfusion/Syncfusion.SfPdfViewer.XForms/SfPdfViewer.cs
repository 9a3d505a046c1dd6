// Stand-in for Syncfusion's SfPdfViewer: a plain Xamarin.Forms view holding the loaded document stream.
using System;
using System.IO;
using System.Resources;
using Xamarin.Forms;

namespace Syncfusion.SfPdfViewer.XForms
{
    public class SfPdfViewer : ContentView
    {
        public static readonly BindableProperty InputFileStreamProperty = BindableProperty.Create(nameof(InputFileStream), typeof(Stream), typeof(SfPdfViewer), null);
        public static readonly BindableProperty ViewModeProperty = BindableProperty.Create(nameof(ViewMode), typeof(PdfViewMode), typeof(SfPdfViewer), PdfViewMode.Continuous);

        public event EventHandler<DocumentSaveInitiatedEventArgs> DocumentSaveInitiated;

        public Stream InputFileStream { get => (Stream)GetValue(InputFileStreamProperty); set => SetValue(InputFileStreamProperty, value); }
        public PdfViewMode ViewMode { get => (PdfViewMode)GetValue(ViewModeProperty); set => SetValue(ViewModeProperty, value); }
        public Toolbar Toolbar { get; } = new Toolbar();

        public void LoadDocument(Stream stream) => InputFileStream = stream;

        public void LoadDocument(Stream stream, string fileName) => InputFileStream = stream;

        /// <summary>Hands a copy of the loaded document to DocumentSaveInitiated.</summary>
        public void SaveDocument()
        {
            // The saved copy is the loaded bytes unchanged, since this stub shows no pages and
            // keeps no edits; the real viewer saves the document with its changes.
            var saveStream = new MemoryStream();
            var input = InputFileStream;
            if (input != null)
            {
                if (input.CanSeek)
                {
                    input.Position = 0;
                }

                input.CopyTo(saveStream);
                saveStream.Position = 0;
            }

            DocumentSaveInitiated?.Invoke(this, new DocumentSaveInitiatedEventArgs(saveStream));
        }
    }

    public class Toolbar
    {
        /// <summary>
        /// Does nothing in this stub; the real viewer shows or hides the named toolbar items.
        /// </summary>
        public void SetToolbarItemVisibility(string toolbarItemNames, bool visible)
        {
        }
    }

    public class DocumentSaveInitiatedEventArgs : EventArgs
    {
        public DocumentSaveInitiatedEventArgs(Stream saveStream)
        {
            SaveStream = saveStream;
        }

        public Stream SaveStream { get; }
    }

    public static class PdfViewerResourceManager
    {
        public static ResourceManager Manager { get; set; }
    }

    public enum PdfViewMode
    {
        Continuous,
        PageByPage
    }
}
