// Stand-in for Android.Views, Android.Views.InputMethods, Android.Views.Accessibility and Android.Widget (Mono.Android):
// a view tree that keeps its children, sizes and properties; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;

namespace Android.Views
{
    public enum MeasureSpecMode
    {
        Unspecified = 0,
        Exactly = 1073741824,
        AtMost = -2147483648
    }

    public static class MeasureSpec
    {
        public static int MakeMeasureSpec(int size, MeasureSpecMode mode) => (size & 0x3FFFFFFF) | (int)mode;

        public static int GetSize(int measureSpec) => measureSpec & 0x3FFFFFFF;

        public static MeasureSpecMode GetMode(int measureSpec) => (MeasureSpecMode)(measureSpec & unchecked((int)0xC0000000));
    }

    [Flags]
    public enum GravityFlags
    {
        NoGravity = 0,
        Top = 48,
        Bottom = 80,
        Left = 3,
        Right = 5,
        CenterVertical = 16,
        CenterHorizontal = 1,
        Center = 17,
        Start = 8388611,
        End = 8388613,
        FillVertical = 112,
        FillHorizontal = 7,
        Fill = 119
    }

    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8
    }

    public enum ImportantForAccessibility
    {
        Auto = 0,
        Yes = 1,
        No = 2,
        NoHideDescendants = 4
    }

    public enum FocusSearchDirection
    {
        Backward = 1,
        Forward = 2,
        Left = 17,
        Up = 33,
        Right = 66,
        Down = 130
    }

    public enum MotionEventActions
    {
        Down = 0,
        Up = 1,
        Move = 2,
        Cancel = 3,
        Outside = 4
    }

    [Flags]
    public enum StatusBarVisibility
    {
        Visible = 0,
        LightStatusBar = 8192
    }

    [Flags]
    public enum SystemUiFlags
    {
        Visible = 0,
        LightStatusBar = 8192,
        LayoutFullscreen = 1024,
        LayoutStable = 256
    }

    [Flags]
    public enum WindowManagerFlags
    {
        TranslucentStatus = 67108864,
        TranslucentNavigation = 134217728,
        DrawsSystemBarBackgrounds = unchecked((int)0x80000000),
        Fullscreen = 1024,
        KeepScreenOn = 128,
        LayoutNoLimits = 512
    }

    [Flags]
    public enum SoftInput
    {
        AdjustResize = 16,
        AdjustPan = 32,
        AdjustNothing = 48,
        StateHidden = 2
    }

    public enum ScrollbarStyles
    {
        InsideOverlay = 0,
        InsideInset = 16777216,
        OutsideOverlay = 33554432,
        OutsideInset = 50331648
    }

    public enum LayoutDirection
    {
        Ltr = 0,
        Rtl = 1
    }

    public class MotionEvent : Java.Lang.Object
    {
        public MotionEvent(MotionEventActions action, float x, float y)
        {
            Action = action;
            // The raw screen position equals the view-relative one in this stub, unlike Android,
            // where RawX and RawY add the view's offset on screen.
            RawX = X = x;
            RawY = Y = y;
        }

        public MotionEventActions Action { get; }

        public MotionEventActions ActionMasked => Action;

        public float X { get; }

        public float Y { get; }

        public float RawX { get; }

        public float RawY { get; }

        public float GetX() => X;

        public float GetY() => Y;

        public float GetX(int pointerIndex) => X;

        public float GetY(int pointerIndex) => Y;

        public int PointerCount => 1;
    }

    public class KeyEvent : Java.Lang.Object
    {
    }

    public enum Keycode
    {
        Back = 4,
        Enter = 66
    }

    public class WindowInsets : Java.Lang.Object
    {
        public int SystemWindowInsetLeft { get; set; }

        public int SystemWindowInsetTop { get; set; }

        public int SystemWindowInsetRight { get; set; }

        public int SystemWindowInsetBottom { get; set; }

        public int StableInsetTop { get; set; }

        public int StableInsetBottom { get; set; }

        public bool IsConsumed { get; private set; }

        public WindowInsets ConsumeSystemWindowInsets()
        {
            // All insets of the copy are zero here, stable ones included, unlike Android, which
            // keeps the stable insets when consuming the system window ones.
            return new WindowInsets { IsConsumed = true };
        }
    }

    public class ViewTreeObserver : Java.Lang.Object
    {
        public event EventHandler GlobalLayout;

        public bool IsAlive => true;

        internal void RaiseGlobalLayout(object sender)
        {
            GlobalLayout?.Invoke(sender, EventArgs.Empty);
        }

        public interface IOnGlobalLayoutListener : IJavaObject
        {
            void OnGlobalLayout();
        }

        /// <summary>
        /// The listener is dropped in this stub and never called. Only the GlobalLayout event hears
        /// layout changes, unlike Android.
        /// </summary>
        public void AddOnGlobalLayoutListener(IOnGlobalLayoutListener listener)
        {
        }

        public void RemoveOnGlobalLayoutListener(IOnGlobalLayoutListener listener)
        {
        }
    }

    public class View : Java.Lang.Object
    {
        private static int _nextId = 0x7f100000;
        private int _width;
        private int _height;
        private ViewTreeObserver _observer;

        public View(Context context)
        {
            Context = context;
            // Each view gets a fresh id here, unlike Android, where a view has no id (View.NoId)
            // until one is set.
            Id = System.Threading.Interlocked.Increment(ref _nextId);
        }

        public View(Context context, IAttributeSet attrs)
            : this(context)
        {
        }

        public View(Context context, IAttributeSet attrs, int defStyleAttr)
            : this(context)
        {
        }

        public View(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
            : this(context)
        {
        }

        protected View(IntPtr javaReference, JniHandleOwnership transfer)
        {
        }

        public interface IOnTouchListener : IJavaObject
        {
            bool OnTouch(View v, MotionEvent e);
        }

        public interface IOnClickListener : IJavaObject
        {
            void OnClick(View v);
        }

        public interface IOnLongClickListener : IJavaObject
        {
            bool OnLongClick(View v);
        }

        public class TouchEventArgs : EventArgs
        {
            public TouchEventArgs(bool handled, MotionEvent e)
            {
                Handled = handled;
                Event = e;
            }

            public bool Handled { get; set; }

            public MotionEvent Event { get; }
        }

        public class LongClickEventArgs : EventArgs
        {
            public LongClickEventArgs(bool handled)
            {
                Handled = handled;
            }

            public bool Handled { get; set; }
        }

        public class LayoutChangeEventArgs : EventArgs
        {
        }

        public Context Context { get; }

        public Android.Content.Res.Resources Resources => Context?.Resources;

        public OverScrollMode OverScrollMode { get; set; }

        protected void InitializeScrollbars(Android.Content.Res.TypedArray a)
        {
        }

        private static readonly Dictionary<int, WeakReference<View>> _byId = new Dictionary<int, WeakReference<View>>();
        private int _id;

        public int Id
        {
            get => _id;
            set
            {
                _id = value;
                lock (_byId)
                {
                    _byId[value] = new WeakReference<View>(this);
                }
            }
        }

        /// <summary>The view made last with this id, wherever it is (the stand-in has no inflated layout to search).</summary>
        public static View FindById(int id)
        {
            lock (_byId)
            {
                return _byId.TryGetValue(id, out var reference) && reference.TryGetTarget(out var view) ? view : null;
            }
        }

        public IViewParent Parent { get; internal set; }

        public int Width => _width;

        public int Height => _height;

        public int MeasuredWidth { get; private set; }

        public int MeasuredHeight { get; private set; }

        public int Left { get; private set; }

        public int Top { get; private set; }

        public int Right => Left + _width;

        public int Bottom => Top + _height;

        public int PaddingLeft { get; private set; }

        public int PaddingTop { get; private set; }

        public int PaddingRight { get; private set; }

        public int PaddingBottom { get; private set; }

        public Drawable Background { get; set; }

        public ViewStates Visibility { get; set; }

        public float Elevation { get; set; }

        public float TranslationZ { get; set; }

        public float TranslationX { get; set; }

        public float TranslationY { get; set; }

        public float ScaleX { get; set; } = 1;

        public float ScaleY { get; set; } = 1;

        public float Alpha { get; set; } = 1;

        public bool Focusable { get; set; }

        public bool FocusableInTouchMode { get; set; }

        public bool IsFocused { get; private set; }

        /// <summary>
        /// True only for this view's own focus in this stub, unlike Android, where it is also true
        /// when a descendant has focus.
        /// </summary>
        public bool HasFocus => IsFocused;

        public bool Enabled { get; set; } = true;

        public bool Clickable { get; set; }

        public bool LongClickable { get; set; }

        public bool ClipToOutline { get; set; }

        public bool VerticalScrollBarEnabled { get; set; } = true;

        public bool HorizontalScrollBarEnabled { get; set; } = true;

        public bool NestedScrollingEnabled { get; set; }

        public ScrollbarStyles ScrollBarStyle { get; set; }

        public string ContentDescription { get; set; }

        public ImportantForAccessibility ImportantForAccessibility { get; set; }

        public StatusBarVisibility SystemUiVisibility { get; set; }

        public LayoutDirection LayoutDirection { get; set; }

        public bool WillNotDraw { get; private set; } = true;

        /// <summary>
        /// A new token object is made on each call in this stub, so two tokens never compare equal,
        /// unlike Android, where all views of a window share its token.
        /// </summary>
        public IBinder WindowToken => Parent != null || this is ViewGroup ? new Binder() : null;

        public ViewGroup.LayoutParams LayoutParameters { get; set; }

        public ViewTreeObserver ViewTreeObserver => _observer ?? (_observer = new ViewTreeObserver());

        public Java.Lang.Object Tag { get; set; }

        public event EventHandler Click;

        public event EventHandler<LongClickEventArgs> LongClick;

        public event EventHandler<TouchEventArgs> Touch;

        public event EventHandler<LayoutChangeEventArgs> LayoutChange;

        public bool HasOnClickListeners => Click != null;

        public bool PerformClick()
        {
            Click?.Invoke(this, EventArgs.Empty);
            return Click != null;
        }

        public bool PerformLongClick()
        {
            var args = new LongClickEventArgs(true);
            LongClick?.Invoke(this, args);
            return LongClick != null && args.Handled;
        }

        public virtual bool DispatchTouchEvent(MotionEvent e)
        {
            var args = new TouchEventArgs(true, e);
            Touch?.Invoke(this, args);
            return (Touch != null && args.Handled) || OnTouchEvent(e);
        }

        public virtual bool OnTouchEvent(MotionEvent e)
        {
            return false;
        }

        /// <summary>
        /// The listener is dropped in this stub. DispatchTouchEvent raises only the Touch event,
        /// unlike Android.
        /// </summary>
        public void SetOnTouchListener(IOnTouchListener listener)
        {
        }

        /// <summary>
        /// The listener is dropped in this stub, so PerformClick and HasOnClickListeners see only
        /// the Click event, unlike Android.
        /// </summary>
        public void SetOnClickListener(IOnClickListener listener)
        {
        }

        public void SetWillNotDraw(bool willNotDraw)
        {
            WillNotDraw = willNotDraw;
        }

        public void SetPadding(int left, int top, int right, int bottom)
        {
            PaddingLeft = left;
            PaddingTop = top;
            PaddingRight = right;
            PaddingBottom = bottom;
        }

        public void SetBackground(Drawable background)
        {
            Background = background;
        }

        public void SetBackgroundColor(Color color)
        {
            Background = new ColorDrawable(color);
        }

        public void SetBackgroundResource(int resid)
        {
        }

        public void SetLayerType(LayerType layerType, Paint paint)
        {
        }

        /// <summary>
        /// Both minimum sizes are dropped in this stub and the suggested minimums stay 0, unlike
        /// Android, which uses them in the default measure.
        /// </summary>
        public void SetMinimumHeight(int minHeight)
        {
        }

        public void SetMinimumWidth(int minWidth)
        {
        }

        public bool RequestFocus()
        {
            if (!Focusable)
            {
                return false;
            }
            // Focus is only marked on this view here. The view that had it keeps it and visibility
            // is not checked, unlike Android, which moves focus so that one view holds it.
            IsFocused = true;
            return true;
        }

        public virtual void ClearFocus()
        {
            IsFocused = false;
        }

        public void Measure(int widthMeasureSpec, int heightMeasureSpec)
        {
            OnMeasure(widthMeasureSpec, heightMeasureSpec);
        }

        protected virtual void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            // The spec's size is taken whatever its mode here. Android's default does the same for
            // Exactly and AtMost but uses the suggested minimum for Unspecified.
            SetMeasuredDimension(MeasureSpec.GetSize(widthMeasureSpec), MeasureSpec.GetSize(heightMeasureSpec));
        }

        protected int SuggestedMinimumWidth => 0;

        protected int SuggestedMinimumHeight => 0;

        public static int ResolveSize(int size, int measureSpec)
        {
            switch (MeasureSpec.GetMode(measureSpec))
            {
                case MeasureSpecMode.Exactly:
                    return MeasureSpec.GetSize(measureSpec);
                case MeasureSpecMode.AtMost:
                    return Math.Min(size, MeasureSpec.GetSize(measureSpec));
                default:
                    return size;
            }
        }

        protected void SetMeasuredDimension(int measuredWidth, int measuredHeight)
        {
            MeasuredWidth = measuredWidth;
            MeasuredHeight = measuredHeight;
        }

        /// <summary>Places the view; a new size is told to OnSizeChanged, then OnLayout runs, as on a phone.</summary>
        public void Layout(int l, int t, int r, int b)
        {
            var oldWidth = _width;
            var oldHeight = _height;
            var changed = Left != l || Top != t || r - l != oldWidth || b - t != oldHeight;
            Left = l;
            Top = t;
            _width = r - l;
            _height = b - t;
            if (_width != oldWidth || _height != oldHeight)
            {
                OnSizeChanged(_width, _height, oldWidth, oldHeight);
            }
            OnLayout(changed, l, t, r, b);
            if (changed)
            {
                LayoutChange?.Invoke(this, new LayoutChangeEventArgs());
                _observer?.RaiseGlobalLayout(this);
            }
        }

        protected virtual void OnLayout(bool changed, int left, int top, int right, int bottom)
        {
        }

        protected virtual void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
        }

        protected virtual void OnDraw(Canvas canvas)
        {
        }

        public virtual void Draw(Canvas canvas)
        {
            OnDraw(canvas);
        }

        protected virtual void DispatchDraw(Canvas canvas)
        {
        }

        protected virtual void OnAttachedToWindow()
        {
        }

        protected virtual void OnDetachedFromWindow()
        {
        }

        public virtual WindowInsets OnApplyWindowInsets(WindowInsets insets)
        {
            return insets;
        }

        public void RequestApplyInsets()
        {
        }

        public virtual void Invalidate()
        {
        }

        public void PostInvalidate()
        {
            Post(Invalidate);
        }

        public ViewOutlineProvider OutlineProvider { get; set; }

        /// <summary>
        /// Empty in this stub: no measure or layout pass follows, so sizes change only when Measure
        /// and Layout are called directly, unlike Android.
        /// </summary>
        public virtual void RequestLayout()
        {
        }

        public void ForceLayout()
        {
        }

        public bool Post(Action action)
        {
            Post(Looper.MainLooper, action);
            return true;
        }

        public bool PostDelayed(Action action, long delayMillis)
        {
            var looper = Looper.MainLooper;
            System.Threading.Tasks.Task.Delay((int)delayMillis).ContinueWith(_ => Post(looper, action));
            return true;
        }

        private static void Post(Looper looper, Action action)
        {
            if (looper != null)
            {
                looper.Post(action);
            }
            else
            {
                action();
            }
        }

        public void GetLocationInWindow(int[] location)
        {
            GetLocationOnScreen(location);
        }

        public void GetLocationOnScreen(int[] location)
        {
            // Only Left and Top are summed up the parent chain here. Translation, scroll and the
            // window's own position are left out, unlike Android.
            var x = Left;
            var y = Top;
            for (var parent = Parent as View; parent != null; parent = parent.Parent as View)
            {
                x += parent.Left;
                y += parent.Top;
            }
            location[0] = x;
            location[1] = y;
        }

        public void GetWindowVisibleDisplayFrame(Rect outRect)
        {
            var root = this;
            while (root.Parent is View parent)
            {
                root = parent;
            }
            // The frame is the root view's whole size here, with no status bar or keyboard taken
            // out, unlike Android.
            outRect.Left = 0;
            outRect.Top = 0;
            outRect.Right = root.Width;
            outRect.Bottom = root.Height;
        }

        public bool GetGlobalVisibleRect(Rect r)
        {
            var location = new int[2];
            GetLocationOnScreen(location);
            r.Left = location[0];
            r.Top = location[1];
            r.Right = location[0] + Width;
            r.Bottom = location[1] + Height;
            // Not clipped by parents in this stub and true whenever the view is visible, unlike
            // Android, which clips and gives false when nothing shows.
            return Visibility == ViewStates.Visible;
        }

        public virtual View FindViewById(int id)
        {
            return Id == id ? this : null;
        }

        public T FindViewById<T>(int id) where T : View
        {
            return FindViewById(id) as T;
        }

        public View RootView
        {
            get
            {
                var root = this;
                while (root.Parent is View parent)
                {
                    root = parent;
                }
                return root;
            }
        }

        /// <summary>The focusable views of this tree in order (the direction is not looked at).</summary>
        public IList<View> GetFocusables(FocusSearchDirection direction)
        {
            var list = new List<View>();
            AddFocusables(list);
            return list;
        }

        internal virtual void AddFocusables(List<View> list)
        {
            if (Focusable && Visibility == ViewStates.Visible)
            {
                list.Add(this);
            }
        }

        public virtual bool PerformAccessibilityAction(Accessibility.Action action, Bundle arguments)
        {
            return false;
        }

        public void SendAccessibilityEvent(Accessibility.EventTypes eventType)
        {
        }

        public void AnnounceForAccessibility(string text)
        {
        }

        public ViewPropertyAnimator Animate()
        {
            return new ViewPropertyAnimator(this);
        }
    }

    public enum LayerType
    {
        None = 0,
        Software = 1,
        Hardware = 2
    }

    public class ViewPropertyAnimator : Java.Lang.Object
    {
        private readonly View _view;

        internal ViewPropertyAnimator(View view)
        {
            _view = view;
        }

        public ViewPropertyAnimator Alpha(float value)
        {
            // The value is set at once in this stub. There is no animation over the duration,
            // unlike Android.
            _view.Alpha = value;
            return this;
        }

        public ViewPropertyAnimator SetDuration(long duration)
        {
            return this;
        }

        public void Start()
        {
        }
    }

    public enum OverScrollMode
    {
        Always = 0,
        IfContentScrolls = 1,
        Never = 2
    }

    public interface IViewParent : IJavaObject
    {
        void RequestDisallowInterceptTouchEvent(bool disallowIntercept);
    }

    public interface IBinder : IJavaObject
    {
    }

    internal sealed class Binder : Java.Lang.Object, IBinder
    {
    }

    public class ViewGroup : View, IViewParent
    {
        private readonly List<View> _children = new List<View>();

        public ViewGroup(Context context)
            : base(context)
        {
        }

        public ViewGroup(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public ViewGroup(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
        }

        public ViewGroup(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
            : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        protected ViewGroup(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public int Width { get; set; }

            public int Height { get; set; }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height)
                : base(width, height)
            {
            }

            public int LeftMargin { get; set; }

            public int TopMargin { get; set; }

            public int RightMargin { get; set; }

            public int BottomMargin { get; set; }

            public void SetMargins(int left, int top, int right, int bottom)
            {
                LeftMargin = left;
                TopMargin = top;
                RightMargin = right;
                BottomMargin = bottom;
            }
        }

        public int ChildCount => _children.Count;

        public bool ClipChildren { get; set; } = true;

        public bool ClipToPadding { get; set; } = true;

        public View GetChildAt(int index)
        {
            return index >= 0 && index < _children.Count ? _children[index] : null;
        }

        public void AddView(View child)
        {
            // A child with no layout parameters keeps null here, unlike Android, which gives it
            // the group's default ones.
            AddView(child, _children.Count);
        }

        public void AddView(View child, LayoutParams layoutParams)
        {
            child.LayoutParameters = layoutParams;
            AddView(child, _children.Count);
        }

        public void AddView(View child, int index, LayoutParams layoutParams)
        {
            child.LayoutParameters = layoutParams;
            AddView(child, index);
        }

        public void AddView(View child, int width, int height)
        {
            AddView(child, new LayoutParams(width, height));
        }

        /// <summary>A view that already has a parent is refused, as on a phone.</summary>
        public void AddView(View child, int index)
        {
            if (child.Parent != null)
            {
                throw new Java.Lang.IllegalStateException("The specified child already has a parent. You must call removeView() on the child's parent first.");
            }
            _children.Insert(index < 0 ? _children.Count : index, child);
            child.Parent = this;
            OnViewAdded(child);
        }

        public void RemoveView(View child)
        {
            if (_children.Remove(child))
            {
                child.Parent = null;
                OnViewRemoved(child);
            }
        }

        public void RemoveAllViews()
        {
            foreach (var child in _children.ToList())
            {
                RemoveView(child);
            }
        }

        public virtual void OnViewAdded(View child)
        {
        }

        public virtual void OnViewRemoved(View child)
        {
        }

        public virtual void RequestDisallowInterceptTouchEvent(bool disallowIntercept)
        {
            (Parent as ViewGroup)?.RequestDisallowInterceptTouchEvent(disallowIntercept);
        }

        public void EndViewTransition(View view)
        {
        }

        protected virtual bool DrawChild(Canvas canvas, View child, long drawingTime)
        {
            child.Draw(canvas);
            return false;
        }

        protected override void DispatchDraw(Canvas canvas)
        {
            foreach (var child in _children.ToList())
            {
                DrawChild(canvas, child, 0);
            }
        }

        public override void Draw(Canvas canvas)
        {
            base.Draw(canvas);
            DispatchDraw(canvas);
        }

        public virtual bool OnRequestSendAccessibilityEvent(View child, Accessibility.AccessibilityEvent e)
        {
            return true;
        }

        public virtual bool OnInterceptTouchEvent(MotionEvent ev)
        {
            return false;
        }

        public override bool DispatchTouchEvent(MotionEvent e)
        {
            if (OnInterceptTouchEvent(e))
            {
                return OnTouchEvent(e);
            }
            // Each child is offered the event, starting from the last added, whatever the touch
            // position, unlike Android, which offers it only to children under the point.
            foreach (var child in _children.AsEnumerable().Reverse())
            {
                if (child.DispatchTouchEvent(e))
                {
                    return true;
                }
            }
            return base.DispatchTouchEvent(e);
        }

        public override View FindViewById(int id)
        {
            return base.FindViewById(id) ?? _children.Select(c => c.FindViewById(id)).FirstOrDefault(v => v != null);
        }

        internal override void AddFocusables(List<View> list)
        {
            base.AddFocusables(list);
            foreach (var child in _children)
            {
                child.AddFocusables(list);
            }
        }

        public View FindFocus()
        {
            if (IsFocused)
            {
                return this;
            }
            foreach (var child in _children)
            {
                var found = child is ViewGroup group ? group.FindFocus() : (child.IsFocused ? child : null);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        public override void ClearFocus()
        {
            base.ClearFocus();
            foreach (var child in _children)
            {
                child.ClearFocus();
            }
        }
    }

    public class LayoutInflater : Java.Lang.Object
    {
        public LayoutInflater(Context context)
        {
            Context = context;
        }

        public Context Context { get; }

        public static LayoutInflater From(Context context)
        {
            return new LayoutInflater(context);
        }

        /// <summary>
        /// Builds the views of a layout of the app (res/layout/NAME.xml, carried in the app's assembly as the resource
        /// "layout/NAME.xml"): each element a view of that class, android:id its Resource.Id value.
        /// </summary>
        public View Inflate(int resource, ViewGroup root, bool attachToRoot = false)
        {
            var context = Context ?? root?.Context;
            View view = null;
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic))
            {
                var name = ResourceName(assembly, "Layout", resource);
                using var stream = name == null ? null : assembly.GetManifestResourceStream("layout/" + name + ".xml");
                if (stream != null)
                {
                    view = Build(System.Xml.Linq.XElement.Load(stream), assembly, context);
                    break;
                }
            }
            // A layout that is not found gives an empty FrameLayout in this stub, unlike Android,
            // which throws Resources.NotFoundException.
            view ??= new Android.Widget.FrameLayout(context);
            if (root != null && attachToRoot)
            {
                root.AddView(view);
            }
            // The inflated view is returned even when attached, unlike Android, which returns root
            // when attachToRoot is true.
            return view;
        }

        private static View Build(System.Xml.Linq.XElement element, System.Reflection.Assembly app, Context context)
        {
            var type = typeof(View).Assembly.GetType("Android.Widget." + element.Name.LocalName) ?? typeof(View).Assembly.GetType("Android.Views." + element.Name.LocalName);
            var view = (View)Activator.CreateInstance(type, context);
            // Only android:id is read from each element. Sizes, margins and every other attribute
            // are ignored here, unlike Android.
            var id = element.Attributes().FirstOrDefault(a => a.Name.LocalName == "id")?.Value;
            if (id != null)
            {
                var idName = id.Substring(id.IndexOf('/') + 1);
                view.Id = (int)app.GetTypes().First(t => t.Name == "Id" && t.DeclaringType?.Name == "Resource").GetField(idName).GetValue(null);
            }
            foreach (var child in element.Elements())
            {
                ((ViewGroup)view).AddView(Build(child, app, context));
            }
            return view;
        }

        private static string ResourceName(System.Reflection.Assembly assembly, string kind, int value)
        {
            var type = assembly.GetTypes().FirstOrDefault(t => t.Name == kind && t.DeclaringType?.Name == "Resource");
            return type?.GetFields().FirstOrDefault(f => f.IsLiteral && f.GetValue(null) is int v && v == value)?.Name;
        }
    }

    /// <summary>The activity's window: its decor view holds the content frame (Android.Resource.Id.Content).</summary>
    public class Window : Java.Lang.Object
    {
        public Window(Context context)
        {
            DecorView = new Android.Widget.FrameLayout(context);
            var content = new Android.Widget.FrameLayout(context) { Id = Android.Resource.Id.Content };
            DecorView.AddView(content);
        }

        public WindowManagerFlags Flags { get; private set; }

        public ViewGroup DecorView { get; }

        public Color StatusBarColor { get; set; }

        public Color NavigationBarColor { get; set; }

        public void AddFlags(WindowManagerFlags flags)
        {
            Flags |= flags;
        }

        public void ClearFlags(WindowManagerFlags flags)
        {
            Flags &= ~flags;
        }

        public void SetFlags(WindowManagerFlags flags, WindowManagerFlags mask)
        {
            Flags = (Flags & ~mask) | (flags & mask);
        }

        public void SetSoftInputMode(SoftInput mode)
        {
        }

        public void SetStatusBarColor(Color color)
        {
            StatusBarColor = color;
        }

        public View FindViewById(int id)
        {
            return DecorView.FindViewById(id);
        }

        public View CurrentFocus => DecorView?.FindFocus();
    }

    public interface IMenuItem : IJavaObject
    {
        int ItemId { get; }
    }

    public interface IMenu : IJavaObject
    {
    }
}

namespace Android.Views.InputMethods
{
    public enum HideSoftInputFlags
    {
        None = 0,
        ImplicitOnly = 1,
        NotAlways = 2
    }

    public enum ShowFlags
    {
        Implicit = 1,
        Forced = 2
    }

    [Flags]
    public enum ImeAction
    {
        Unspecified = 0,
        None = 1,
        Go = 2,
        Search = 3,
        Send = 4,
        Next = 5,
        Done = 6
    }

    [Flags]
    public enum ImeFlags
    {
        NoExtractUi = 268435456,
        NoFullscreen = 33554432,
        NoPersonalizedLearning = 16777216
    }

    /// <summary>The soft keyboard: the stand-in shows none, so it is never open.</summary>
    public class InputMethodManager : Java.Lang.Object
    {
        public bool IsKeyboardShown { get; private set; }

        public bool HideSoftInputFromWindow(IBinder windowToken, HideSoftInputFlags flags)
        {
            var shown = IsKeyboardShown;
            IsKeyboardShown = false;
            return shown;
        }

        public bool ShowSoftInput(View view, ShowFlags flags)
        {
            IsKeyboardShown = view != null;
            return IsKeyboardShown;
        }

        public void ToggleSoftInput(ShowFlags showFlags, HideSoftInputFlags hideFlags)
        {
            IsKeyboardShown = !IsKeyboardShown;
        }

        public bool IsActive => IsKeyboardShown;
    }
}

namespace Android.Views.Accessibility
{
    public enum Action
    {
        AccessibilityFocus = 64,
        ClearAccessibilityFocus = 128,
        Click = 16
    }

    public enum EventTypes
    {
        ViewFocused = 8,
        ViewHoverEnter = 128,
        ViewHoverExit = 256,
        ViewAccessibilityFocused = 32768,
        Announcement = 16384
    }

    public class AccessibilityEvent : Java.Lang.Object
    {
        public EventTypes EventType { get; set; }
    }

    public class AccessibilityManager : Java.Lang.Object
    {
        public bool IsEnabled { get; set; }

        public bool IsTouchExplorationEnabled { get; set; }
    }
}

namespace Android.Views
{
    public abstract class ViewOutlineProvider : Java.Lang.Object
    {
        /// <summary>
        /// Null in this stub, unlike Android, where it is a provider that takes the outline from
        /// the view's background.
        /// </summary>
        public static ViewOutlineProvider Background { get; } = null;

        public abstract void GetOutline(View view, Android.Graphics.Outline outline);
    }

    /// <summary>Reads touches into gestures: the stand-in tells the listener of single taps (a down then an up).</summary>
    public class GestureDetector : Java.Lang.Object
    {
        private readonly IOnGestureListener _listener;
        private MotionEvent _down;

        public GestureDetector(Android.Content.Context context, IOnGestureListener listener)
        {
            _listener = listener;
        }

        public GestureDetector(IOnGestureListener listener)
        {
            _listener = listener;
        }

        public bool OnTouchEvent(MotionEvent e)
        {
            switch (e.Action)
            {
                case MotionEventActions.Down:
                    _down = e;
                    return _listener.OnDown(e);
                case MotionEventActions.Up:
                    var handled = _listener.OnSingleTapUp(e);
                    if (_listener is IOnDoubleTapListener doubleTap)
                    {
                        // Confirmed as soon as the finger lifts here, with no wait for a second
                        // tap. No double tap, scroll, fling or long press is reported, unlike
                        // Android.
                        doubleTap.OnSingleTapConfirmed(e);
                    }
                    _down = null;
                    return handled;
                default:
                    return false;
            }
        }

        public interface IOnGestureListener : Android.Runtime.IJavaObject
        {
            bool OnDown(MotionEvent e);

            bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY);

            void OnLongPress(MotionEvent e);

            bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY);

            void OnShowPress(MotionEvent e);

            bool OnSingleTapUp(MotionEvent e);
        }

        public interface IOnDoubleTapListener : Android.Runtime.IJavaObject
        {
            bool OnDoubleTap(MotionEvent e);

            bool OnDoubleTapEvent(MotionEvent e);

            bool OnSingleTapConfirmed(MotionEvent e);
        }

        public class SimpleOnGestureListener : Java.Lang.Object, IOnGestureListener, IOnDoubleTapListener
        {
            public virtual bool OnDown(MotionEvent e) => false;

            public virtual bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY) => false;

            public virtual void OnLongPress(MotionEvent e)
            {
            }

            public virtual bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY) => false;

            public virtual void OnShowPress(MotionEvent e)
            {
            }

            public virtual bool OnSingleTapUp(MotionEvent e) => false;

            public virtual bool OnDoubleTap(MotionEvent e) => false;

            public virtual bool OnDoubleTapEvent(MotionEvent e) => false;

            public virtual bool OnSingleTapConfirmed(MotionEvent e) => false;
        }
    }
}
