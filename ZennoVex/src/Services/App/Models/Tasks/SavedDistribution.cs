/*
 * Names a saved distribution, serializing Name under the JSON key list_name, with Entity supplying
 * the rest.
 */
using Newtonsoft.Json;

namespace ZennoVex.Services.App.Models.Tasks
{
    public class SavedDistribution : Entity
    {
        #region DB fields

        [JsonProperty(PropertyName = "list_name")]
        public string Name { get; set; }

        #endregion
    }
}
