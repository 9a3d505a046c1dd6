/*
 * Wraps a role for binding and selector lists. It can be built from an app entity or from one of
 * three API models, and GetDto converts it back to a RoleDto. Every setter raises its own change
 * notice. SvRoleVm shows the same role with a lowercased role suffix on its name and a different
 * icon.
 */
using System;
using Xamarin.Forms;

using ZennoVex.Extensions;
using ZennoVex.ViewModels.Popups.Selectors.Models;
using ZennoVex.Resources;

namespace ZennoVex.Models.Common
{
    public class RoleVm : BaseVm, INameIconDataItem
    {
        public RoleVm()
        {
        }

        public RoleVm(Services.App.Models.Common.Role entity)
        {
            // A null entity, or one with a null Id, leaves every property at its default, so Id
            // stays 0.
            if (entity?.Id == null)
            {
                return;
            }

            Id = entity.Id.ToLong();
            Name = entity.Name;
            RemoveIfUnselected = entity.RemoveIfUnselected;
            LevelId = entity.LevelId;
        }

        
        public RoleVm(Services.Api.Models.Common.RoleDto source)
        {
            if (source == null)
            {
                return;
            }

            // A missing Id becomes 0.
            Id = source.Id.GetValueOrDefault();
            Name = source.Name;
            RemoveIfUnselected = source.RemoveIfUnselected;
            LevelId = source.LevelId;
        }

        public RoleVm(Services.Api.Models.ZennoVexApiModelsCommonRoleModel source)
        {
            if (source == null)
            {
                return;
            }

            Id = source.Id.GetValueOrDefault();
            Name = source.Name;
            RemoveIfUnselected = source.RemoveIfUnselected;
            LevelId = source.LevelId;
        }

        public RoleVm(Services.Api.Models.ZennoVexCommonTaskViewsAssignToItemDto source)
        {
            if (source == null)
            {
                return;
            }

            // This source carries only Id and Name, so RemoveIfUnselected and LevelId stay null.
            Id = source.Id.GetValueOrDefault();
            Name = source.Name;
        }

        /// <summary>
        /// Reads the backing fields rather than the properties, so an SvRoleVm sends its plain name
        /// without the suffix.
        /// </summary>
        public Services.Api.Models.Common.RoleDto GetDto()
        {
            return new Services.Api.Models.Common.RoleDto
            {
                Id = _id,
                Name = _name,
                RemoveIfUnselected = _removeIfUnselected,
                LevelId = _levelId
            };
        }

        /// <summary>
        /// Name is virtual, so for an SvRoleVm this text includes the suffix.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }

        private long _id;
        public long Id
        {
            get
            {
                return _id;
            }

            set
            {
                _id = value;

                OnPropertyChanged(nameof(Id));
            }
        }

        private string _name;

        public virtual string Name
        {
            get => _name;
            set
            {
                _name = value;

                OnPropertyChanged(nameof(Name));
            }
        }

        private bool? _removeIfUnselected;

        public bool? RemoveIfUnselected
        {
            get => _removeIfUnselected;
            set
            {
                _removeIfUnselected = value;

                OnPropertyChanged(nameof(RemoveIfUnselected));
            }
        }

        private long? _levelId;
        public long? LevelId
        {
            get => _levelId;
            set
            {
                _levelId = value;

                OnPropertyChanged(nameof(LevelId));
            }
        }
        /// <summary>
        /// Get-only with an initializer, so each instance keeps this fixed image. The string
        /// converts implicitly to an ImageSource.
        /// </summary>
        public virtual ImageSource Icon { get; } = "new_task_assign_role_off.png";
    }

    public class SvRoleVm : RoleVm, INameRoundIconDataItem
    {
        public SvRoleVm()
        {
        }

        public override string Name
        {
            // For a base name "Admin", the result is "Admin(" followed by the lowercased
            // AppStrings.Role and ")", with no space before the bracket. The setter stores the
            // plain name.
            get => $"{base.Name}({AppStrings.Role.ToLower()})";
            set => base.Name = value;
        }

        public override ImageSource Icon { get; } = "no_account_photo.png";
    }
}
