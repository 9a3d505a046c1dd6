/*
 * Subclass that adds nothing, so it behaves exactly like StubEmptyDetailViewModel under its own
 * type.
 */
namespace ZennoVex.ViewModels.MainPage.StubPages
{
    public class StubLoadingDetailViewModel: StubEmptyDetailViewModel
    {
        public StubLoadingDetailViewModel()
        {
        }
    }
}
