/*
 * Pairs a list of managed users with the ids of all users.
 */
using System.Collections.Generic;

namespace ZennoVex.Services.App.Models.Common
{
    public class UsersSynchronizationInfo
    {
        public IList<User> ManagedUsers { get; set; }
        public IList<string> AllUsersIds { get; set; }
    }
}
