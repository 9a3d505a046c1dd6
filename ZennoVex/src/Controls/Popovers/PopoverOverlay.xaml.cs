/*
 * Drives a popover that scales a content view in and out over the page and places it beside an
 * anchor element, inside a bubble whose pointer aims at the anchor. Changing IsShown runs the show
 * or hide path: notifications fire, PopoverLayout scales, and IsPopupOverlayVisible tracks the
 * visible span. IsShown is changed directly, through Show, Hide or Toogle, or by a tap or pan on
 * the overlay. Placement happens in InvalidatePopupPosition, which does four things: it measures
 * the content, reads the anchor's screen coordinates from a Splat-registered IDeviceInfoProvider,
 * picks a vertical side, then picks a horizontal offset that keeps the popup inside this overlay's
 * Width and Height. Those pickers may rewrite PointerPosition, whose change handler shifts the
 * content's top margin by the pointer height, while OriginalPointerPosition lets each pass start
 * from the first configured pointer position.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Input;
using Splat;
using ZennoVex.Extensions;
using ZennoVex.Providers.DeviceInfo;
using ZennoVex.Controls.DrawingControls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Controls.Popovers
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PopoverOverlay
    {
        /// <summary>
        /// Pointer geometry in layout units. PointerPadding insets the pointer from a bubble edge
        /// in the left-edge and fallback placements. PointerHeight is added to the bubble height
        /// and to the content's top margin. PointerFullWidth is the pointer base width used when
        /// offsetting the popup so the pointer sits over the anchor.
        /// </summary>
        private const double PointerPadding = 20;
        private const double PointerHeight = 12;
        private const double PointerFullWidth = 40;

        /// <summary>
        /// Set once the content's top margin has been grown by PointerHeight, so
        /// InvalidateContentMargin knows it may take that height back off when the pointer leaves
        /// the top.
        /// </summary>
        private bool _marginPatched;

        #region Public Properties
		
        /// <summary>
        /// Two-way, so a binding sees the popover close when a tap or pan hides it. The handler is
        /// hooked to propertyChanging, so it runs before the stored value changes.
        /// </summary>
        public static readonly BindableProperty IsShownProperty =
            BindableProperty.Create(
                propertyName: nameof(IsShown),
                returnType: typeof(bool),
                declaringType: typeof(PopoverOverlay),
                defaultValue: false,
                defaultBindingMode: BindingMode.TwoWay,
                propertyChanging: (bindable, oldValue, newValue) => { (bindable as PopoverOverlay)?.IsShownContentPropertyChanging(bindable, (bool) oldValue, (bool) newValue); });

        /// <summary>
        /// True from the start of the show path until the hide animation has finished, whereas
        /// IsShown flips immediately.
        /// </summary>
        bool _isPopupOverlayVisible;

        public bool IsPopupOverlayVisible
        {
            get => _isPopupOverlayVisible;
            set
            {
                _isPopupOverlayVisible = value;
                OnPropertyChanged(nameof(IsPopupOverlayVisible));
            }
        }

        /// <summary>
        /// async void because a property callback cannot be awaited, so the animations finish after
        /// the callback returns. Hiding notifies first, scales to zero, then clears
        /// IsPopupOverlayVisible. Showing sets it first so the overlay is visible while scaling up,
        /// then notifies and animates.
        /// </summary>
        private async void IsShownContentPropertyChanging(BindableObject bindable, bool oldValue, bool newValue)
        {
            // A set that leaves the value unchanged does nothing, so repeated Show calls do not
            // replay notifications or animation.
            if (!(bindable is PopoverOverlay popoverOverlay) || oldValue == newValue) return;

            if (!newValue)
            {
                popoverOverlay.OnPopupHidden(null);
                await popoverOverlay.HidePopup();
                IsPopupOverlayVisible = false;
            }
            else
            {
                IsPopupOverlayVisible = true;
                popoverOverlay.OnPopupShown(null);
                await popoverOverlay.ShowPopup();
            }
        }

        public bool IsShown
        {
            get => (bool) GetValue(IsShownProperty);
            set => SetValue(IsShownProperty, value);
        }

        public static readonly BindableProperty PopupHiddenCommandProperty =
            BindableProperty.Create(
                propertyName: nameof(PopupHiddenCommand),
                returnType: typeof(ICommand),
                declaringType: typeof(PopoverOverlay),
                defaultBindingMode: BindingMode.TwoWay);

        public ICommand PopupHiddenCommand
        {
            get => (ICommand) GetValue(PopupHiddenCommandProperty);
            set => SetValue(PopupHiddenCommandProperty, value);
        }

        public event EventHandler<ItemTappedEventArgs> PopupHidden;

        /// <summary>
        /// Raises the event, then runs the bound command if there is one. Both receive a null
        /// argument here, so no tapped item reaches handlers.
        /// </summary>
        private void OnPopupHidden(ItemTappedEventArgs e)
        {
            PopupHidden?.Invoke(this, e);
            if (PopupHiddenCommand != null) PopupHiddenCommand.Execute(e);
        }

        public static readonly BindableProperty PopupShownCommandProperty =
            BindableProperty.Create(
                propertyName: nameof(PopupShownCommand),
                returnType: typeof(ICommand),
                declaringType: typeof(PopoverOverlay),
                defaultBindingMode: BindingMode.TwoWay);

        public ICommand PopupShownCommand
        {
            get => (ICommand) GetValue(PopupShownCommandProperty);
            set => SetValue(PopupShownCommandProperty, value);
        }

        public event EventHandler<ItemTappedEventArgs> PopupShown;

        /// <summary>
        /// Same order as OnPopupHidden: event first, then the bound command, both with a null
        /// argument.
        /// </summary>
        private void OnPopupShown(ItemTappedEventArgs e)
        {
            PopupShown?.Invoke(this, e);
            if (PopupShownCommand != null) PopupShownCommand.Execute(e);
        }

        /// <summary>
        /// Changing the anchor repositions at once. InvalidatePopupPosition returns early when the
        /// new anchor is null.
        /// </summary>
        public static readonly BindableProperty AnchorViewProperty =
            BindableProperty.Create(
                propertyName: nameof(AnchorView),
                returnType: typeof(VisualElement),
                declaringType: typeof(PopoverOverlay),
                defaultValue: default(VisualElement),
                defaultBindingMode: BindingMode.OneWay,
                propertyChanged: (bindable, oldValue, newValue) => { (bindable as PopoverOverlay)?.AnchorChanged(bindable, (VisualElement) oldValue, (VisualElement) newValue); });

        private void AnchorChanged(BindableObject bindable, VisualElement oldValue, VisualElement newValue)
        {
            if (!(bindable is PopoverOverlay popoverOverlay)) return;
            popoverOverlay.InvalidatePopupPosition();
        }

        public VisualElement AnchorView
        {
            get => (VisualElement) GetValue(AnchorViewProperty);
            set => SetValue(AnchorViewProperty, value);
        }

        public static readonly BindableProperty PopoverContentProperty =
            BindableProperty.Create(
                propertyName: nameof(PopoverContent),
                returnType: typeof(View),
                declaringType: typeof(PopoverOverlay),
                defaultValue: default(VisualElement),
                defaultBindingMode: BindingMode.OneWay,
                propertyChanged: (bindable, oldValue, newValue) => { ((PopoverOverlay) bindable).PopupoverContentChanged(bindable, (View) oldValue, (View) newValue); });

        /// <summary>
        /// PopoverContent already holds newValue when this runs, so InvalidateContentMargin patches
        /// the new view. Passing None as the old position means only the add step can apply: the
        /// new content gains PointerHeight on top when the current pointer is on top. The old view
        /// is removed from PopoverLayout and its size listener detached, so it stops triggering
        /// repositioning.
        /// </summary>
        private void PopupoverContentChanged(BindableObject bindable, View oldValue, View newValue)
        {
            if (!(bindable is PopoverOverlay popoverOverlay)) return;
            if (oldValue != null)
            {
                popoverOverlay.PopoverLayout.Children.Remove(oldValue);
                oldValue.PropertyChanged -= PopoverContentPropertyChanged;
            }
            if (newValue != null)
            {
                InvalidateContentMargin(BubblePointerPosition.None, PointerPosition);
                newValue.PropertyChanged += PopoverContentPropertyChanged;
                popoverOverlay.PopoverLayout.Children.Add(newValue);
            }
        }

        /// <summary>
        /// Re-runs placement when the content's width or height changes, since every offset and
        /// edge check depends on the popup size. Without an anchor there is nothing to place
        /// against.
        /// </summary>
        void PopoverContentPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == VisualElement.HeightProperty.PropertyName
                || e.PropertyName == VisualElement.WidthProperty.PropertyName)
            {
                if (AnchorView != null)
                    InvalidatePopupPosition();
            }
        }
		
        public View PopoverContent
        {
            get => (View) GetValue(PopoverContentProperty);
            set => SetValue(PopoverContentProperty, value);
        }

        public static readonly BindableProperty CornerRadiusProperty =
            BindableProperty.Create(
                propertyName: nameof(CornerRadius),
                returnType: typeof(double),
                declaringType: typeof(PopoverOverlay),
                defaultValue: 0.0,
                defaultBindingMode: BindingMode.OneWay,
                propertyChanged: (bindable, oldValue, newValue) => { (bindable as PopoverOverlay)?.CornerRadiusChanged(bindable, (double) oldValue, (double) newValue); });

        /// <summary>
        /// Forwards the value to BubbleView, which draws the bubble outline.
        /// </summary>
        private void CornerRadiusChanged(BindableObject bindable, double oldValue, double newValue)
        {
            if (!(bindable is PopoverOverlay popoverOverlay)) return;
            popoverOverlay.BubbleView.CornerRadius = newValue;
        }

        public double CornerRadius
        {
            get => (double) GetValue(CornerRadiusProperty);
            set => SetValue(CornerRadiusProperty, value);
        }

        /// <summary>
        /// How far the popup reaches back over the anchor: subtracted from the below-anchor offset
        /// and added to the above-anchor offset. Example: anchor 40 tall with Overlapping 10 places
        /// the popup 30 below the anchor's top.
        /// </summary>
        public static readonly BindableProperty OverlappingProperty =
            BindableProperty.Create(
                propertyName: nameof(Overlapping),
                returnType: typeof(double),
                declaringType: typeof(PopoverOverlay),
                defaultValue: 0.0,
                defaultBindingMode: BindingMode.OneWay);

        public double Overlapping
        {
            get => (double) GetValue(OverlappingProperty);
            set => SetValue(OverlappingProperty, value);
        }

        /// <summary>
        /// When positive, content measured taller than this gets its HeightRequest capped in
        /// GetViewHeight; 0 disables the cap.
        /// </summary>
        public static readonly BindableProperty MaxHeightProperty =
            BindableProperty.Create(
                propertyName: nameof(MaxHeight),
                returnType: typeof(double),
                declaringType: typeof(PopoverOverlay),
                defaultValue: (double) 0,
                defaultBindingMode: BindingMode.OneWay);

        public double MaxHeight
        {
            get => (double) GetValue(MaxHeightProperty);
            set => SetValue(MaxHeightProperty, value);
        }

        /// <summary>
        /// Chooses which anchor alignment GetValidHorizontalOffset tries first; the other two
        /// follow as fallbacks.
        /// </summary>
        public static readonly BindableProperty HorzontalGravityProperty =
            BindableProperty.Create(
                propertyName: nameof(HorzontalGravity),
                returnType: typeof(PopupHorzontalGravity),
                declaringType: typeof(PopoverOverlay),
                defaultValue: PopupHorzontalGravity.Center,
                defaultBindingMode: BindingMode.OneWay);

        public PopupHorzontalGravity HorzontalGravity
        {
            get => (PopupHorzontalGravity) GetValue(HorzontalGravityProperty);
            set => SetValue(HorzontalGravityProperty, value);
        }

        /// <summary>
        /// Flags for the bubble side and the pointer's place along it. Placement may rewrite this
        /// value, and each change calls InvalidateContentMargin with the old and new values.
        /// </summary>
        public static readonly BindableProperty PointerPositionProperty =
            BindableProperty.Create(
                propertyName: nameof(PointerPosition),
                returnType: typeof(BubblePointerPosition),
                declaringType: typeof(PopoverOverlay),
                defaultValue: BubblePointerPosition.TopCenter,
                defaultBindingMode: BindingMode.OneWay,
                propertyChanged: (bindable, oldValue, newValue) => { ((PopoverOverlay) bindable).OnPointerPositionChanged(bindable, (BubblePointerPosition) oldValue, (BubblePointerPosition) newValue); });

        private void OnPointerPositionChanged(BindableObject bindable, BubblePointerPosition oldValue, BubblePointerPosition newValue)
        {
            InvalidateContentMargin(oldValue, newValue);
        }

        public BubblePointerPosition PointerPosition
        {
            get => (BubblePointerPosition) GetValue(PointerPositionProperty);
            set => SetValue(PointerPositionProperty, value);
        }

        public static readonly BindableProperty CommandParameterProperty =
            BindableProperty.Create(
                propertyName: nameof(CommandParameter),
                returnType: typeof(object),
                declaringType: typeof(PopoverOverlay),
                defaultValue: default(object),
                defaultBindingMode: BindingMode.OneWay);

        public object CommandParameter
        {
            get => GetValue(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }

        #endregion

        public PopoverOverlay()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Sets the anchor before flipping IsShown, so a show pass positions against the new
        /// anchor.
        /// </summary>
        public void Toogle(VisualElement anchorView)
        {
            AnchorView = anchorView;
            IsShown = !IsShown;
        }

        /// <summary>
        /// Called with no argument, this sets AnchorView to null, so the popover scales in without
        /// being repositioned.
        /// </summary>
        public void Show(VisualElement anchorView = null)
        {
            AnchorView = anchorView;
            IsShown = true;
        }

        public void Hide()
        {
            IsShown = false;
        }


        /// <summary>
        /// Repositions before scaling to 1, so the popup grows in place next to the anchor.
        /// </summary>
        private async Task ShowPopup(VisualElement anchorView = null)
        {
            // When disabled it returns without animating, although the caller has already set
            // IsPopupOverlayVisible and fired the shown notifications.
            if (!IsEnabled)
                return;

            if (anchorView != null)
                AnchorView = anchorView;
            if (AnchorView != null)
                InvalidatePopupPosition();
            await PopoverLayout.ScaleTo(1.0, 250, Easing.SpringOut);
        }

        /// <summary>
        /// Scales PopoverLayout to zero over 250 ms. The caller clears visibility only after this
        /// completes.
        /// </summary>
        private async Task HidePopup()
        {
            await PopoverLayout.ScaleTo(0.0, 250, Easing.SpringIn);
        }

        /// <summary>
        /// Keeps PointerHeight added to the content's top margin while the pointer is on top,
        /// leaving room for the pointer, and removes it when the pointer moves off the top.
        /// Example: margin top 5, changing from Bottom to Top gives 17. Changing back from Top to
        /// Bottom with _marginPatched set gives 5.
        /// </summary>
        private void InvalidateContentMargin(BubblePointerPosition oldValue, BubblePointerPosition newValue)
        {
            if (PopoverContent == null) return;
            // If both positions share the Top flag, or both share Bottom, the margin is already
            // right.
            if ((oldValue & newValue & BubblePointerPosition.Top) != 0) return;
            if ((oldValue & newValue & BubblePointerPosition.Bottom) != 0) return;
            // Thickness is a struct, so the margin is edited on a local copy and assigned back.
            var newMargin = new Thickness(PopoverContent.Margin.Left, PopoverContent.Margin.Top, PopoverContent.Margin.Right, PopoverContent.Margin.Bottom);
            if (_marginPatched && (oldValue & BubblePointerPosition.Top) != BubblePointerPosition.None)
            {
                newMargin.Top -= PointerHeight;
            }
            if ((newValue & BubblePointerPosition.Top) != BubblePointerPosition.None)
            {    
                newMargin.Top += PointerHeight;
                _marginPatched = true;
            }
            PopoverContent.Margin = newMargin;
        }

        /// <summary>
        /// Measures the content, finds the anchor on screen, chooses vertical then horizontal
        /// offsets, and applies them as translations of PopoverLayout. Any exception is reported
        /// through TrackError and leaves the popup where it was.
        /// </summary>
        private void InvalidatePopupPosition()
        {
            try
            {
                if (AnchorView == null || PopoverContent == null) return;
                // Resets BubbleView to automatic height and forces layout before measuring, so the
                // sizes read next reflect the current content.
                BubbleView.HeightRequest = -1;
                if (PopoverContent is Layout layout)
                    layout.ForceLayout();
                ForceLayout();
                var popupWidth = GetViewWidth(PopoverContent);
                var popupHeight = GetViewHeight(PopoverContent);

                // A negative size means the content is not measured yet; placement waits for a
                // later size change.
                if (popupWidth < 0 || popupHeight < 0) return;

                var absoluteCoordinates = GetScreenCoordinates(AnchorView);
                var popupX = (double) (absoluteCoordinates.X);
                // An anchor X beyond the overlay's width is wrapped back by one width; for example
                // X 500 with Width 400 becomes 100.
                if (popupX > Width)
                    popupX -= Width;
                var popupY = (double) (absoluteCoordinates.Y);

                // The first pass records the configured pointer position. Later passes restore it,
                // so the side and alignment chosen last time do not bias this pass.
                if (OriginalPointerPosition == BubblePointerPosition.None)
                    OriginalPointerPosition = PointerPosition;
                else if (OriginalPointerPosition != BubblePointerPosition.None)
                    PointerPosition = OriginalPointerPosition;

                // Vertical placement runs first and may flip PointerPosition between Top and
                // Bottom. The horizontal pass then orders its candidates by the updated value.
                popupY += GetValidVerticalOffset(GetViewHeight(AnchorView), popupHeight, popupY);
                var horisontalOffset = GetValidHorizontalOffset(GetViewWidth(AnchorView), popupWidth, popupX);
                popupX += horisontalOffset.Offset;

                // When the chosen horizontal flag is not already set, the Left, Right and Center
                // bits are replaced by it, and the other bits are kept.
                if ((horisontalOffset.PointerPosition & PointerPosition) == 0)
                {
                    PointerPosition = (PointerPosition
                                       & ~BubblePointerPosition.Left
                                       & ~BubblePointerPosition.Right
                                       & ~BubblePointerPosition.Center) | horisontalOffset.PointerPosition;
                }

                // Layout and bubble are sized PointerHeight taller than the content to fit the
                // pointer. The popup is moved by translation, and Invalidate makes BubbleView
                // redraw with the new size and pointer.
                PopoverLayout.Layout(new Xamarin.Forms.Rectangle(0.0, 0.0, popupWidth, popupHeight + PointerHeight));
                PopoverLayout.TranslationX = popupX;
                PopoverLayout.TranslationY = popupY;

                BubbleView.WidthRequest = popupWidth;
                BubbleView.HeightRequest = popupHeight + PointerHeight;
                BubbleView.Invalidate();
            }
            catch (System.Exception e)
            {
                e.TrackError();
            }
        }

        /// <summary>
        /// Pointer position captured on the first placement pass and restored at the start of later
        /// ones; None means not yet captured.
        /// </summary>
        public BubblePointerPosition OriginalPointerPosition { get; set; }

        #region ScreenCoordinates

        /// <summary>
        /// Returns the popup's left offset from the anchor's X together with the pointer alignment
        /// to use. The three candidate sets align the popup to the anchor's center, left edge and
        /// right edge. HorzontalGravity decides which set is tried first, and the first that fits
        /// inside the overlay wins.
        /// </summary>
        private PointerOfsset GetValidHorizontalOffset(double anchorViewWidth, double popupWidth, double x)
        {
            var centerPointerOfsset = GetCenterHorizontalOffset(anchorViewWidth, popupWidth, x);
            var rightPointerOfsset = GetRightHorizontalOffset(anchorViewWidth, popupWidth, x);
            var leftPointerOfsset = GetLeftHorizontalOffset(popupWidth, x);

            // Stays empty for a gravity outside the three cases, sending control straight to the
            // fallback below.
            var variants = new PointerOfsset[0];
            switch (HorzontalGravity)
            {
                case PopupHorzontalGravity.Left:
                    variants = new[] {leftPointerOfsset, centerPointerOfsset, rightPointerOfsset};
                    break;
                case PopupHorzontalGravity.Center:
                    variants = new[] {centerPointerOfsset, leftPointerOfsset, rightPointerOfsset};
                    break;
                case PopupHorzontalGravity.Right:
                    variants = new[] {rightPointerOfsset, centerPointerOfsset, leftPointerOfsset};
                    break;
            }

            foreach (var variant in variants)
            {
                if (variant != null) return variant;
            }

            // Fallback when nothing fits: the popup is centered in the overlay, or starts at half
            // its own width when Width is -1. The pointer takes whichever edge variant lies
            // nearest the anchor's center.
            var screeWidth = Width;
            double center;
            if (screeWidth == -1)
            {
                center = popupWidth / 2;
            }
            else
            {
                center = (screeWidth - popupWidth) / 2;
            }

            var edgeOffsetVariants = new List<PointerOfsset>
            {
                new PointerOfsset {Offset = center + (popupWidth + PointerFullWidth) / 2, PointerPosition = BubblePointerPosition.Center},
                new PointerOfsset {Offset = center + PointerPadding, PointerPosition = BubblePointerPosition.Left},
                new PointerOfsset {Offset = center + popupWidth - PointerPadding, PointerPosition = BubblePointerPosition.Right}
            };
            PointerOfsset closestVariant = null;
            var absX = x + anchorViewWidth / 2;
            var closestVariantDistance = double.MaxValue;
            foreach (var edgeVariant in edgeOffsetVariants)
            {
                var distance = Math.Abs(absX - edgeVariant.Offset);
                if (distance < closestVariantDistance)
                {
                    closestVariantDistance = distance;
                    closestVariant = edgeVariant;
                }
            }

            // Example: Width 400, popup 300 wide, anchor at 350 and 40 wide give center 50 and
            // absX 370. The variants sit at 220, 70 and 330, so Right is nearest. Its Offset
            // becomes 50 - 350 = -300, which puts the popup at 50.
            closestVariant.Offset = center - x;
            return closestVariant;
        }

        /// <summary>
        /// Candidates relative to the anchor's X for a popup centered under the anchor. Example:
        /// anchor 40 wide, popup 200 wide gives Center -80, Left 0, Right -160.
        /// </summary>
        private PointerOfsset GetCenterHorizontalOffset(double anchorViewWidth, double popupWidth, double x)
        {
            var centerPointerOfsset = new PointerOfsset {PointerPosition = BubblePointerPosition.Center, Offset = (anchorViewWidth - popupWidth) / 2};
            var rightPointerOfsset = new PointerOfsset {PointerPosition = BubblePointerPosition.Right, Offset = (anchorViewWidth + PointerFullWidth) / 2 - popupWidth};
            var leftPointerOfsset = new PointerOfsset {PointerPosition = BubblePointerPosition.Left, Offset = (anchorViewWidth - PointerFullWidth) / 2};

            return GetValidHorizontalPointerOffset(x, popupWidth, leftPointerOfsset, centerPointerOfsset, rightPointerOfsset);
        }

        /// <summary>
        /// Candidates for the anchor's left edge. Left starts the popup at the anchor's X, Right
        /// ends it PointerPadding past that X, and Center puts its middle PointerPadding/2 past it.
        /// </summary>
        private PointerOfsset GetLeftHorizontalOffset(double popupWidth, double x)
        {
            var centerPointerOfsset = new PointerOfsset {PointerPosition = BubblePointerPosition.Center, Offset = (PointerPadding - popupWidth) / 2};
            var rightPointerOfsset = new PointerOfsset {PointerPosition = BubblePointerPosition.Right, Offset = PointerPadding - popupWidth};
            var leftPointerOfsset = new PointerOfsset {PointerPosition = BubblePointerPosition.Left, Offset = 0};

            return GetValidHorizontalPointerOffset(x, popupWidth, leftPointerOfsset, centerPointerOfsset, rightPointerOfsset);
        }

        /// <summary>
        /// Candidates for the anchor's right edge. Right ends the popup at that edge, Left starts
        /// it PointerFullWidth - PointerPadding before it, and Center starts it (popupWidth -
        /// PointerFullWidth)/2 before it.
        /// </summary>
        private PointerOfsset GetRightHorizontalOffset(double anchorViewWidth, double popupWidth, double x)
        {
            var centerPointerOfsset = new PointerOfsset {PointerPosition = BubblePointerPosition.Center, Offset = anchorViewWidth - (popupWidth - PointerFullWidth) / 2};
            var rightPointerOfsset = new PointerOfsset {PointerPosition = BubblePointerPosition.Right, Offset = anchorViewWidth - popupWidth};
            var leftPointerOfsset = new PointerOfsset {PointerPosition = BubblePointerPosition.Left, Offset = anchorViewWidth - PointerFullWidth + PointerPadding};

            return GetValidHorizontalPointerOffset(x, popupWidth, leftPointerOfsset, centerPointerOfsset, rightPointerOfsset);
        }

        /// <summary>
        /// Orders the candidates so the current pointer alignment is tried first: Center, then
        /// Right, otherwise Left. Returns the first whose popup lies fully within 0..Width, or null
        /// if none does.
        /// </summary>
        private PointerOfsset GetValidHorizontalPointerOffset(double x, double popupWidth, PointerOfsset leftPointerOffset, PointerOfsset centerPointerOffset,
            PointerOfsset rightPointerOffset)
        {
            PointerOfsset[] variants;
            if ((PointerPosition & BubblePointerPosition.Center) != BubblePointerPosition.None)
                variants = new[] {centerPointerOffset, leftPointerOffset, rightPointerOffset};
            else if ((PointerPosition & BubblePointerPosition.Right) != BubblePointerPosition.None)
                variants = new[] {rightPointerOffset, centerPointerOffset, leftPointerOffset};
            else
                variants = new[] {leftPointerOffset, centerPointerOffset, rightPointerOffset};

            foreach (var variant in variants)
            {
                if (!CheckLeftEdgeViolation(x, variant.Offset) && !CheckRightEdgeViolation(x, variant.Offset, popupWidth)) return variant;
            }

            return null;
        }

        /// <summary>
        /// Prefers a positive HeightRequest, then the laid-out Height, then the AbsoluteLayout
        /// bounds when Height is still negative.
        /// </summary>
        private double GetViewHeight(VisualElement element)
        {
            var height = element.HeightRequest > 0 ? element.HeightRequest : element.Height;
            if (height < 0) height = AbsoluteLayout.GetLayoutBounds(element).Height;
            // The MaxHeight cap is written to PopoverContent's HeightRequest, but this call still
            // returns the uncapped height.
            if (MaxHeight > 0 && MaxHeight < height)
                PopoverContent.HeightRequest = MaxHeight;
            return height;
        }

        private double GetViewWidth(VisualElement element)
        {
            var width = element.WidthRequest > 0 ? element.WidthRequest : element.Width;
            if (width < 0) width = AbsoluteLayout.GetLayoutBounds(element).Width;
            return width;
        }

        /// <summary>
        /// Returns the offset below the anchor for a Top pointer and above it for a Center pointer;
        /// any other value throws InvalidEnumArgumentException.
        /// </summary>
        private double GetVerticalOffset(VisualElement anchorView, double popupHeight, BubblePointerPosition pointerPosition)
        {
            if ((pointerPosition & BubblePointerPosition.Top) != BubblePointerPosition.None)
                return anchorView.Height - Overlapping;
            if ((pointerPosition & BubblePointerPosition.Center) != BubblePointerPosition.None)
                return -popupHeight + Overlapping;

            throw new InvalidEnumArgumentException("BubblePointerPosition None, Left and Right is not supported for now");
        }

        /// <summary>
        /// Chooses between placing the popup below the anchor (topOffset, pointer on top) and above
        /// it (bottomOffset, pointer on bottom). The current side is kept if it fits; otherwise the
        /// popup flips to the side that fits and PointerPosition is rewritten. Example: Height 800,
        /// y 700, anchor 40 tall, popup 200 tall, no overlap. Below would end at 940, so a Top
        /// pointer flips to Bottom and the offset -200 puts the popup at 500.
        /// </summary>
        private double GetValidVerticalOffset(double anchorViewHeight, double popupHeight, double y)
        {
            var topOffset = anchorViewHeight - Overlapping;
            var bottomOffset = -popupHeight + Overlapping;

            var topEdgeViolation = CheckTopEdgeViolation(y, bottomOffset);
            var bottomEdgeViolation = CheckBottomEdgeViolation(y, topOffset, popupHeight);


            if ((PointerPosition & BubblePointerPosition.Top) != BubblePointerPosition.None && !bottomEdgeViolation)
                return topOffset;
            if ((PointerPosition & BubblePointerPosition.Bottom) != BubblePointerPosition.None && !topEdgeViolation) return bottomOffset;

            if (!bottomEdgeViolation)
            {
                PointerPosition = (PointerPosition & ~BubblePointerPosition.Bottom) | BubblePointerPosition.Top;
                return topOffset;
            }

            if (!topEdgeViolation)
            {
                PointerPosition = (PointerPosition & ~BubblePointerPosition.Top) | BubblePointerPosition.Bottom;
                return bottomOffset;
            }

            // Neither side fits, so PointerPosition is left unchanged. The result is below the
            // anchor unless bottomOffset exceeds Height - topOffset.
            if (!(bottomOffset > Height - topOffset)) return topOffset;

            return bottomOffset;
        }

        /// <summary>
        /// Edge checks use this overlay's own size: the popup's lower edge must not pass Height and
        /// its upper edge must not go above 0.
        /// </summary>
        private bool CheckBottomEdgeViolation(double y, double offset, double popupHeight)
        {
            return y + offset + popupHeight > Height;
        }

        private static bool CheckTopEdgeViolation(double y, double offset)
        {
            return y + offset < 0;
        }

        /// <summary>
        /// Same bounds horizontally: the popup's right edge must not pass Width and its left edge
        /// must not go below 0.
        /// </summary>
        private bool CheckRightEdgeViolation(double x, double offset, double popupWidth)
        {
            return x + offset + popupWidth > Width;
        }

        private static bool CheckLeftEdgeViolation(double x, double offset)
        {
            return x + offset < 0;
        }

        /// <summary>
        /// Resolves IDeviceInfoProvider from Splat's Locator on each call and uses the returned
        /// point as a position in this overlay's coordinate space. Without a registration the call
        /// throws, and InvalidatePopupPosition's catch reports the error.
        /// </summary>
        private PointF GetScreenCoordinates(VisualElement view)
        {
            return Locator.Current.GetService<IDeviceInfoProvider>().GetCoordinates(view);
        }

        #endregion

        /// <summary>
        /// Any pan update or tap on the overlay closes the popover through Hide, and IsShown flows
        /// back out through its two-way binding.
        /// </summary>
        private void PanGestureRecognizer_OnPanUpdated(object sender, PanUpdatedEventArgs e)
        {
            Hide();
        }

        private void TapGestureRecognizer_OnTapped(object sender, EventArgs e)
        {
            Hide();
        }
    }
}
