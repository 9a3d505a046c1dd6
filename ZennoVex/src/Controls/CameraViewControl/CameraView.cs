/*
 * Cross-platform camera control that holds no camera logic of its own. Its bindable properties
 * carry settings to whatever renders it, and the On methods turn requests into events for that
 * listener. Results come back in through OnPictureTaken and OnPreviewAvailable.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace ZennoVex.Controls.CameraViewControl
{
    public class CameraView : View
    {
        public static readonly BindableProperty IsRapidModeProperty = BindableProperty.Create(nameof(IsRapidMode),
            typeof(bool), typeof(CameraView), true, BindingMode.OneWay);

        public bool IsRapidMode
        {
            get => (bool) GetValue(IsRapidModeProperty);
            set => SetValue(IsRapidModeProperty, value);
        }

        public static readonly BindableProperty IsRearInitializeProperty = BindableProperty.Create(nameof(IsRearInitialize),
            typeof(bool), typeof(CameraView), true, BindingMode.OneWay);

        public bool IsRearInitialize
        {
            get => (bool) GetValue(IsRearInitializeProperty);
            set => SetValue(IsRearInitializeProperty, value);
        }

        /// <summary>
        /// Counter with a default of 0; as a bindable property, it notifies listeners only when the
        /// new value differs from the current one.
        /// </summary>
        public static readonly BindableProperty RequestRedrawCountProperty = BindableProperty.Create(nameof(RequestRedrawCount),
            typeof(long), typeof(CameraView), 0L, BindingMode.OneWay);

        public long RequestRedrawCount
        {
            get => (long) GetValue(RequestRedrawCountProperty);
            set => SetValue(RequestRedrawCountProperty, value);
        }

        public static readonly BindableProperty PictureTakenCommandProperty = BindableProperty.Create(nameof(PictureTakenCommand),
            typeof(ICommand), typeof(CameraView), null, BindingMode.TwoWay);

        public ICommand PictureTakenCommand
        {
            get => (ICommand) GetValue(PictureTakenCommandProperty);
            set => SetValue(PictureTakenCommandProperty, value);
        }

        /// <summary>
        /// Passes the captured bytes straight to the bound command without calling CanExecute
        /// first; with no command bound, the image is dropped.
        /// </summary>
        public void OnPictureTaken(byte[] image)
        {
            PictureTakenCommand?.Execute(image);
        }

        public void OnPreviewAvailable()
        {
            // Handlers receive null as the event args, so they must not read Image from it.
            PreviewAvailable?.Invoke(this, null);
        }
        public event EventHandler<PictureTakenEventArgs> PreviewAvailable;

        /// <summary>
        /// Each of these three methods only raises its matching event; with no subscriber, nothing
        /// happens.
        /// </summary>
        public void OnSwitchCameraSide()
        {
            SwitchCameraSide?.Invoke(this, new EventArgs());
        }
        public event EventHandler SwitchCameraSide;

        public void OnTakePicture()
        {
            TakePicture?.Invoke(this, new EventArgs());
        }
        public event EventHandler TakePicture;

        public void OnDisposeCamera()
        {
            DisposeCamera?.Invoke(this, new EventArgs());
        }
        public event EventHandler DisposeCamera;
    }
}
