/*
 * Displays a knowledge-base article page. Initialize creates a view model if none is bound and
 * gives it a callback that rebuilds the section views from ArticleDetail.Sections. List selections
 * are cleared, and the header image is sized once from its first measured dimensions.
 */
using System.ComponentModel;
using ZennoVex.Resources;
using ZennoVex.ViewModels.KnowledgeBase.KbArticleDetail;
using ZennoVex.Views.BaseViews;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.KnowledgeBase.KbArticleDetail
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class KbArticleDetailPage : BasePage
	{
		/// <summary>
		/// Once set, this stays true, so only the first valid size change resizes the header. The
		/// image's own request changes are ignored too.
		/// </summary>
		bool _isImageResize;

		public KbArticleDetailViewModel ViewModel => BindingContext as KbArticleDetailViewModel;

		public KbArticleDetailPage()
		{
			InitializeComponent();
		}

		public override void Initialize()
		{
			if (ViewModel == null)
			{
				BindingContext = new KbArticleDetailViewModel();
			}

			ViewModel.OnInitSectionsView = InitArticleSectionLayout;

			base.Initialize();
		}

		/// <summary>
		/// Clearing the selection lets the same row be tapped again.
		/// </summary>
		void ListView_OnItemSelected(object sender, SelectedItemChangedEventArgs e)
		{
			((ListView)sender).SelectedItem = null;
		}

		void InitArticleSectionLayout()
		{
			try
			{
				// Batching means the children changes trigger one layout pass. The finally block
				// commits even on an exception or the early return.
				SectionLayout.BatchBegin();
				SectionLayout.Children.Clear();
				
				// With null or empty sections, the layout is left cleared.
				if (ViewModel?.ArticleDetail?.Sections?.Count > 0)
				{
					foreach (var item in ViewModel.ArticleDetail.Sections)
					{
						var sec = new ArticleSectionView()
						{
							BindingContext = item
						};

						SectionLayout.Children.Add(sec);
					}

					return;
				}
			}
			finally
			{
				SectionLayout.BatchCommit();
			}
		}

		void HeaderImageView_OnPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == HeightProperty.PropertyName
			    || e.PropertyName == WidthProperty.PropertyName)
			{
				if (_isImageResize) return;
				if (HeaderImageView.Height <= 0 || HeaderImageView.Width <= 0) return;

				_isImageResize = true;
				var ratio = HeaderImageView.Width / HeaderImageView.Height;
				// Example: a 400x300 image gives a ratio of 1.33, which is raised to 1.6, so a
				// 320-wide layout yields a height of 200.
				if (ratio < 1.6)
				{
					ratio = 1.6;
				}

				HeaderImageView.WidthRequest = KbArticleDetailScrollLayout.Width;
				HeaderImageView.HeightRequest = KbArticleDetailScrollLayout.Width / ratio;
			}
		}
	}
}
