namespace ZennoVex.Modules.CalendarModule.Models
{
    /// <summary>
    /// Kind of item shown in the calendar; it picks the item's colour and icon.
    /// </summary>
    public enum CalendarItemType
    {
        Event,
        Quick,
        StoreVisit,
        Distributed,
        Corporate,
        CommunicationCorporate,
        CommunicationDistributed,
        StoreVisitCorporate,
        StoreVisitDistributed,
        Approved,
        Unapproved,
        ReadyToDistribute
    }
}
