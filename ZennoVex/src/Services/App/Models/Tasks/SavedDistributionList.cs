/*
 * Names a saved distribution list and ties it to a location id.
 */
namespace ZennoVex.Services.App.Models.Tasks
{
    public class SavedDistributionList
    {
        public long LocationId { get; set; }

        public string Title { get; set; }
    }
}
