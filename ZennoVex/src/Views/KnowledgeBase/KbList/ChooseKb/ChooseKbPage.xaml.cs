/*
 * Code-behind for a page whose content is declared in XAML on a StubEmptyDetailPage base.
 */
using ZennoVex.Views.MainPage.StubPages;

namespace ZennoVex.Views.KnowledgeBase.KbList.ChooseKb
{
    public partial class ChooseKbPage : StubEmptyDetailPage
    {
        public ChooseKbPage()
        {
            // Builds the controls declared in this page's XAML markup.
            this.InitializeComponent();
        }
    }
}
