/*
 * Decides whether the signed-in user may conduct or edit a store visit. View models are first
 * mapped to BaseStoreVisit and checked in that form. Editing needs the user to be the conductor,
 * while conducting also allows the receiver. A party is matched either by user id or by sharing a
 * role id with the visit's role list.
 */
using System.Linq;
using AutoMapper;
using Splat;
using ZennoVex.Models.StoreVisits;
using ZennoVex.Services.App.Exceptions;
using ZennoVex.Services.App.Models.StoreVisits;
using ZennoVex.Services.App.Models.UserProfile;
using ZennoVex.Services.App.Services.UserProfiles;
using ZennoVex.Services.Mappers;
using ZennoVex.Services.Utilities.Permissions;

namespace ZennoVex.Services.App.Extensions
{
    public static class StoreVisitExtension
    {        
        /// <summary>
        /// Resolved from the Splat locator on every read, not cached; a null profile makes each
        /// check return false.
        /// </summary>
        public static UserProfile Profile => Locator.Current.GetService<IUserProfileService>().Profile;
        public static IPermissionService PermissionService => Locator.Current.GetService<IPermissionService>();
        public static IViewModelMapper Mapper => Locator.Current.GetService<IViewModelMapper>();

        public static bool CanBeConductedByCurrentUser(this StoreVisitShortVm storeVisit)
        {
            return CanBeConductedByCurrentUser(Mapper.Map<StoreVisitShortVm, BaseStoreVisit>(storeVisit));
        }

        public static bool CanBeEditedByCurrentUser(this StoreVisitShortVm storeVisit)
        {
            return CanBeEditedByCurrentUser(Mapper.Map<StoreVisitShortVm, BaseStoreVisit>(storeVisit));
        }

        public static bool CanBeConductedByCurrentUser(this BaseStoreVisit storeVisit)
        {
            return storeVisit.IsCurrentUserConductor() || storeVisit.IsCurrentUserReceiver();
        }

        public static bool CanBeEditedByCurrentUser(this BaseStoreVisit storeVisit)
        {
            return storeVisit.IsCurrentUserConductor();
        }

        private static bool IsCurrentUserConductor(this BaseStoreVisit storeVisit)
        {
            if (storeVisit == null || Profile == null)
            {
                return false;
            }

            try
            {
                // A role-assigned visit at a location listed in
                // PrimaryAdditionalChildrenLocationIds passes when the user holds a conductor
                // role.
                if (storeVisit.LocationId != null &&
                    Profile.PrimaryAdditionalChildrenLocationIds.Contains(storeVisit.LocationId.Value) &&
                    storeVisit.ConductorType == AssigneeType.Role &&
                    storeVisit.IsCurrentUserHasConductorRole())
                {
                    return true;
                }

                // Otherwise a user-assigned visit matches when the profile id equals the conductor
                // id as text, and any other assignee type falls back to the role check.
                return storeVisit.ConductorType == AssigneeType.User
                    ? Profile.Id == storeVisit.ConductorId?.ToString()
                    : storeVisit.IsCurrentUserHasConductorRole();
            }
            catch (System.Exception)
            {
                // Any exception during the checks, such as a null location list, is treated as the
                // user not being the conductor.
                return false;
            }
        }

        private static bool IsCurrentUserReceiver(this BaseStoreVisit storeVisit)
        {
            if (storeVisit == null || Profile == null)
            {
                return false;
            }

            // Same assignee rule as for the conductor, without the location branch or the
            // exception guard.
            return storeVisit.ReceiverType == AssigneeType.User
                ? Profile.Id == storeVisit.ReceiverId?.ToString()
                : storeVisit.IsCurrentUserHasReceiverRole();
        }

        private static bool IsCurrentUserHasConductorRole(this BaseStoreVisit storeVisit)
        {
            if (storeVisit == null || Profile == null || storeVisit.ConductorRoles == null)
            {
                return false;
            }

            // True when any profile role id equals a conductor role id in string form; a null role
            // list on the profile gives false.
            return Profile.RolesList?.Select(x => x.Id)?.Intersect(storeVisit.ConductorRoles.Select(x => x.Id.ToString()))
                .Any() ?? false;
        }

        private static bool IsCurrentUserHasReceiverRole(this BaseStoreVisit storeVisit)
        {
            if (storeVisit == null || Profile == null || storeVisit.ReceiverRoles == null)
            {
                return false;
            }

            return Profile.RolesList?.Select(x => x.Id)?.Intersect(storeVisit.ReceiverRoles.Select(x => x.Id.ToString()))
                .Any() ?? false;
        }
    }
}
