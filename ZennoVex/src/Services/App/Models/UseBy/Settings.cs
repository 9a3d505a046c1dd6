/*
 * UseBy settings, holding only a flag for requiring full completion.
 */
namespace ZennoVex.Services.App.Models.UseBy
{
    public class Settings
    {
        public bool IsRequiredFullCompletion { get; set; }
    }
}
