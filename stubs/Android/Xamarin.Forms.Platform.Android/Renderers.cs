// Stand-in for Xamarin.Forms.Platform.Android's renderers: a renderer is a native view group that holds its element,
// tells the subclass when the element or one of its properties changes, and keeps its native control in step with the
// element's main values (text, colours...). Nothing is drawn: the device stand-in reads the Xamarin.Forms elements.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Xamarin.Forms.Internals;
using AView = Android.Views.View;
using AColor = Android.Graphics.Color;

namespace Xamarin.Forms.Platform.Android
{
    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }

        public TElement NewElement { get; }
    }

    public class VisualElementChangedEventArgs : ElementChangedEventArgs<VisualElement>
    {
        public VisualElementChangedEventArgs(VisualElement oldElement, VisualElement newElement)
            : base(oldElement, newElement)
        {
        }
    }

    public interface IVisualElementRenderer : IDisposable
    {
        VisualElement Element { get; }

        AView View { get; }

        event EventHandler<VisualElementChangedEventArgs> ElementChanged;

        void SetElement(VisualElement element);

        SizeRequest GetDesiredSize(int widthConstraint, int heightConstraint);

        void UpdateLayout();

        void SetLabelFor(int? id);
    }

    public interface IViewRenderer
    {
        void MeasureExactly();
    }

    public class FormsViewGroup : ViewGroup
    {
        public FormsViewGroup(Context context)
            : base(context)
        {
        }
    }

    public abstract class VisualElementRenderer<TElement> : FormsViewGroup, IVisualElementRenderer, IEffectControlProvider where TElement : VisualElement
    {
        protected VisualElementRenderer(Context context)
            : base(context)
        {
        }

        public TElement Element { get; private set; }

        VisualElement IVisualElementRenderer.Element => Element;

        public AView View => this;

        public event EventHandler<VisualElementChangedEventArgs> ElementChanged;

        public event EventHandler<ElementChangedEventArgs<TElement>> ElementChangedGeneric;

        public void SetElement(VisualElement element)
        {
            SetElement((TElement)element);
        }

        public void SetElement(TElement element)
        {
            var old = Element;
            if (old != null)
            {
                old.PropertyChanged -= OnElementPropertyChanged;
                old.ChildAdded -= OnChildAdded;
            }
            Element = element;
            if (element != null)
            {
                element.PropertyChanged += OnElementPropertyChanged;
                element.ChildAdded += OnChildAdded;
                Platform.SetRenderer(element, this);
                CreateChildRenderers(element);
            }
            var args = new ElementChangedEventArgs<TElement>(old, element);
            OnElementChanged(args);
            ElementChangedGeneric?.Invoke(this, args);
            ElementChanged?.Invoke(this, new VisualElementChangedEventArgs(old, element));
            EffectUtilities.RegisterEffectControlProvider(this, old, element);
        }

        /// <summary>The element's effects attach to this renderer: the view as their container, the native control as their control.</summary>
        void IEffectControlProvider.RegisterEffect(Effect effect)
        {
            if (effect is PlatformEffect platformEffect)
            {
                // PlatformEffect's Container and Control have internal setters in Xamarin.Forms.Core.
                typeof(PlatformEffect<ViewGroup, AView>).GetProperty(nameof(PlatformEffect.Container)).SetValue(platformEffect, this);
                typeof(PlatformEffect<ViewGroup, AView>).GetProperty(nameof(PlatformEffect.Control)).SetValue(platformEffect, EffectControl);
            }
        }

        protected virtual AView EffectControl => this;

        protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e)
        {
        }

        protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        public virtual SizeRequest GetDesiredSize(int widthConstraint, int heightConstraint)
        {
            // Gives back the full size the measure specs allow, where a real renderer measures its
            // native view, so every view asks for all the room it is offered.
            return new SizeRequest(new Size(MeasureSpec.GetSize(widthConstraint), MeasureSpec.GetSize(heightConstraint)));
        }

        /// <summary>
        /// Does nothing here, while the real renderer lays its native view out to the element's
        /// bounds.
        /// </summary>
        public void UpdateLayout()
        {
        }

        public void SetLabelFor(int? id)
        {
        }

        /// <summary>
        /// Never called here, so the element's background colour never reaches the native view.
        /// </summary>
        protected virtual void UpdateBackgroundColor()
        {
        }

        /// <summary>A renderer for each visual child, so the whole tree has its native views (Platform.GetRenderer finds them).</summary>
        private void CreateChildRenderers(TElement element)
        {
            foreach (var child in ((IElementController)element).LogicalChildren.OfType<VisualElement>())
            {
                CreateChildRenderer(child);
            }
        }

        /// <summary>Children added once the element shows (list rows, carousel pages, a layout's new views) get theirs too.</summary>
        private void OnChildAdded(object sender, ElementEventArgs e)
        {
            if (e.Element is VisualElement child)
            {
                CreateChildRenderer(child);
            }
        }

        private void CreateChildRenderer(VisualElement child)
        {
            if (Platform.GetRenderer(child) == null)
            {
                var renderer = Platform.CreateRendererWithContext(child, Context);
                AddView(renderer.View);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The element keeps this renderer attached and child renderers are not disposed,
            // unlike Xamarin.Forms, which clears the element's renderer on dispose.
            if (disposing && Element != null)
            {
                Element.PropertyChanged -= OnElementPropertyChanged;
                Element.ChildAdded -= OnChildAdded;
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>The renderer of any view that has no renderer of its own.</summary>
    public class DefaultRenderer : VisualElementRenderer<VisualElement>
    {
        public DefaultRenderer(Context context)
            : base(context)
        {
        }
    }

    public abstract class ViewRenderer : ViewRenderer<View, AView>
    {
        protected ViewRenderer(Context context)
            : base(context)
        {
        }
    }

    public abstract class ViewRenderer<TView, TNativeView> : VisualElementRenderer<TView>, IViewRenderer where TView : View where TNativeView : AView
    {
        protected ViewRenderer(Context context)
            : base(context)
        {
        }

        public TNativeView Control { get; private set; }

        protected virtual TNativeView CreateNativeControl()
        {
            return null;
        }

        protected void SetNativeControl(TNativeView control)
        {
            if (Control != null)
            {
                RemoveView(Control);
            }
            Control = control;
            if (control != null)
            {
                control.Parent?.ToString();
                if (control.Parent == null)
                {
                    AddView(control);
                }
            }
        }

        /// <summary>
        /// Does nothing here, unlike Xamarin.Forms, which measures the native control exactly to
        /// the element's size.
        /// </summary>
        public void MeasureExactly()
        {
        }

        protected override AView EffectControl => (AView)Control ?? this;

        protected override void OnElementChanged(ElementChangedEventArgs<TView> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement != null && Control == null)
            {
                var control = CreateNativeControl();
                if (control != null)
                {
                    SetNativeControl(control);
                }
            }
        }
    }

    public class LabelRenderer : ViewRenderer<Label, TextView>
    {
        public LabelRenderer(Context context)
            : base(context)
        {
        }

        protected override TextView CreateNativeControl()
        {
            return new TextView(Context);
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement != null)
            {
                Control.Text = e.NewElement.Text;
                Control.TextSize = (float)e.NewElement.FontSize;
                Control.SetTextColor(e.NewElement.TextColor.ToAndroid());
            }
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (Control == null)
            {
                return;
            }
            // Only text and text colour follow later changes; font size and the rest stay as first
            // set, unlike the real renderer.
            if (e.PropertyName == Label.TextProperty.PropertyName)
            {
                Control.Text = Element.Text;
            }
            else if (e.PropertyName == Label.TextColorProperty.PropertyName)
            {
                Control.SetTextColor(Element.TextColor.ToAndroid());
            }
        }
    }

    public class FormsEditText : EditText
    {
        public FormsEditText(Context context)
            : base(context)
        {
        }
    }

    public abstract class EntryRendererBase<TControl> : ViewRenderer<Entry, TControl>, global::Android.Text.ITextWatcher where TControl : EditText
    {
        protected EntryRendererBase(Context context)
            : base(context)
        {
        }

        protected abstract TControl CreateNativeControlBase();

        protected override TControl CreateNativeControl()
        {
            var control = CreateNativeControlBase();
            control.AddTextChangedListener(this);
            return control;
        }

        void global::Android.Text.ITextWatcher.AfterTextChanged(global::Android.Text.IEditable s)
        {
        }

        void global::Android.Text.ITextWatcher.BeforeTextChanged(Java.Lang.ICharSequence s, int start, int count, int after)
        {
        }

        /// <summary>What is typed in the native control goes to the entry's Text, as the real renderer does.</summary>
        void global::Android.Text.ITextWatcher.OnTextChanged(Java.Lang.ICharSequence s, int start, int before, int count)
        {
            if (Element != null && Element.Text != s?.ToString())
            {
                ((IElementController)Element).SetValueFromRenderer(Entry.TextProperty, s?.ToString());
            }
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement != null)
            {
                Control.Text = e.NewElement.Text;
                Control.Hint = e.NewElement.Placeholder;
            }
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (Control != null && e.PropertyName == Entry.TextProperty.PropertyName && Control.Text != Element.Text)
            {
                Control.Text = Element.Text;
            }
            else if (Control != null && e.PropertyName == Entry.PlaceholderProperty.PropertyName)
            {
                Control.Hint = Element.Placeholder;
            }
        }

        protected EditText EditText => Control;
    }

    public class EntryRenderer : EntryRendererBase<FormsEditText>
    {
        public EntryRenderer(Context context)
            : base(context)
        {
        }

        protected override FormsEditText CreateNativeControlBase()
        {
            return new FormsEditText(Context);
        }
    }

    public class EditorRenderer : ViewRenderer<Editor, FormsEditText>
    {
        public EditorRenderer(Context context)
            : base(context)
        {
        }

        protected override FormsEditText CreateNativeControl()
        {
            return new FormsEditText(Context);
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Editor> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement != null)
            {
                Control.Text = e.NewElement.Text;
                Control.Hint = e.NewElement.Placeholder;
            }
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            // Typing into the native control never reaches the editor's Text here, since no text
            // watcher is attached, unlike the real editor renderer; a later Placeholder change is
            // not applied either.
            if (Control != null && e.PropertyName == Editor.TextProperty.PropertyName && Control.Text != Element.Text)
            {
                Control.Text = Element.Text;
            }
        }
    }

    public class ButtonRenderer : ViewRenderer<Button, global::Android.Widget.Button>
    {
        public ButtonRenderer(Context context)
            : base(context)
        {
        }

        protected override global::Android.Widget.Button CreateNativeControl()
        {
            return new global::Android.Widget.Button(Context);
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Button> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement != null)
            {
                // No click listener is attached, so tapping the native button never raises the
                // element's Clicked or runs its Command, unlike Xamarin.Forms.
                Control.Text = e.NewElement.Text;
            }
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (Control != null && e.PropertyName == Button.TextProperty.PropertyName)
            {
                Control.Text = Element.Text;
            }
        }
    }

    public class ProgressBarRenderer : ViewRenderer<ProgressBar, global::Android.Widget.ProgressBar>
    {
        public ProgressBarRenderer(Context context)
            : base(context)
        {
        }

        protected override global::Android.Widget.ProgressBar CreateNativeControl()
        {
            return new global::Android.Widget.ProgressBar(Context) { Max = 10000 };
        }

        protected override void OnElementChanged(ElementChangedEventArgs<ProgressBar> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement != null && Control != null)
            {
                Control.Progress = (int)(e.NewElement.Progress * 10000);
            }
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (Control != null && e.PropertyName == ProgressBar.ProgressProperty.PropertyName)
            {
                Control.Progress = (int)(Element.Progress * 10000);
            }
        }
    }

    public class ListViewRenderer : ViewRenderer<ListView, global::Android.Widget.ListView>
    {
        public ListViewRenderer(Context context)
            : base(context)
        {
        }

        protected override global::Android.Widget.ListView CreateNativeControl()
        {
            return new global::Android.Widget.ListView(Context);
        }

        private readonly List<IVisualElementRenderer> _rows = new List<IVisualElementRenderer>();

        /// <summary>
        /// Its rows are the cells the list makes from its template: each row's view gets its renderer, as the adapter
        /// gives it one on a phone, again when the items change (a recycling list makes its cells anew).
        /// </summary>
        protected override void OnElementChanged(ElementChangedEventArgs<ListView> e)
        {
            base.OnElementChanged(e);
            if (e.OldElement != null)
            {
                ((ITemplatedItemsView<Cell>)e.OldElement).TemplatedItems.CollectionChanged -= OnRowsChanged;
            }
            if (e.NewElement != null)
            {
                ((ITemplatedItemsView<Cell>)e.NewElement).TemplatedItems.CollectionChanged += OnRowsChanged;
                CreateRowRenderers();
            }
        }

        private void OnRowsChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            CreateRowRenderers();
        }

        private void CreateRowRenderers()
        {
            var cells = new List<Cell>();
            var rows = ((ITemplatedItemsView<Cell>)Element).TemplatedItems;
            for (var i = 0; i < rows.Count; i++)
            {
                if (Element.IsGroupingEnabled)
                {
                    var group = rows.GetGroup(i);
                    cells.Add(group.HeaderContent);
                    cells.AddRange(group);
                }
                else
                {
                    cells.Add(rows[i]);
                }
            }
            // Only ViewCell views get a renderer, all at once rather than as rows scroll into view
            // as the adapter does; other cells, such as TextCell, get none.
            var views = cells.OfType<ViewCell>().Select(c => c.View).Where(v => v != null).ToList();
            foreach (var old in _rows.Where(r => !views.Contains(r.Element)).ToList())
            {
                _rows.Remove(old);
                RemoveView(old.View);
            }
            foreach (var view in views.Where(v => Platform.GetRenderer(v) == null))
            {
                var renderer = Platform.CreateRendererWithContext(view, Context);
                _rows.Add(renderer);
                AddView(renderer.View);
            }
        }
    }

    /// <summary>Loads the element's source (an address, or HTML) into the native web view, again whenever the source changes.</summary>
    public class WebViewRenderer : ViewRenderer<WebView, global::Android.Webkit.WebView>, IWebViewDelegate
    {
        public WebViewRenderer(Context context)
            : base(context)
        {
        }

        protected override global::Android.Webkit.WebView CreateNativeControl()
        {
            return new global::Android.Webkit.WebView(Context);
        }

        protected virtual global::Android.Webkit.WebViewClient GetWebViewClient()
        {
            // A plain client, so page loads raise no Navigating or Navigated events on the
            // element, unlike Xamarin.Forms, whose client reports them.
            return new global::Android.Webkit.WebViewClient();
        }

        protected override void OnElementChanged(ElementChangedEventArgs<WebView> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement != null)
            {
                Control.SetWebViewClient(GetWebViewClient());
                e.NewElement.Source?.Load(this);
            }
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (Control != null && e.PropertyName == WebView.SourceProperty.PropertyName)
            {
                Element.Source?.Load(this);
            }
        }

        public void LoadHtml(string html, string baseUrl)
        {
            Control.LoadDataWithBaseURL(baseUrl ?? "file:///android_asset/", html, "text/html", "UTF-8", null);
        }

        public void LoadUrl(string url)
        {
            if (!string.IsNullOrEmpty(url))
            {
                Control.LoadUrl(url);
            }
        }
    }

    public class PageRenderer : VisualElementRenderer<Page>
    {
        public PageRenderer(Context context)
            : base(context)
        {
        }
    }

    public class NavigationRenderer : VisualElementRenderer<NavigationPage>
    {
        public NavigationRenderer(Context context)
            : base(context)
        {
        }
    }

    /// <summary>Effects: attached to the element's control (or its container when the element has no control).</summary>
    public abstract class PlatformEffect : PlatformEffect<ViewGroup, AView>
    {
    }

    public static class Platform
    {
        private static readonly BindableProperty RendererProperty = BindableProperty.CreateAttached("Renderer", typeof(IVisualElementRenderer), typeof(Platform), null);

        public static IVisualElementRenderer GetRenderer(VisualElement bindable)
        {
            return (IVisualElementRenderer)bindable.GetValue(RendererProperty);
        }

        public static void SetRenderer(VisualElement bindable, IVisualElementRenderer value)
        {
            bindable.SetValue(RendererProperty, value);
            // As on a phone, an element with a renderer takes part in layout (Xamarin.Forms measures and lays out only those).
            bindable.IsPlatformEnabled = value != null;
        }

        /// <summary>The renderer exported for the element's type or its nearest base type ([assembly: ExportRenderer]), else the default one.</summary>
        public static IVisualElementRenderer CreateRendererWithContext(VisualElement element, Context context)
        {
            var rendererType = FindRendererType(element.GetType()) ?? DefaultRendererType(element);
            // As Xamarin.Forms does: the constructor that takes the context, else the parameterless one.
            var renderer = (IVisualElementRenderer)(rendererType.GetConstructor(new[] { typeof(Context) }) != null
                ? Activator.CreateInstance(rendererType, context)
                : Activator.CreateInstance(rendererType));
            renderer.SetElement(element);
            return renderer;
        }

        private static Type DefaultRendererType(VisualElement element)
        {
            // Only these types have built-in renderers here; a ProgressBar, WebView or any other
            // view gets DefaultRenderer unless an assembly exports one, whereas Xamarin.Forms
            // registers a renderer for each built-in view.
            switch (element)
            {
                case Label _:
                    return typeof(LabelRenderer);
                case Entry _:
                    return typeof(EntryRenderer);
                case Editor _:
                    return typeof(EditorRenderer);
                case Button _:
                    return typeof(ButtonRenderer);
                case ListView _:
                    return typeof(ListViewRenderer);
                case Page _:
                    return typeof(PageRenderer);
                default:
                    return typeof(DefaultRenderer);
            }
        }

        private static Dictionary<Type, Type> _exported;

        private static Type FindRendererType(Type elementType)
        {
            // Attributes are read once, from the assemblies loaded at the first lookup, and their
            // supported visuals are ignored; Xamarin.Forms registers them at Init and picks a
            // renderer by the element's Visual.
            if (_exported == null)
            {
                var exported = new Dictionary<Type, Type>();
                foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    if (assembly.IsDynamic)
                    {
                        continue;
                    }
                    foreach (var attribute in assembly.GetCustomAttributes<ExportRendererAttribute>())
                    {
                        // ExportRenderer(view type, renderer type): Handler is the view, Target its renderer.
                        var view = attribute.Handler;
                        var renderer = attribute.Target;
                        if (view != null && renderer != null && typeof(IVisualElementRenderer).IsAssignableFrom(renderer))
                        {
                            exported[view] = renderer;
                        }
                    }
                }
                _exported = exported;
            }
            for (var type = elementType; type != null; type = type.BaseType)
            {
                if (_exported.TryGetValue(type, out var renderer))
                {
                    return renderer;
                }
            }
            return null;
        }
    }

    public static class ColorExtensions
    {
        public static AColor ToAndroid(this Color self)
        {
            if (self.IsDefault)
            {
                return AColor.Transparent;
            }
            return AColor.Argb((int)(self.A * 255), (int)(self.R * 255), (int)(self.G * 255), (int)(self.B * 255));
        }

        public static AColor ToAndroid(this Color self, Color defaultColor)
        {
            return self.IsDefault ? defaultColor.ToAndroid() : self.ToAndroid();
        }

        public static Color ToColor(this AColor color)
        {
            return Color.FromRgba(color.R, color.G, color.B, color.A);
        }
    }

    public static class ViewExtensions
    {
        public static void RemoveFromParent(this AView view)
        {
            (view?.Parent as ViewGroup)?.RemoveView(view);
        }
    }

    public static class ContextExtensions
    {
        public static double FromPixels(this Context self, double pixels)
        {
            return pixels / self.Resources.DisplayMetrics.Density;
        }

        public static float ToPixels(this Context self, double dp)
        {
            return (float)(dp * self.Resources.DisplayMetrics.Density);
        }
    }
}

namespace Xamarin.Forms.Platform.Android.FastRenderers
{
    public class LabelRenderer : FormsTextView, IVisualElementRenderer
    {
        public LabelRenderer(Context context)
            : base(context)
        {
        }

        public Label Element { get; private set; }

        VisualElement IVisualElementRenderer.Element => Element;

        public global::Android.Views.View View => this;

        public event EventHandler<VisualElementChangedEventArgs> ElementChanged;

        public void SetElement(VisualElement element)
        {
            var old = Element;
            Element = (Label)element;
            if (old != null)
            {
                old.PropertyChanged -= OnElementPropertyChanged;
            }
            if (Element != null)
            {
                Element.PropertyChanged += OnElementPropertyChanged;
                Text = Element.Text;
            }
            OnElementChanged(new ElementChangedEventArgs<Label>(old, Element));
            ElementChanged?.Invoke(this, new VisualElementChangedEventArgs(old, Element));
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
        }

        protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only Text is followed; other property changes do not reach the view, unlike the real
            // fast label renderer.
            if (e.PropertyName == Label.TextProperty.PropertyName)
            {
                Text = Element.Text;
            }
        }

        public SizeRequest GetDesiredSize(int widthConstraint, int heightConstraint)
        {
            // As in the other renderers here, the whole constrained size is returned rather than a
            // measured one.
            return new SizeRequest(new Size(MeasureSpec.GetSize(widthConstraint), MeasureSpec.GetSize(heightConstraint)));
        }

        public void UpdateLayout()
        {
        }

        public void SetLabelFor(int? id)
        {
        }
    }

    public class FormsTextView : TextView
    {
        public FormsTextView(Context context)
            : base(context)
        {
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class CarouselViewRenderer : VisualElementRenderer<CarouselView>
    {
        public CarouselViewRenderer(global::Android.Content.Context context)
            : base(context)
        {
        }
    }
}
