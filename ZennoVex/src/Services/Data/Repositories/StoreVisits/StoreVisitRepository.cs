/*
 * Builds the store visit list for display from Realm. The current profile, fetched through the
 * Splat locator, supplies the user id and role ids. Sorting is set on RealmQueryBuilder before
 * Build; optional filters then chain as Where clauses. Two of those filters are expression trees
 * built by hand to match "any of my roles or me". A scheduled-date window is applied last.
 * GetAllIds lists the ids of what the base GetAll returns for a null argument.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using ZennoVex.Services.App.Models.StoreVisits;
using ZennoVex.Services.App.Services.UserProfiles;
using ZennoVex.Services.Data.Core;
using ZennoVex.Services.Data.Models.StoreVisits;
using Splat;
using ZennoVex.Extensions;

namespace ZennoVex.Services.Data.Repositories.StoreVisits
{
    internal class StoreVisitRepository : DeferrableRepository<StoreVisitData>, IStoreVisitRepository
    {
        /// <summary>
        /// Returns null, not an empty list, when the options or the profile are missing, so callers
        /// must check for null.
        /// </summary>
        public async Task<IList<StoreVisitData>> GetAll(StoreVisitsDisplayingOptions displayingOptions)
        {
            // The profile is read once and supplies the user id, the role ids and the creator
            // filter.
            var profile = Locator.Current.GetService<IUserProfileService>().Profile;

            if (displayingOptions == null || profile == null)
            {
                return null;
            }

            var userId = profile.Id;
           var realm = await GetRealmInstanceAsync();
            var queryBuilder = new RealmQueryBuilder<StoreVisitData>();

            if (displayingOptions.Sorting != null)
            {
                // The SortType's description string is passed as the name of the field to sort by.
                // The second argument is true only for Ascending.
                queryBuilder.OrderBy(displayingOptions.Sorting.SortType.ToDescriptionString(),
                    displayingOptions.Sorting.Order == App.Models.Common.Order.Ascending);
            }

            var query = queryBuilder.Build(realm);

            if (!displayingOptions.IncludeSelfVisits)
            {
                query = query.Where(x => !x.IsSelfVisit);
            }

            // Builds the filter (ConductorRolesIndex contains r1 || ... || ConductorId == userId) by
            // hand, because the number of role ids is only known at run time. With roles A and B
            // that is A || B || userId.
            if (displayingOptions.OnlyMyVisits)
            {
                var rolesIds = profile.RolesIds;

                var parameter = Expression.Parameter(typeof(StoreVisitData), "p");

                Expression exp = null;

                var member = Expression.Property(parameter, typeof(StoreVisitData).GetProperty(nameof(StoreVisitData.ConductorRolesIndex)));

                // With no role ids, exp stays null and only the user-id test below remains.
                foreach (var pair in rolesIds)
                {
                    var constant = Expression.Constant(pair);

                    // ConductorRolesIndex is a string, so a role id matches wherever it occurs
                    // inside it as a substring.
                    var equal = Expression.Call(member, typeof(string).GetMethod(nameof(string.Contains), new[] { typeof(string) }), constant);

                    if (exp == null)
                    {
                        exp = equal;
                    }
                    else
                    {
                        exp = Expression.OrElse(exp, equal);
                    }
                }

                var userMember = Expression.Equal(Expression.Property(parameter, typeof(StoreVisitData).GetProperty(nameof(StoreVisitData.ConductorId))), Expression.Constant(userId));

                exp = exp == null ? userMember : Expression.OrElse(exp, userMember);

                // Wrapping the existing query.Expression in Queryable.Where and passing it back
                // through the same provider keeps this filter inside the Realm query.
                var method = Expression.Call(typeof(Queryable), "Where", new Type[] { typeof(StoreVisitData) }, query.Expression, Expression.Lambda<Func<StoreVisitData, bool>>(exp, parameter));

                query = query.Provider.CreateQuery<StoreVisitData>(method);
            }

            if (displayingOptions.OnlyCompleted)
            {
                query = query.Where(x => x.Status == 4);
            }

            // A specific conductor takes precedence, and the role filter applies only when no
            // conductor is set.
            if (displayingOptions.Conductor?.Id != null)
            {
                query = query.Where(x => x.ConductorId == displayingOptions.Conductor.Id);
            }
            else if (displayingOptions.ConductorRole?.Id != null)
            {
                query = query.Where(x => x.ConductorRolesIndex.Contains(displayingOptions.ConductorRole.Id));
            }

            if (displayingOptions.Location?.Id != null)
            {
                query = query.Where(x => x.LocationId == displayingOptions.Location.Id);
            }

            if (displayingOptions.VisitType?.Guid != null)
            {
                query = query.Where(x => x.CustomFormGuid == displayingOptions.VisitType.Guid);
            }

            // Mirrors the conductor filter on the receiver fields. When both flags are set, a
            // visit must satisfy both filters.
            if (displayingOptions.IAmReceiver)
            {
                var rolesIds = profile.RolesIds;
                var parameter = Expression.Parameter(typeof(StoreVisitData), "p");

                Expression exp = null;

                var member = Expression.Property(parameter, typeof(StoreVisitData).GetProperty(nameof(StoreVisitData.ReceiversRolesIndex)));

                foreach (var pair in rolesIds)
                {
                    var constant = Expression.Constant(pair);

                    var equal = Expression.Call(member, typeof(string).GetMethod(nameof(string.Contains), new[] { typeof(string) }), constant);

                    if (exp == null)
                    {
                        exp = equal;
                    }
                    else
                    {
                        exp = Expression.OrElse(exp, equal);
                    }
                }

                var userMember = Expression.Equal(Expression.Property(parameter, typeof(StoreVisitData).GetProperty(nameof(StoreVisitData.ReceiverId))), Expression.Constant(userId));

                exp = exp == null ? userMember : Expression.OrElse(exp, userMember);

                var method = Expression.Call(typeof(Queryable), "Where", new Type[] { typeof(StoreVisitData) }, query.Expression, Expression.Lambda<Func<StoreVisitData, bool>>(exp, parameter));

                query = query.Provider.CreateQuery<StoreVisitData>(method);
            }

            if (displayingOptions.IAmCreator)
            {
                query = query.Where(x => x.CreatorId == profile.Id);
            }

            // lastDate is the far end of the window, now plus or minus the period, and datePointer
            // below is the near end.
            var lastDate = DateTimeOffset.MinValue;

            var isPast = true;
            switch (displayingOptions.ScheduledDateFilter)
            {
                case ScheduledDateFilter.Last12Months:
                    isPast = true;
                    lastDate = DateTimeOffset.UtcNow.AddMonths(-12);
                    break;
                case ScheduledDateFilter.Last6Month:
                    isPast = true;
                    lastDate = DateTimeOffset.UtcNow.AddMonths(-6);
                    break;
                case ScheduledDateFilter.Last30Days:
                    isPast = true;
                    lastDate = DateTimeOffset.UtcNow.AddDays(-30);
                    break;
                case ScheduledDateFilter.Last7Days:
                    isPast = true;
                    lastDate = DateTimeOffset.UtcNow.AddDays(-7);
                    break;
                case ScheduledDateFilter.Next7Days:
                    isPast = false;
                    lastDate = DateTimeOffset.UtcNow.AddDays(7);
                    break;
                case ScheduledDateFilter.Next30Days:
                    isPast = false;
                    lastDate = DateTimeOffset.UtcNow.AddDays(30);
                    break;
                // Any other value, including no date filter, returns the list without a date
                // restriction.
                default:
                    return query.ToList();
            }

            // DateTime.Today is the local date. SpecifyKind relabels it as UTC without converting,
            // so on day D the bound is D 23:59:59.999 with offset zero.
            var datePointer = new DateTimeOffset(DateTime.SpecifyKind(DateTime.Today.AddDays(1).AddMilliseconds(-1), DateTimeKind.Utc));
            // For Last7Days the window runs from seven days before now through the end of today.
            if (isPast)
            {
                query = query.Where(x => x.ScheduleDate >= lastDate && x.ScheduleDate <= datePointer);
            }
            else
            {
                // For future filters the window runs from the start of today to lastDate. For
                // example, Next7Days covers today up to seven days from now.
                datePointer = new DateTimeOffset(DateTime.SpecifyKind(DateTime.Today, DateTimeKind.Utc));
                query = query.Where(x => x.ScheduleDate <= lastDate && x.ScheduleDate >= datePointer);
            }

            return query.ToList();
        }

        /// <summary>
        /// The base results are copied to a list first, and the Id projection then runs in memory.
        /// </summary>
        public async Task<IList<string>> GetAllIds()
        {
            return (await GetAll<object>(null))
                .ToList()
                .Select(x => x.Id)
                .ToList();
        }
    }
}
