/*
 * Realm-stored user profile keyed by Id, with its user id, last active time, an impersonation flag
 * and the profile as JSON.
 */
using System;
using Realms;

namespace ZennoVex.Services.Data.Models.UserProfiles
{
    public class UserProfileData : RealmObject, IData
    {
        [PrimaryKey]
        public string Id { get; set; }

        public DateTimeOffset LastActiveTime { get; set; }

        public string UserId { get; set; }

        public bool IsImpersonatedOnly { get; set; }

        public string ProfileJson { get; set; }
    }
}
