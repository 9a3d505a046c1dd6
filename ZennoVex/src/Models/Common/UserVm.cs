/*
 * Represents a user for round-icon selectors and notification choices, built empty or from an API
 * user model. The displayed Name prefers FullName. Icon is built on first read from Photo and Id,
 * or falls back to Placeholder, and is then cached. Equality and hashing use only Id, so
 * collections treat users with the same Id as one. SvUserVm appends a lowercased user suffix to
 * the name.
 */
using System.ComponentModel;
using Xamarin.Forms;

using ZennoVex.Extensions;
using ZennoVex.Helpers;

using ZennoVex.ViewModels.Popups.Selectors.Models;
using ZennoVex.Resources;

namespace ZennoVex.Models.Common
{
    public class UserVm : BaseVm, INameRoundIconDataItem, INotifiable
    {
        public UserVm()
        {
        }

        public UserVm(Services.Api.Models.ZennoVexApiModelsCommonUserModel dto)
        {
            // A null model leaves Id at 0 and the string fields at their initial values.
            if (dto == null)
            {
                return;
            }

            // Missing ids become 0.
            Id = dto.Id.GetValueOrDefault();
            OrganizationId = dto.OrganizationId.GetValueOrDefault();
            PrimaryLocationId = dto.PrimaryLocationId.GetValueOrDefault();
            PrimaryLocationName = dto.PrimaryLocationName;
            Name = dto.Name;
            FullName = dto.FullName;
            Email = dto.Email;
        }

        public static readonly ImageSource DefaultIcon = "no_account_photo.png";

        private long _id;
        public long Id
        {
            get => _id;
            set
            {
                _id = value;
                OnPropertyChanged(nameof(Id));
                // Icon is announced as well, because a photo icon is built from Id.
                OnPropertyChanged(nameof(Icon));
            }
        }

        private string _photo;
        public string Photo
        {
            get => _photo;
            set
            {
                _photo = value;
                OnPropertyChanged(nameof(Photo));
            }
        }

        private long _organizationId;
        public long OrganizationId
        {
            get => _organizationId;
            set
            {
                _organizationId = value;
                OnPropertyChanged(nameof(OrganizationId));
            }
        }

        private long _primaryLocationId;
        public long PrimaryLocationId
        {
            get => _primaryLocationId;
            set
            {
                _primaryLocationId = value;
                OnPropertyChanged(nameof(PrimaryLocationId));
            }
        }

        private string _primaryLocationName = string.Empty;
        public string PrimaryLocationName
        {
            get => _primaryLocationName;
            set
            {
                _primaryLocationName = value;
                OnPropertyChanged(nameof(PrimaryLocationName));
            }
        }

        private string _name = string.Empty;
        public virtual string Name
        {
            get
            {
                // A non-empty FullName wins. For example, name "login1" with full name "First
                // Last" shows "First Last", and an empty FullName falls back to "login1".
                return string.IsNullOrEmpty(_fullName)
                    ? _name
                    : _fullName;
            }

            set
            {
                _name = value;
                OnPropertyChanged(nameof(Name));
            }
        }

        private string _fullName = string.Empty;

        public virtual string FullName
        {
            get => _fullName;
            set
            {
                _fullName = value;
                OnPropertyChanged(nameof(FullName));
            }
        }

        private string _email = string.Empty;

        public string Email
        {
            get => _email;
            set
            {
                _email = value;
                OnPropertyChanged(nameof(Email));
            }
        }

        private string _login = string.Empty;

        public string Login
        {
            get => _login;
            set
            {
                _login = value;
                OnPropertyChanged(nameof(Login));
            }
        }

        private ImageSource _icon;

        public virtual ImageSource Icon
        {
            get
            {
                // Once computed or set, the icon is cached and returned as is on later reads.
                if (_icon is not null)
                {
                    return _icon;
                }

                // Only whether Photo is non-null matters here; the icon URL is built from Id, not
                // from the Photo value.
                if (Photo is not null)
                {
                    _icon = AttachmentHelper.GetUserIconUrl(Id.ToString());
                }
                else
                {
                    _icon = Placeholder;
                }

                return _icon;
            }

            set
            {
                _icon = value;
                OnPropertyChanged(nameof(Icon));
            }
        }

        /// <summary>
        /// Starts as the shared default image. Setting it also announces Icon.
        /// </summary>
        private ImageSource _placeholder = DefaultIcon;

        public ImageSource Placeholder
        {
            get => _placeholder;
            set
            {
                _placeholder = value;
                OnPropertyChanged(nameof(Placeholder));
                OnPropertyChanged(nameof(Icon));
            }
        }

        /// <summary>
        /// Id -1 marks the "All" choice. Because equality uses only Id, any UserVm with Id -1
        /// equals this instance.
        /// </summary>
        public static readonly UserVm DefaultValue = new UserVm
        {
            Id = -1,
            Name = AppStrings.All,
        };

        public override bool Equals(object obj)
        {
            // Compares by Id only, and subclasses pass the type check, so an SvUserVm equals a
            // UserVm with the same Id.
            return obj is UserVm user && user.Id == Id;
        }

        public override int GetHashCode()
        {
            // Hashes the same Id that Equals compares, so equal users land in the same hash
            // bucket.
            return Id.GetHashCode();
        }
        public bool NeedToNotifyUser { get; set; }
    }

    public class SvUserVm : UserVm
    {
        public SvUserVm()
        {
        }
        public override string Name
        {
            // Wraps base.Name, which already prefers FullName. For example, full name "First Last"
            // gives "First Last(" followed by the lowercased AppStrings.User and ")".
            get => $"{base.Name}({AppStrings.User.ToLower()})";
            set => base.Name = value;
        }
    }
}
