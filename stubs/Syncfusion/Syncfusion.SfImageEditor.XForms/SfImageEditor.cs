// Stand-in for Syncfusion's SfImageEditor: a plain Xamarin.Forms view that saves its image source as it is.
using System;
using System.IO;
using System.Threading;
using Xamarin.Forms;

namespace Syncfusion.SfImageEditor.XForms
{
    public class SfImageEditor : ContentView
    {
        public static readonly BindableProperty SourceProperty = BindableProperty.Create(nameof(Source), typeof(ImageSource), typeof(SfImageEditor), null);
        public static readonly BindableProperty PanningModeProperty = BindableProperty.Create(nameof(PanningMode), typeof(PanningMode), typeof(SfImageEditor), PanningMode.SingleFinger);

        public event EventHandler<ImageSavingEventArgs> ImageSaving;
        public event EventHandler<ImageEditedEventArgs> ImageEdited;

        public ImageSource Source { get => (ImageSource)GetValue(SourceProperty); set => SetValue(SourceProperty, value); }
        public PanningMode PanningMode { get => (PanningMode)GetValue(PanningModeProperty); set => SetValue(PanningModeProperty, value); }

        public void SetToolbarItemVisibility(string itemNames, bool isVisible)
        {
        }

        /// <summary>Hands the image to ImageSaving as a stream.</summary>
        public void Save()
        {
            Stream stream = null;
            if (Source is StreamImageSource streamSource)
            {
                stream = streamSource.Stream(CancellationToken.None).GetAwaiter().GetResult();
            }
            else if (Source is FileImageSource fileSource && File.Exists(fileSource.File))
            {
                stream = File.OpenRead(fileSource.File);
            }

            ImageSaving?.Invoke(this, new ImageSavingEventArgs(stream ?? new MemoryStream()));
        }

        public void Reset() => ImageEdited?.Invoke(this, new ImageEditedEventArgs(false));
    }

    public class ImageSavingEventArgs : EventArgs
    {
        public ImageSavingEventArgs(Stream stream)
        {
            Stream = stream;
        }

        public Stream Stream { get; }

        public bool Cancel { get; set; }
    }

    public class ImageEditedEventArgs : EventArgs
    {
        public ImageEditedEventArgs(bool isImageEdited)
        {
            IsImageEdited = isImageEdited;
        }

        public bool IsImageEdited { get; }
    }

    public enum PanningMode
    {
        SingleFinger,
        TwoFinger
    }
}
