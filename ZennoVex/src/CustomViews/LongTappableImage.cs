/*
 * A cached image that raises SingleTapped or LongTapped only when its public On methods are
 * called; it detects no gestures itself.
 */
using System;
using FFImageLoading.Forms;

namespace ZennoVex.CustomViews
{
	public class LongTappableImage : CachedImage
	{
        public event EventHandler<EventArgs> SingleTapped;
		public event EventHandler<EventArgs> LongTapped;

		public void OnSingleTapped()
        {
            SingleTapped?.Invoke(this, new EventArgs());
        }

		public void OnLongTapped()
		{
            LongTapped?.Invoke(this, new EventArgs());
		}
	}
}
