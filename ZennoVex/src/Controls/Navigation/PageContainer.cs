/*
 * A View with a bindable NavigationStack list of ContentPage that is null by default. The property
 * only stores the list and does nothing itself to show or navigate the pages.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace ZennoVex.Controls.Navigation
{
    public class PageContainer : View
    {
        public static readonly BindableProperty NavigationStackProperty =
            BindableProperty.Create(nameof(NavigationStack), typeof(IList<ContentPage>), typeof(PageContainer), null);

        public IList<ContentPage> NavigationStack
        {
            get { return (IList<ContentPage>)GetValue(NavigationStackProperty); }
            set { SetValue(NavigationStackProperty, value); }
        }
    }
}
