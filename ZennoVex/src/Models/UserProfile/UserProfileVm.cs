/*
 * Profile of a user, extending the base user with roles, locations, formats, language and
 * organization. The display name and the icon are resolved on each read through services from the
 * Splat locator. The account service decides whether the email stands in for the name, and the
 * file provider turns the stored icon file name into a path.
 */
using System;
using System.Collections.Generic;
using Splat;
using ZennoVex.Models.Common;
using ZennoVex.Providers.File;
using ZennoVex.Services.App.Models.App;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.UserProfile;
using ZennoVex.Services.App.Services.Account;
using Xamarin.Forms;

namespace ZennoVex.Models.UserProfile
{
    public class UserProfileVm : UserVm
    {
        private string _userName = string.Empty;
        public string UserName { get => _userName;
            // Empty trim-character arrays mean whitespace is trimmed at both ends, so "  x " is
            // stored as "x"; null stays null.
            set => _userName = value?.TrimStart(new char[] { }).TrimEnd(new char[] { });
        }

        private string _userProfileFileName;
        public string UserIconFileName
        {
            get => _userProfileFileName;
            set
            {
                _userProfileFileName = value;
                OnPropertyChanged(nameof(UserIconFileName));
                // Icon is raised as well, because its getter depends on this file name.
                OnPropertyChanged(nameof(UserVm.Icon));
            }
        }

        public override string FullName
        {
            get
            {
                string name = null;
                if(Locator.Current.GetService<IAccountService>().AuthProvider == AuthTypes.SAML) name = Email;
                // With SAML sign-in the email is preferred. A null email falls back to Name, then
                // to the base FullName.
                return name ?? Name ?? base.FullName;           
            }
            set => base.FullName = value;
        }

        public override ImageSource Icon
        {
            // The path string converts implicitly to an ImageSource. With no icon file name, the
            // base icon is used.
            get => UserIconFilePath != null ? (ImageSource) UserIconFilePath : base.Icon;
            set => base.Icon = value;
        }

        public IList<Role> RolesList { get; set; }
        public IList<SupportGroup> SupportGroups { get; set; }
        public Location PrimaryLocation { get; set; }
        public IList<Location> AdditionalLocations { get; set; }
        public Location LoginLocation { get; set; }
        public UserTimeZone TimeZone { get; set; }
        public string Roles { get; set; }

        public string SmallFormat { get; set; }

        public string ShortFormat { get; set; }

        public string LongFormat { get; set; }

        public Language Language { get; set; }
        public OrganizationProfile Organization { get; set; }
        public DateTime LastActiveTime { get; set; }

        private string UserIconFilePath =>
            UserIconFileName != null
                ? Locator.Current.GetService<IFileProvider>().GetPathToFileByName(UserIconFileName)
                : null;
    }
}
