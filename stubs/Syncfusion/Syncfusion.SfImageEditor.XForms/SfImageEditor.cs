// Stand-in for Syncfusion's SfImageEditor: a plain Xamarin.Forms view with one tool of the editor's toolbar (Rotate,
// a quarter turn clockwise, drawn with SkiaSharp); Save hands the edited picture (else the source as it is) to ImageSaving.
using System;
using System.IO;
using System.Threading;
using SkiaSharp;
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

        private byte[] _edited;

        public SfImageEditor()
        {
            var rotate = new Button { Text = "Rotate", AutomationId = "ImageEditorRotate" };
            rotate.Clicked += (sender, e) => Rotate();
            Content = new StackLayout { Children = { rotate } };
        }

        /// <summary>
        /// Empty body: the stub's toolbar holds only the Rotate button, so this call changes
        /// nothing, whereas the Syncfusion editor shows or hides the named toolbar items.
        /// </summary>
        public void SetToolbarItemVisibility(string itemNames, bool isVisible)
        {
        }

        /// <summary>Hands the edited image (else the source) to ImageSaving as a stream.</summary>
        public void Save()
        {
            // Cancel on the event args is never read, and nothing is written to the device; the
            // Syncfusion editor saves the image itself unless a handler sets Cancel.
            var bytes = _edited ?? SourceBytes();
            ImageSaving?.Invoke(this, new ImageSavingEventArgs(bytes != null ? new MemoryStream(bytes) : new MemoryStream()));
        }

        public void Reset()
        {
            _edited = null;
            ImageEdited?.Invoke(this, new ImageEditedEventArgs(false));
        }

        /// <summary>Turns the picture a quarter clockwise; the editor then counts as edited.</summary>
        private void Rotate()
        {
            var bytes = _edited ?? SourceBytes();
            using var bitmap = bytes == null ? null : SKBitmap.Decode(bytes);
            if (bitmap == null)
            {
                return;
            }

            using var rotated = new SKBitmap(bitmap.Height, bitmap.Width);
            using (var canvas = new SKCanvas(rotated))
            {
                canvas.Translate(rotated.Width, 0);
                canvas.RotateDegrees(90);
                canvas.DrawImage(SKImage.FromBitmap(bitmap), 0, 0);
            }

            using var data = rotated.Encode(SKEncodedImageFormat.Png, 100);
            _edited = data.ToArray();
            ImageEdited?.Invoke(this, new ImageEditedEventArgs(true));
        }

        private byte[] SourceBytes()
        {
            using var stream = Source is StreamImageSource streamSource
                ? streamSource.Stream(CancellationToken.None).GetAwaiter().GetResult()
                : Source is FileImageSource fileSource && File.Exists(fileSource.File) ? File.OpenRead(fileSource.File) : null;
            if (stream == null)
            {
                return null;
            }

            using var memory = new MemoryStream();
            stream.CopyTo(memory);
            return memory.ToArray();
        }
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
