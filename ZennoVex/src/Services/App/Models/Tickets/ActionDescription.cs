/*
 * Describes an action as a URL paired with a method name.
 */
namespace ZennoVex.Services.App.Models.Tickets
{
    public class ActionDescription
    {
        public string Url { get; set; }
        public string Method { get; set; }
    }
}
