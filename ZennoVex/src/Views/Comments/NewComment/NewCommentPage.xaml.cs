/*
 * Xamarin.Forms page for writing a comment, which exposes its binding context as the view model
 * and builds each photo carousel item as a CarouselImageView that is given this page.
 */
namespace ZennoVex.Views.Comments.NewComment {
    
    public partial class NewCommentPage : global::ZennoVex.Views.BaseViews.BasePage {
        
        public global::ZennoVex.ViewModels.Comments.NewComment.NewCommentViewModel ViewModel {
            get {
                // The as-cast yields null when no binding context is set or it is another type.
                return this.BindingContext as global::ZennoVex.ViewModels.Comments.NewComment.NewCommentViewModel;
            }
        }
        
        public NewCommentPage() {
            this.InitializeComponent();
            this.Appearing += NewCommentPopupPage_Appearing;
            // set template for photo carousel
            this.PhotoCarouselView.ItemTemplate = new global::Xamarin.Forms.DataTemplate(() => new global::ZennoVex.Controls.PhotoCarouselView.CarouselImageView(this));
        }
        
        private void NewCommentPopupPage_Appearing(object sender, System.EventArgs e) {
            // Unsubscribing means the editor gets focus only on the first appearance, not each
            // time the page reappears.
            this.Appearing -= NewCommentPopupPage_Appearing;
            // Focus is queued on the main thread to run after this handler returns.
            global::Xamarin.Forms.Device.BeginInvokeOnMainThread(() => {
                this.CommentEditor.Focus();
            }
            );
        }
    }
}
