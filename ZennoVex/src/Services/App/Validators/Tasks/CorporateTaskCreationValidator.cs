/*
 * Checks whether a corporate task can be created and distributed, collecting every
 * PreDistributedTaskCreationErrors value that applies rather than stopping at the first. Services
 * come from Splat's Locator on each property read. It checks permission for the task kind, builds
 * the candidate locations, narrows them to the task's level when a role is assigned, and for
 * individual distribution asks the user service whether anyone with that role is at those
 * locations.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Splat;
using ZennoVex.Extensions;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.Tasks;
using ZennoVex.Services.App.Services.Common;
using ZennoVex.Services.Utilities.Permissions;

namespace ZennoVex.Services.App.Validators.Tasks
{
    public class CorporateTaskCreationValidator : IValidator<CorporateTask, PreDistributedTaskCreationErrors>
    {
        private IPermissionService PermissionService
        {
            get
            {
                return Locator.Current.GetService<IPermissionService>();
            }
        }

        private IUserService UserService
        {
            get
            {
                return Locator.Current.GetService<IUserService>();
            }
        }

        private ILocationService LocationService
        {
            get
            {
                return Locator.Current.GetService<ILocationService>();
            }
        }

        public async Task<ValidationResult<PreDistributedTaskCreationErrors>> Validate(CorporateTask oldState,
            CorporateTask newState)
        {
            var validationResult = new ValidationResult<PreDistributedTaskCreationErrors>();

            // && binds tighter than ||, so a quick task needs only quick-creator permission and
            // any other task needs advanced creation and distribution permission.
            if (!newState.IsQuickTask && !PermissionService.HasAdvancedTaskCreationAndDistributionPermissions() ||
                newState.IsQuickTask && !PermissionService.HasQuickTaskCreatorPermissions())
            {
                validationResult.ValidationErrors.Add(PreDistributedTaskCreationErrors.NoPermissions);
            }

            IList<Location> availableLocationsForDistribution;

            // Once any chosen location has an Id, every chosen location is expanded with its
            // children, and Distinct drops repeats where the expansions overlap, by whatever
            // equality Location defines.
            if (newState.DistributionLocations.Any(x => x.Id != null))
            {
                var distributionReportingLocations = new List<Location>();

                foreach (var distributionLocation in newState.DistributionLocations)
                {
                    distributionReportingLocations.AddRange(await LocationService.GetWithChild(distributionLocation.Id, true));
                }

                availableLocationsForDistribution = distributionReportingLocations.Distinct().ToList();
            }
            else
            {
                availableLocationsForDistribution = await LocationService.GetAllReporting();
            }

            if (newState.AssignedRole != null)
            {
                // When Level or its Id is null, the right side is null, so only locations whose
                // LevelId equals null pass.
                availableLocationsForDistribution = availableLocationsForDistribution
                    .Where(x => Equals(x.LevelId, newState.Level?.Id?.ToLong())).ToList();

                // The user lookup runs only when locations remain and the scope is Individual, so
                // NoLocations and NoUsers are never reported together.
                if (availableLocationsForDistribution.Count == 0)
                {
                    validationResult.ValidationErrors.Add(PreDistributedTaskCreationErrors.NoLocations);
                }
                else if (newState.DistributionScope == DistributionType.Individual &&
                         (await UserService.GetAllByRoleAndLocationIds(newState.AssignedRole.Id,
                             availableLocationsForDistribution.Select(x => x.Id))).Count == 0)
                {
                    validationResult.ValidationErrors.Add(PreDistributedTaskCreationErrors.NoUsers);
                }
            }

            return validationResult;
        }
    }
}
