namespace ZennoVex.Modules.CalendarModule.Models
{
    /// <summary>
    /// Status of a calendar item, parsed from the server's status string by name.
    /// </summary>
    public enum CalendarItemStatus
    {
        None,
        NotComplete,
        Complete,
        Overdue,
        Closed,
        Unsupported
    }
}
