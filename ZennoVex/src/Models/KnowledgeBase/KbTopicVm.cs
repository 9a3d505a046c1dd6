/*
 * A knowledge-base topic entry holding its articles, the selected article and an expanded flag,
 * each of which raises change notification when assigned.
 */
using System.Collections.ObjectModel;
using ZennoVex.Resources;

namespace ZennoVex.Models.KnowledgeBase
{
    public class KbTopicVm : KbItemVm
    {
        private ObservableCollection<KbArticleVm> _articleList = new ObservableCollection<KbArticleVm>();


        private KbArticleVm _selectedArticle;

        public string DetailInfo
        {
            // Counts ArticleList on each read; for example, 1 gives the singular Article text,
            // while 0 or 3 take the plural. No notification is raised for this property when
            // articles are added or removed.
            get => $"{ArticleList.Count} {(ArticleList.Count == 1 ? AppStrings.Article : AppStrings.Articles)}";
        }

        public ObservableCollection<KbArticleVm> ArticleList
        {
            get => _articleList;
            set
            {
                _articleList = value;
                OnPropertyChanged(nameof(ArticleList));
            }
        }

        public KbArticleVm SelectedArticle
        {
            get => _selectedArticle;
            set
            {
                _selectedArticle = value;
                OnPropertyChanged(nameof(SelectedArticle));
            }
        }

        private bool _isExpanded;

        public bool IsExpanded
        {
            get => _isExpanded;
            set
            {
                _isExpanded = value;
                OnPropertyChanged(nameof(IsExpanded));
            }
        }
    } 
}
