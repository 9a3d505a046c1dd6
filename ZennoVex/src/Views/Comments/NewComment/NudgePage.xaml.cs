/*
 * A XAML page built on NewCommentPage whose constructor only loads its compiled markup layout.
 */
using ZennoVex.Models.Common;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.Comments.NewComment
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NudgePage : NewCommentPage
    {
        private CommentVm _comment;

        public NudgePage() => InitializeComponent();
    }
}
