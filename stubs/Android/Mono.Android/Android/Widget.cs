// Stand-in for Android.Widget, Android.Text and Android.Text.Method (Mono.Android): text views, layouts, progress
// bars and toasts that keep their values; a toast is kept as the last one shown.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Java.Lang;

namespace Android.Widget
{
    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context)
            : base(context)
        {
        }

        public FrameLayout(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public FrameLayout(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
        }

        public FrameLayout(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
            : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        protected FrameLayout(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public new class LayoutParams : ViewGroup.MarginLayoutParams
        {
            public LayoutParams(int width, int height)
                : base(width, height)
            {
            }

            public GravityFlags Gravity { get; set; }
        }

        protected override void OnLayout(bool changed, int left, int top, int right, int bottom)
        {
            for (var i = 0; i < ChildCount; i++)
            {
                // Every child is laid out over the whole frame from its top-left corner. Android's
                // FrameLayout instead places each child at its measured size, by its gravity and
                // the frame's padding.
                GetChildAt(i).Layout(0, 0, right - left, bottom - top);
            }
        }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context)
            : base(context)
        {
        }

        public Orientation Orientation { get; set; }

        public new class LayoutParams : ViewGroup.MarginLayoutParams
        {
            public LayoutParams(int width, int height)
                : base(width, height)
            {
            }

            public LayoutParams(int width, int height, float weight)
                : base(width, height)
            {
                Weight = weight;
            }

            public float Weight { get; set; }

            public GravityFlags Gravity { get; set; }
        }
    }

    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context)
            : base(context)
        {
        }
    }

    public enum Orientation
    {
        Horizontal = 0,
        Vertical = 1
    }

    public class TextView : View
    {
        private string _text = string.Empty;

        public TextView(Context context)
            : base(context)
        {
        }

        public TextView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        protected TextView(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public class EditorActionEventArgs : EventArgs
        {
            public EditorActionEventArgs(bool handled, Android.Views.InputMethods.ImeAction actionId, KeyEvent e)
            {
                Handled = handled;
                ActionId = actionId;
                Event = e;
            }

            public bool Handled { get; set; }

            public Android.Views.InputMethods.ImeAction ActionId { get; }

            public KeyEvent Event { get; }
        }

        public class BufferType
        {
            public static readonly BufferType Normal = new BufferType();
            public static readonly BufferType Spannable = new BufferType();
        }

        public string Text
        {
            get => _text;
            set
            {
                // Watchers and AfterTextChanged hear nothing when the new text equals the old one.
                // A change is reported as the whole old text being replaced from position 0, with
                // count set to the old length and after set to the new length. Android's setText
                // notifies its watchers on every call.
                var before = _text;
                _text = value ?? string.Empty;
                if (before != _text)
                {
                    foreach (var watcher in _watchers.ToArray())
                    {
                        watcher.BeforeTextChanged(new Java.Lang.JavaStringSequence(before), 0, before.Length, _text.Length);
                        watcher.OnTextChanged(new Java.Lang.JavaStringSequence(_text), 0, before.Length, _text.Length);
                        watcher.AfterTextChanged(new Editable(_text));
                    }
                    AfterTextChanged?.Invoke(this, new AfterTextChangedEventArgs(new Editable(_text)));
                }
            }
        }

        public ICharSequence TextFormatted
        {
            get => new Java.Lang.JavaStringSequence(_text);
            set => Text = value?.ToString();
        }

        public string Hint { get; set; }

        public Typeface Typeface { get; set; }

        public float TextSize { get; set; } = 14;

        public PaintFlags PaintFlags { get; set; }

        public Color CurrentTextColor { get; private set; }

        public ColorStateList TextColors { get; private set; }

        public GravityFlags Gravity { get; set; }

        public InputTypes InputType { get; set; }

        public Android.Views.InputMethods.ImeAction ImeOptions { get; set; }

        public TextUtils.TruncateAt Ellipsize { get; set; }

        public Android.Text.Method.IMovementMethod MovementMethod { get; set; }

        public int LineHeight { get; set; }

        /// <summary>The text's lines, measured roughly (half the text size per character): the stand-in lays no text out.</summary>
        public new Android.Text.Layout Layout => new Android.Text.Layout(Text, TextSize);

        public int MaxLines { get; private set; } = int.MaxValue;

        public IInputFilter[] GetFilters() => _filters.ToArray();

        private readonly List<IInputFilter> _filters = new List<IInputFilter>();

        public event EventHandler<AfterTextChangedEventArgs> AfterTextChanged;

        public event EventHandler<EditorActionEventArgs> EditorAction;

        public void SetText(string text, BufferType type)
        {
            Text = text;
        }

        private readonly List<ITextWatcher> _watchers = new List<ITextWatcher>();

        public void AddTextChangedListener(ITextWatcher watcher)
        {
            _watchers.Add(watcher);
        }

        public void RemoveTextChangedListener(ITextWatcher watcher)
        {
            _watchers.Remove(watcher);
        }

        public void SetTextColor(Color color)
        {
            CurrentTextColor = color;
        }

        public void SetTextColor(ColorStateList colors)
        {
            TextColors = colors;
        }

        /// <summary>
        /// Does nothing in this stub, as do the line spacing, font padding, cursor, compound
        /// drawable and horizontal scrolling setters below.
        /// </summary>
        public void SetHintTextColor(Color color)
        {
        }

        public void SetTextSize(ComplexUnitType unit, float size)
        {
            // The unit is ignored and the size is kept as given, so TextSize returns it
            // unconverted. Android converts the size by its unit and reports pixels.
            TextSize = size;
        }

        public void SetMaxLines(int maxLines)
        {
            MaxLines = maxLines;
        }

        public void SetSingleLine(bool singleLine)
        {
            MaxLines = singleLine ? 1 : int.MaxValue;
        }

        public void SetLines(int lines)
        {
            MaxLines = lines;
        }

        public void SetFilters(IInputFilter[] filters)
        {
            // Filters are only stored: setting Text runs none of them, whereas Android's setText
            // passes the new text through every filter.
            _filters.Clear();
            _filters.AddRange(filters);
        }

        public void SetLineSpacing(float add, float mult)
        {
        }

        public void SetIncludeFontPadding(bool includePad)
        {
        }

        public void SetTextCursorDrawable(int drawable)
        {
        }

        public void SetTextCursorDrawable(Drawable drawable)
        {
        }

        public void SetCompoundDrawablesWithIntrinsicBounds(int left, int top, int right, int bottom)
        {
        }

        public void SetCompoundDrawablesWithIntrinsicBounds(Drawable left, Drawable top, Drawable right, Drawable bottom)
        {
        }

        public void SetHorizontallyScrolling(bool whether)
        {
        }

        public void SetRawInputType(InputTypes type)
        {
            InputType = type;
        }

        public void SetTypeface(Typeface tf, TypefaceStyle style)
        {
            // The style is ignored; only the typeface is kept.
            Typeface = tf;
        }

        internal bool RaiseEditorAction(Android.Views.InputMethods.ImeAction action)
        {
            var args = new EditorActionEventArgs(false, action, null);
            EditorAction?.Invoke(this, args);
            return args.Handled;
        }
    }

    public class EditText : TextView
    {
        public EditText(Context context)
            : base(context)
        {
            Focusable = true;
            FocusableInTouchMode = true;
        }

        public EditText(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            Focusable = true;
            FocusableInTouchMode = true;
        }

        public int SelectionStart { get; private set; }

        public int SelectionEnd { get; private set; }

        public void SetSelection(int index)
        {
            // There is no range check, so an index beyond the text is kept. Android throws
            // IndexOutOfBoundsException for such an index.
            SelectionStart = SelectionEnd = index;
        }

        public void SetSelection(int start, int stop)
        {
            SelectionStart = start;
            SelectionEnd = stop;
        }
    }

    public class Button : TextView
    {
        public Button(Context context)
            : base(context)
        {
        }
    }

    public class ImageView : View
    {
        public ImageView(Context context)
            : base(context)
        {
        }

        public enum ScaleType
        {
            FitXy,
            CenterCrop,
            CenterInside,
            FitCenter
        }

        public void SetImageBitmap(Bitmap bitmap)
        {
        }

        public void SetImageDrawable(Drawable drawable)
        {
        }

        public void SetScaleType(ScaleType scaleType)
        {
        }
    }

    public class ProgressBar : View
    {
        public ProgressBar(Context context)
            : base(context)
        {
        }

        public ProgressBar(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
        }

        /// <summary>
        /// The value is kept as set, with no clamping to 0..Max. Android clamps the progress into
        /// its range.
        /// </summary>
        public int Progress { get; set; }

        public int Max { get; set; } = 100;

        public bool Indeterminate { get; set; }

        public Drawable ProgressDrawable { get; set; } = new Drawable();

        public Drawable IndeterminateDrawable { get; set; }

        public ColorStateList ProgressTintList { get; set; }

        public ColorStateList ProgressBackgroundTintList { get; set; }

        public ColorStateList IndeterminateTintList { get; set; }

        public void SetProgress(int progress, bool animate)
        {
            Progress = progress;
        }
    }

    public class ListView : ViewGroup
    {
        public ListView(Context context)
            : base(context)
        {
        }

        public Drawable Divider { get; set; }

        public int DividerHeight { get; set; }

        public Drawable Selector { get; set; }

        public bool SmoothScrollbar { get; set; }

        public void SetSelector(int resID)
        {
        }

        public void SetSelector(Drawable selector)
        {
            Selector = selector;
        }
    }

    public class ScrollView : FrameLayout
    {
        public ScrollView(Context context)
            : base(context)
        {
        }
    }

    public enum ToastLength
    {
        Short = 0,
        Long = 1
    }

    public class Toast : Java.Lang.Object
    {
        private Toast(Context context, string text, ToastLength duration)
        {
            Text = text;
            Duration = duration;
        }

        /// <summary>The toast shown last, so that the device stand-in can print it.</summary>
        public static Toast Last { get; private set; }

        public static event EventHandler<string> Shown;

        public string Text { get; }

        public ToastLength Duration { get; }

        public static Toast MakeText(Context context, string text, ToastLength duration)
        {
            return new Toast(context, text, duration);
        }

        public void Show()
        {
            // Nothing is displayed: the toast becomes Last and Shown is raised with its text on
            // the calling thread.
            Last = this;
            Shown?.Invoke(this, Text);
        }

        public void Cancel()
        {
        }

        public void SetGravity(GravityFlags gravity, int xOffset, int yOffset)
        {
        }
    }
}

namespace Android.Text
{
    using Android.Runtime;
    using Java.Lang;

    [Flags]
    public enum InputTypes
    {
        Null = 0,
        ClassText = 1,
        ClassNumber = 2,
        ClassPhone = 3,
        ClassDatetime = 4,
        NumberFlagSigned = 4096,
        NumberFlagDecimal = 8192,
        TextFlagCapSentences = 16384,
        TextFlagAutoCorrect = 32768,
        TextFlagMultiLine = 131072,
        TextFlagNoSuggestions = 524288,
        TextVariationPassword = 128,
        TextVariationEmailAddress = 32,
        TextVariationVisiblePassword = 144
    }

    public interface ISpanned : ICharSequence
    {
    }

    public interface ISpannable : ISpanned
    {
    }

    public interface IEditable : ICharSequence
    {
    }

    public interface INoCopySpan : IJavaObject
    {
    }

    public interface ITextWatcher : IJavaObject
    {
        void AfterTextChanged(IEditable s);

        void BeforeTextChanged(ICharSequence s, int start, int count, int after);

        void OnTextChanged(ICharSequence s, int start, int before, int count);
    }

    public interface IInputFilter : IJavaObject
    {
        ICharSequence FilterFormatted(ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend);
    }

    public sealed class Editable : Java.Lang.Object, IEditable
    {
        private readonly string _text;

        public Editable(string text)
        {
            _text = text;
        }

        public override string ToString()
        {
            return _text;
        }
    }

    public class AfterTextChangedEventArgs : EventArgs
    {
        public AfterTextChangedEventArgs(IEditable editable)
        {
            Editable = editable;
        }

        public IEditable Editable { get; }
    }

    public class InputFilterLengthFilter : Java.Lang.Object, IInputFilter
    {
        public InputFilterLengthFilter(int max)
        {
            Max = max;
        }

        public int Max { get; }

        public ICharSequence FilterFormatted(ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend)
        {
            // Returns null, which Android reads as accepting the input unchanged, so this filter
            // never truncates. Android's LengthFilter cuts the input to Max characters.
            return null;
        }
    }

    public class Layout : Java.Lang.Object
    {
        private readonly string[] _lines;
        private readonly float _textSize;

        internal Layout(string text, float textSize)
        {
            _lines = (text ?? string.Empty).Split('\n');
            _textSize = textSize;
        }

        public int LineCount => _lines.Length;

        public float GetLineWidth(int line) => _lines[line].Length * _textSize * 0.5f;
    }

    public static class TextUtils
    {
        public enum TruncateAt
        {
            Start,
            Middle,
            End,
            Marquee
        }

        public static bool IsEmpty(string text) => string.IsNullOrEmpty(text);
    }

    public static class Html
    {
        public static ISpanned FromHtml(string source, FromHtmlOptions flags)
        {
            // The markup is not parsed: tags stay in the text and the flags are ignored.
            return new Java.Lang.JavaStringSequence(source);
        }
    }

    public enum FromHtmlOptions
    {
        ModeLegacy = 0,
        ModeCompact = 63
    }
}

namespace Android.Text.Method
{
    using Android.Runtime;

    public interface IMovementMethod : IJavaObject
    {
    }

    public class ScrollingMovementMethod : Java.Lang.Object, IMovementMethod
    {
    }

    public class LinkMovementMethod : Java.Lang.Object, IMovementMethod
    {
        public static IMovementMethod Instance { get; } = new LinkMovementMethod();
    }
}

namespace Java.Lang
{
    public interface ICharSequence : Android.Runtime.IJavaObject
    {
    }

    internal sealed class JavaStringSequence : Object, Android.Text.ISpannable
    {
        private readonly string _value;

        public JavaStringSequence(string value)
        {
            _value = value ?? string.Empty;
        }

        public override string ToString()
        {
            return _value;
        }
    }
}
