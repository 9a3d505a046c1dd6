namespace ZennoVex.Models.TaskViews
{
    /// <summary>
    /// Which sections of a distributed task the server prints; the int value goes into the export
    /// path.
    /// </summary>
    public enum SectionsToPrintVm
    {
        OnlyCompleted = 1,
        OnlyNotComplted = 2
    }
}
