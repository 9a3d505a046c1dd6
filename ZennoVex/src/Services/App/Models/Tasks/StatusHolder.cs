/*
 * Keeps an entity's status in three forms that stay in step: an int under Status, a string under
 * Status_Str and a TEnum under Status_A. The int and string setters convert to TEnum and pass it
 * to the Status setter. That setter rewrites both stored forms from the enum, so whichever was set
 * last wins.
 */
using Newtonsoft.Json;
using ZennoVex.Extensions;

namespace ZennoVex.Services.App.Models.Tasks
{
	public class StatusHolder<TEnum> : Entity
		where TEnum : struct
	{
		#region Status

		private int _statusInt;
		/// <summary>
		/// JSON, Web API, Status Int.
		/// </summary>
		[JsonProperty(PropertyName = "Status")]
		public int StatusInt
		{
			get => _statusInt;
			set
			{
				_statusInt = value;
				Status = _statusInt.ConvertToEnum<TEnum>();
			}
		}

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
				_statusInt = _status.Ordinal();
                _statusString = _status.ToString();
			}
		}

		#endregion
	}
}
