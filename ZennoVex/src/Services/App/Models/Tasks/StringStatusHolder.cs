/*
 * Holds a status as a string under Status_Str and as a TEnum under Status_A, kept in step through
 * the Status setter. Setting the string converts it, and the Status setter then replaces the
 * stored text with the enum's name, which may differ from what was given.
 */
using Newtonsoft.Json;
using ZennoVex.Extensions;

namespace ZennoVex.Services.App.Models.Tasks
{
    public class StringStatusHolder<TEnum> : Entity
        where TEnum : struct
    {
        #region Status

        private string _statusString;
        [JsonProperty(PropertyName = "Status_Str")]
        public string StatusString
        {
            get => _statusString;
            set
            {
                _statusString = value;
                Status = _statusString.ConvertToEnum<TEnum>();
            }
        }

        private TEnum _status;
        /// <summary>
        /// Database, App, Status.
        /// </summary>
        [Ignore]
        [JsonProperty(PropertyName = "Status_A", DefaultValueHandling = DefaultValueHandling.Ignore)]
        public TEnum Status
        {
            get => _status;
            set
            {
                _status = value;
                _statusString = _status.ToString();
            }
        }

        #endregion
    }
}
