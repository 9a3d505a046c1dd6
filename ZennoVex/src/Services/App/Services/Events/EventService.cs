/*
 * Creates events through the API after filling in their language fields from the current user's
 * profile, and fetches the role and department lists for events. Create overwrites the event's
 * translation, language list, primary language and multilingual flag before sending it, so
 * whatever the caller set in those fields is discarded. Every API call goes through the inherited
 * CallApiAsync wrapper, using the base class's API service cast to the event-specific interface.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Splat;
using ZennoVex.Services.Api.Services.Events;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.Events;
using ZennoVex.Services.App.Models.UserProfile;
using ZennoVex.Services.App.Services.UserProfiles;
using ZennoVex.Services.Data.Models.Events;
using ZennoVex.Services.Data.Services.Events;
using ApiModel = ZennoVex.Services.Api.Models;

namespace ZennoVex.Services.App.Services.Events
{
    internal class EventService : SynchronizationService<Event, EventData>, IEventService
    {
        /// <summary>
        /// The cast throws InvalidCastException if the service passed to the base constructor does
        /// not implement IEventApiService.
        /// </summary>
        protected new IEventApiService ApiService => (IEventApiService)base.ApiService;
        protected new IEventDataService DataService => (IEventDataService)base.DataService;

        /// <summary>
        /// This is resolved from the Splat locator on every access rather than being cached.
        /// </summary>
        protected IUserProfileService UserProfileService => Locator.Current.GetService<IUserProfileService>();

        internal EventService(
            IEventDataService dataService,
            IEventApiService apiService) : base(dataService, apiService)
        {
        }

        public async Task<EventCreated> Create(Event data)
        {
            // This replaces any existing translations with exactly one entry, keyed by the profile
            // language's ISO code and holding the event's Title and Detail. For a profile language
            // whose IsoCode is "en", the dictionary holds only the "en" entry.
            data.Translation = new Dictionary<string, EventTranslation>()
            {
                {
                    UserProfileService.Profile.Language.IsoCode,
                    new EventTranslation()
                    {
                        TranslationDetail = new EventTranslationDetail()
                        {
                            Title = data.Title,
                            Detail = data.Detail
                        }
                    }
                }
            };
            data.Languages = new List<Language>() { UserProfileService.Profile.Language };
            data.PrimaryLanguageIsoCode = UserProfileService.Profile.Language.IsoCode;
            // Convert.ToInt32(true) yields 1.
            data.MultilingualStatus = System.Convert.ToInt32(true);
            return await CallApiAsync(async () => await ApiService.Create(data));
        }

        public async Task<IList<Role>> GetPossibleRoles()
        {
            return await CallApiAsync(async () => { return await ApiService.GetPossibleRoles(); });
        }

        public async Task<IList<CorporateDepartment>> GetDepartments()
        {
            return await CallApiAsync(async () => { return await ApiService.GetDepartments(); });
        }
    }
}
