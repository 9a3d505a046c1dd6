/*
 * Event data that carries one captured image as raw bytes, fixed when the args are created.
 */
using System;

namespace ZennoVex.Controls.CameraViewControl
{
    public class PictureTakenEventArgs : EventArgs
    {
        public PictureTakenEventArgs(byte[] image)
        {
            Image = image;
        }

        public byte[] Image { get; }
    }
}
