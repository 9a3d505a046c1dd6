namespace ZennoVex.Models.QuickWalks
{
    /// <summary>
    /// How a quick walk task creator is opened: one task, rapid (several in a row), from the create
    /// page, from the media picker, or offline.
    /// </summary>
    public enum CreatingMode
    {
        Single,
        Rapid,
        Create,
        Media,
        OfflineMode
    }
}
