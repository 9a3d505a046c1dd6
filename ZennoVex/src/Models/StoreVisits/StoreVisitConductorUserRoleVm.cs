/*
 * Represents one selectable conductor, which is either a user or a role, with a display name and a
 * round icon. Name adds a type label to the stored name, while OriginalName returns the name
 * unchanged. Icon chooses an image from ConductorType and Id, and caches it.
 */
using ZennoVex.Helpers;
using ZennoVex.Models.Common;
using ZennoVex.Resources;
using ZennoVex.Services.App.Models.StoreVisits;
using ZennoVex.ViewModels.Popups.Selectors.Models;
using Xamarin.Forms;

namespace ZennoVex.Models.StoreVisits
{
    public class StoreVisitConductorUserRoleVm : IdVm, INameRoundIconDataItem
    {
        private ImageSource _icon;
        public static readonly ImageSource DefaultIcon = (ImageSource) "no_account_photo.png";

        private string _name = string.Empty;
        /// <summary>
        /// The setter stores the raw text, but the getter adds a label. For example, a stored name
        /// X of type Role reads back as X followed by the Role text in brackets. Copying Name back
        /// into Name would add the label twice, so use OriginalName when the raw value is needed.
        /// </summary>
        public string Name
        {
            get
            {
                switch (ConductorType)
                {
                    case ConductorTypes.User:
                        return _name + " (" + AppStrings.User + ")";
                    case ConductorTypes.Role:
                        return _name + " (" + AppStrings.Role + ")";
                    default:
                        return _name;
                }
            }
            set
            {
                _name = value;
            }
        }

        private ImageSource _placeholder = DefaultIcon;

        public ImageSource Placeholder
        {
            get
            {
                return _placeholder;
            }
            set
            {
                _placeholder = value;
                OnPropertyChanged(nameof(Placeholder));
                OnPropertyChanged(nameof(Icon));
            }
        }

        public ImageSource Icon
        {
            get
            {
                // The first read stores its result in _icon. Later reads return that stored value
                // until the Icon setter replaces it.
                if (_icon != null)
                {
                    return _icon;
                }

                if (ConductorType == ConductorTypes.User)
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

        public string OriginalName => _name;
        public ConductorTypes ConductorType { get; set; }
    }
}
