/*
 * Builds the topic list by hand: Initialize ensures a view model exists and hooks FoldersInit to
 * its topics-loaded callback, which rebuilds one cell per topic and routes article taps to the
 * view model's open-article command.
 */
using ZennoVex.Services.Navigation.Attributes;
using ZennoVex.Views.BaseViews;
using ZennoVex.Models.KnowledgeBase;
using ZennoVex.ViewModels.KnowledgeBase.KbTopicsList;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.KnowledgeBase.KbTopicsList
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [Master]
    public partial class KbTopicsListPage : BasePage
    {
        /// <summary>
        /// Null when BindingContext is unset or holds another type.
        /// </summary>
        public KbTopicsListViewModel ViewModel => BindingContext as KbTopicsListViewModel;

        public KbTopicsListPage()
        {
            InitializeComponent();
        }

        public override void Initialize()
        {
            // Keeps any view model already assigned and creates one only when none is present.
            if (ViewModel is null)
                BindingContext = new KbTopicsListViewModel();

            ViewModel.OnTopicsLoaded = FoldersInit;
        }

        void FoldersInit()
        {
            if (ViewModel == null)
                return;
            try
            {
                // Clearing first makes each reload replace the cells instead of appending
                // duplicates.
                FoldersList.Children.Clear();

                foreach (KbTopicVm data in ViewModel.TopicSource)
                {
                    KbTopicViewCell cell = new KbTopicViewCell();
                    cell.ItemTapped = Handle_ItemTapped;
                    cell.BindingContext = data;
                    FoldersList.Children.Add(cell);
                }
            }
            catch { }
        }

        void Handle_ItemTapped(KbArticleVm article)
        {
            ViewModel.OpenArticleCommand.Execute(article);
        }
    }
}
