/*
 * Realm-stored settings record, keyed by Id, that holds one string ParamValue together with a
 * UserId.
 */
using Realms;

namespace ZennoVex.Services.Data.Models.Settings
{
    [Preserve(true, false)]
    public class AppSettingsData : RealmObject, IData
    {
        [PrimaryKey]
        [Preserve]
        public string Id { get; set; }

        [Preserve]
        public string UserId { get; set; }

        [Preserve]
        public string ParamValue { get; set; }

        /// <summary>
        /// Realm needs a public parameterless constructor to build instances when it reads stored
        /// objects.
        /// </summary>
        [Preserve]
        public AppSettingsData()
        {
        }
    }
}
