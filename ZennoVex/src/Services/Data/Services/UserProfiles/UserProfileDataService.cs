/*
 * Stores user profiles. Each insert stamps the current local time as last active, and reads come
 * back newest first. Lookups and deletions go by UserId rather than by record Id. After an insert,
 * the domain entity's Id is replaced with the stored record's UserId, so later calls on that
 * object use the user id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using ZennoVex.Services.App.Models.UserProfile;
using ZennoVex.Services.Data.Models.UserProfiles;
using ZennoVex.Services.Data.Repositories.UserProfiles;

namespace ZennoVex.Services.Data.Services.UserProfiles
{
    internal class UserProfileDataService : DataService<UserProfile, UserProfileData>, IUserProfileDataService
    {
        private new IUserProfileRepository Repository => (IUserProfileRepository)base.Repository;
        public UserProfileDataService(IUserProfileRepository repository) : base(repository) { }

        public async override Task<IList<UserProfile>> GetAll()
        {
            // Sorting is done in memory after the base read; profiles with equal LastActiveTime
            // keep their base order, because OrderByDescending is a stable sort.
            return (await base.GetAll()).OrderByDescending(x => x.LastActiveTime).ToList();
        }
        public override Task<DataSet.DataSetId> Insert(UserProfile entity)
        {
            // DateTime.Now gives local time and is set before the base insert maps the entity, so
            // the stored record carries it.
            entity.LastActiveTime = DateTime.Now;
            return base.Insert(entity);
        }

        protected async override Task OnPostInsert(UserProfile entity, UserProfileData data)
        {
            await base.OnPostInsert(entity, data);
            
            // Runs after the base post-insert step, so the UserId overwrites whatever Id that step
            // left.
            entity.Id = data.UserId;
        }

        public Task<UserProfile> GetLastActiveUserProfile()
        {
            return ExecuteAndMapOne(Repository.GetLastActiveUserProfile);
        }

        public async Task<UserProfile> GetByUserId(string userId)
        {
            // If several records share a UserId, only the first one returned is used.
            var data = (await Repository.GetAll(x => x.UserId == userId)).FirstOrDefault();

            return data != null ? MapToEntity(data) : null;
        }

        public async Task DeleteByUserId(string userId)
        {
            var data = (await Repository.GetAll(x => x.UserId == userId)).FirstOrDefault();

            if (data != null)
            {
                await Repository.Delete(data);
            }
        }

        /// <summary>
        /// Deletes every record flagged IsImpersonatedOnly, one at a time and each awaited.
        /// </summary>
        public async Task DeleteImpersonatedUsers()
        {
            var list = await Repository.GetAll(x => x.IsImpersonatedOnly);

            if (list != null && list.Count > 0)
            {
                foreach (var item in list)
                {
                    await Repository.Delete(item);
                }
            }
        }
    }
}
