namespace ZennoVex.Views.MainPage.StubPages
{
    /// <summary>
    /// Marks a placeholder page shown in the detail pane while there is nothing else to show.
    /// </summary>
    public interface IBaseStubDetailPage
    {
    }
}
