using System;
using ZennoVex.Models.KnowledgeBase;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.KnowledgeBase.KbTopicsList
{
    /// <summary>
    /// One topic of KbTopicsListPage: its header expands to the topic's articles; a tapped
    /// article is handed to ItemTapped.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class KbTopicViewCell : ContentView
    {
        public Action<KbArticleVm> ItemTapped { get; set; }

        public KbTopicViewCell()
        {
            InitializeComponent();
        }

        private void TopicDropDown_OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (e.Item is KbArticleVm article)
                ItemTapped?.Invoke(article);
        }
    }
}
