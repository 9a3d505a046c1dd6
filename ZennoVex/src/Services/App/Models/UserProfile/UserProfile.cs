/*
 * Profile of the signed-in user on top of User, adding roles, support groups, locations,
 * languages, time zone, date formats and the organization profile. AppSettings reads
 * Organization.MobileModulesSettings through the user profile service when it validates the start
 * module.
 */
using System;
using System.Collections.Generic;
using ZennoVex.Extensions;
using ZennoVex.Services.App.Models.Common;

namespace ZennoVex.Services.App.Models.UserProfile
{
    public class UserProfile : User
    {
        private string _userName;

        public IList<Role> RolesList { get; set; }

        public IList<SupportGroup> SupportGroups { get; set; }
        public Location PrimaryLocation { get; set; }
        public IList<Location> AdditionalLocations { get; set; }
        public Location LoginLocation { get; set; }
        public IList<Language> Languages { get; set; }

        public IList<long> PrimaryAdditionalChildrenLocationIds { get; set; }
        public UserTimeZone TimeZone { get; set; }
        public string Roles { get; set; }
		public string SmallFormat { get; set; }
        public string ShortFormat { get; set; }
        public string LongFormat { get; set; }
        public string DateFormat { get; set; }
        public string TimeFormat { get; set; }
        public Language Language { get; set; }
        public OrganizationProfile Organization { get; set; }
        public bool IsPasswordChanged { get; set; }
        public bool IsImpersonatedOnly { get; set; }

        public string UserName
        {
            // Falls back to Email while no user name is set. Assigning null restores that
            // fallback.
            get => _userName ?? Email;
            set => _userName = value;
        }

		public DateTime LastActiveTime { get; set; }

		public string UserIconFileName { get; set; }
		public int StartingDayOfWeek { get; set; }
	}
}
