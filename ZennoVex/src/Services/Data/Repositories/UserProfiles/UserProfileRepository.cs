/*
 * Reads user profiles from the common data realm rather than the default one, by user name or by
 * latest activity.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ZennoVex.Services.Data.Core;
using ZennoVex.Services.Data.Models.UserProfiles;

namespace ZennoVex.Services.Data.Repositories.UserProfiles
{
	internal class UserProfileRepository : Repository<UserProfileData>, IUserProfileRepository
	{
		/// <summary>
		/// Every base query in this repository runs against this instance.
		/// </summary>
		protected override async Task<Realms.Realm> GetRealmInstanceAsync() => await RealmHelper.Instance.GetCommonDataRealmInstanceAsync();

		public async Task<UserProfileData> GetUserLoginInfoByUserName(string userName) =>
			(await GetAll(x => x.Id == userName)).FirstOrDefault();

		/// <summary>
		/// Passes no filter and orders by LastActiveTime through the base overload, then takes the
		/// first record, or null when none exist.
		/// </summary>
		public async Task<UserProfileData> GetLastActiveUserProfile() =>
			(await GetAll<DateTimeOffset>(null, x => x.LastActiveTime)).FirstOrDefault();
	}
}
