/*
 * Base behavior that records the element it is attached to as AssociatedObject and mirrors that
 * element's BindingContext onto itself, so bindings on a derived behavior resolve against the same
 * view model. Attaching copies any existing context and subscribes to BindingContextChanged; each
 * later change reaches the override, which rereads AssociatedObject.BindingContext. Detaching
 * unsubscribes before clearing AssociatedObject.
 */
using System;
using Xamarin.Forms;

namespace ZennoVex.Behaviors
{
    public class BehaviorBase<T> : Behavior<T> where T : BindableObject
    {
        #region Methods

        protected override void OnAttachedTo(T bindable)
        {
            base.OnAttachedTo(bindable);

            this.AssociatedObject = bindable;

            if (bindable.BindingContext != null)
            {
                this.BindingContext = bindable.BindingContext;
            }

            bindable.BindingContextChanged += OnBindingContextChanged;
        }

        protected override void OnDetachingFrom(T bindable)
        {
            base.OnDetachingFrom(bindable);
            bindable.BindingContextChanged -= OnBindingContextChanged;
            this.AssociatedObject = null;
        }

        #endregion
        #region Event Handlers

        void OnBindingContextChanged(object sender, EventArgs e)
        {
            OnBindingContextChanged();
        }

        #endregion
        #region Properties
        public T AssociatedObject { get; private set; }
        #endregion
        #region Abstract Class Overrides

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            BindingContext = AssociatedObject.BindingContext;
        }
        #endregion
    }
}
