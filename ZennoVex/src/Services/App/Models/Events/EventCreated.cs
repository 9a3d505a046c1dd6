/*
 * The result of creating an event: its id, title, detail, unique guid and a Success flag.
 */
namespace ZennoVex.Services.App.Models.Events
{
    public class EventCreated
    {
        public string Id { get; set; }
        public string Title { get; set; }
        public string Detail { get; set; }
        public string UniqueGuid { get; set; }
        public bool Success { get; set; }
    }
}
