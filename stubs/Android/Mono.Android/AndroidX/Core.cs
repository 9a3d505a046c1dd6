// Stand-in for AndroidX.Core (Content, View, App), AndroidX.DrawerLayout, AndroidX.Transitions and AndroidX.Print:
// the drawer keeps its open state and lock modes; notifications are built into plain values; files get content URIs.
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;

namespace AndroidX.Core.Content
{
    public static class ContextCompat
    {
        public static Drawable GetDrawable(Context context, int id)
        {
            // Every id gives a new empty Drawable, and GetColor below gives Transparent. Android
            // resolves the resource and throws Resources.NotFoundException for an unknown id.
            return new Drawable();
        }

        public static Color GetColor(Context context, int id)
        {
            return Color.Transparent;
        }
    }

    public class FileProvider : Java.Lang.Object
    {
        /// <summary>A content URI under the authority for a file; a file outside the app's storage is refused, as on a phone.</summary>
        public static Android.Net.Uri GetUriForFile(Context context, string authority, Java.IO.File file)
        {
            if (!file.AbsolutePath.StartsWith(System.IO.Path.GetFullPath(Context.DataFolder), StringComparison.Ordinal))
            {
                throw new Java.Lang.IllegalArgumentException("Failed to find configured root that contains " + file.AbsolutePath);
            }
            return Android.Net.Uri.Parse("content://" + authority + "/" + file.Name);
        }
    }
}

namespace AndroidX.Core.View
{
    public static class GravityCompat
    {
        public const int Start = 8388611;
        public const int End = 8388613;
    }

    public static class ViewCompat
    {
        public static void SetElevation(Android.Views.View view, float elevation)
        {
            view.Elevation = elevation;
        }
    }
}

namespace AndroidX.Core.App
{
    public static class NotificationCompat
    {
        public const int VisibilityPublic = 1;
        public const int VisibilityPrivate = 0;

        public class Style : Java.Lang.Object
        {
        }

        public class BigTextStyle : Style
        {
            public string Text { get; private set; }

            public BigTextStyle BigText(string text)
            {
                Text = text;
                return this;
            }
        }

        public class Builder : Java.Lang.Object
        {
            private readonly Notification _notification = new Notification();

            public Builder(Context context, string channelId)
            {
                _notification.ChannelId = channelId;
            }

            /// <summary>
            /// The auto-cancel, icon, priority, visibility, sound and style setters are ignored.
            /// Only the channel, content intent, title and text reach the notification.
            /// </summary>
            public Builder SetAutoCancel(bool autoCancel) => this;

            public Builder SetContentIntent(PendingIntent intent)
            {
                _notification.ContentIntent = intent;
                return this;
            }

            public Builder SetSmallIcon(int icon) => this;

            public Builder SetLargeIcon(Bitmap icon) => this;

            public Builder SetPriority(int priority) => this;

            public Builder SetVisibility(int visibility) => this;

            public Builder SetSound(Android.Net.Uri sound) => this;

            public Builder SetContentTitle(string title)
            {
                _notification.Title = title;
                return this;
            }

            public Builder SetContentText(string text)
            {
                _notification.Text = text;
                return this;
            }

            public Builder SetStyle(Style style) => this;

            public Notification Build() => _notification;
        }
    }
}

namespace AndroidX.DrawerLayout.Widget
{
    public class DrawerLayout : ViewGroup
    {
        public const int LockModeUnlocked = 0;
        public const int LockModeLockedClosed = 1;
        public const int LockModeLockedOpen = 2;

        private readonly Dictionary<int, int> _lockModes = new Dictionary<int, int>();
        private readonly HashSet<int> _open = new HashSet<int>();

        public DrawerLayout(Context context)
            : base(context)
        {
        }

        public class DrawerOpenedEventArgs : EventArgs
        {
            public DrawerOpenedEventArgs(Android.Views.View drawerView)
            {
                DrawerView = drawerView;
            }

            public Android.Views.View DrawerView { get; }
        }

        public class DrawerClosedEventArgs : EventArgs
        {
            public DrawerClosedEventArgs(Android.Views.View drawerView)
            {
                DrawerView = drawerView;
            }

            public Android.Views.View DrawerView { get; }
        }

        public event EventHandler<DrawerOpenedEventArgs> DrawerOpened;

        public event EventHandler<DrawerClosedEventArgs> DrawerClosed;

        public Color ScrimColor { get; private set; }

        public void SetScrimColor(int color)
        {
            ScrimColor = new Color(color);
        }

        public bool IsDrawerOpen(int gravity)
        {
            // Gravities are compared as raw numbers, so GravityCompat.Start and a left gravity
            // count as different drawers. DrawerLayout resolves a relative gravity by layout
            // direction.
            return _open.Contains(gravity);
        }

        public void OpenDrawer(int gravity)
        {
            // Opening and closing take effect and raise their events at once, passing the layout
            // itself as the drawer view. DrawerLayout animates the change and passes the drawer
            // child.
            if (_open.Add(gravity))
            {
                DrawerOpened?.Invoke(this, new DrawerOpenedEventArgs(this));
            }
        }

        public void CloseDrawer(int gravity)
        {
            if (_open.Remove(gravity))
            {
                DrawerClosed?.Invoke(this, new DrawerClosedEventArgs(this));
            }
        }

        /// <summary>The content and the drawer both take the whole layout, as a drawer covers a phone's screen.</summary>
        protected override void OnLayout(bool changed, int left, int top, int right, int bottom)
        {
            for (var i = 0; i < ChildCount; i++)
            {
                GetChildAt(i).Layout(0, 0, right - left, bottom - top);
            }
        }

        public int GetDrawerLockMode(int edgeGravity)
        {
            return _lockModes.TryGetValue(edgeGravity, out var mode) ? mode : LockModeUnlocked;
        }

        /// <summary>Locking closed closes the drawer and locking open opens it, as on a phone.</summary>
        public void SetDrawerLockMode(int lockMode, int edgeGravity)
        {
            _lockModes[edgeGravity] = lockMode;
            if (lockMode == LockModeLockedClosed)
            {
                CloseDrawer(edgeGravity);
            }
            else if (lockMode == LockModeLockedOpen)
            {
                OpenDrawer(edgeGravity);
            }
        }
    }
}

namespace AndroidX.Transitions
{
    public class Transition : Java.Lang.Object
    {
    }

    public class Slide : Transition
    {
        public Slide(int slideEdge)
        {
            SlideEdge = slideEdge;
        }

        public int SlideEdge { get; }
    }
}

namespace AndroidX.Print
{
    /// <summary>Prints a bitmap: the stand-in keeps the jobs it was given.</summary>
    public class PrintHelper : Java.Lang.Object
    {
        public const int ScaleModeFit = 1;
        public const int ScaleModeFill = 2;

        public PrintHelper(Context context)
        {
        }

        public static IList<string> Jobs { get; } = new List<string>();

        public int ScaleMode { get; set; }

        public void PrintBitmap(string jobName, Bitmap bitmap)
        {
            Jobs.Add(jobName);
        }
    }
}
