using Xamarin.Forms;
using ZennoVex.Controls.ChipsView;

namespace ZennoVex.Templates.Chips
{
    public static class ChipsHelper
    {
        /// <summary>
        /// A view that shows the chip which ChipsItemTemplateSelector picks for the item that
        /// becomes its BindingContext.
        /// </summary>
        public static View ChipTemplateSelector()
        {
            var selector = new ChipsItemTemplateSelector();
            var view = new ContentView();
            view.BindingContextChanged += (sender, e) =>
            {
                var template = view.BindingContext == null ? null : selector.SelectTemplate(view.BindingContext, view);
                view.Content = template?.CreateContent() as View;
            };

            return view;
        }
    }
}
