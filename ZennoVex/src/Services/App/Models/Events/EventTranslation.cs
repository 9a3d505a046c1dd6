/*
 * Translated title and detail for an event, with EventTranslationDetail nested inside
 * EventTranslation.
 */
namespace ZennoVex.Services.App.Models.Events
{
    public class EventTranslation
    {
        public EventTranslationDetail TranslationDetail { get; set; }
    }

    public class EventTranslationDetail
    {
        public string Title { get; set; }
        public string Detail { get; set; }
    }
}
