/*
 * Queries and deletes distributed task records by parent walk, parent task, store visit or
 * question. Lookups over lists of IDs use a Realm query builder with an In clause. Deletes rebuild
 * that query inside a Realm write callback and pass the results to the base DeleteAllInternal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Realms;
using ZennoVex.Services.Data.Core;
using ZennoVex.Services.Data.Models.Tasks;

namespace ZennoVex.Services.Data.Repositories.Tasks
{
	internal class DistributedTaskRepository : DeferrableRepository<DistributedTaskData>, IDistributedTaskRepository
	{
		public Task<IList<DistributedTaskData>> GetAllByQuickWalkId(string quickWalkId) =>
			GetAll(x => x.ParentQuickWalkId == quickWalkId);

		public Task<IList<DistributedTaskData>> GetAllByParentTaskId(string parentTaskId) =>
			GetAll(x => x.ParentId == parentTaskId);

		/// <summary>
		/// Sorts the tasks of the given store visits by UpdatedAt and returns the newest stamp, or
		/// null when none match.
		/// </summary>
		public async Task<DateTimeOffset?> GetLastUpdateDate(IList<string> parentIds)
		{
			var queryBuilder = new RealmQueryBuilder<DistributedTaskData>();
			queryBuilder.In(nameof(DistributedTaskData.ParentStoreVisitId), parentIds);

			var realmInstance = await GetRealmInstanceAsync();
			return queryBuilder.Build(realmInstance)
				.OrderBy(x => x.UpdatedAt)
				.LastOrDefault()?.UpdatedAt;
		}

		public async Task DeleteAllParentCorporateTaskIdNotIn(IList<string> parentCorporateTaskId)
		{
			var queryBuilder = new RealmQueryBuilder<DistributedTaskData>();
			// Differs from DeleteAllParentStoreVisitIdsIn only in passing true as the third In
			// argument.
			queryBuilder.In(nameof(DistributedTaskData.ParentId), parentCorporateTaskId, true);
			var realmInstance = await GetRealmInstanceAsync();
			// The query is built against the realm handed to the callback, so the deletion works
			// on the instance that owns the write.
			await realmInstance.WriteAsync(rlm => DeleteAllInternal(rlm, queryBuilder.Build(rlm)));
		}

		public async Task DeleteAllParentStoreVisitIdsIn(IList<string> parentSvIds)
		{
			var queryBuilder = new RealmQueryBuilder<DistributedTaskData>();
			queryBuilder.In(nameof(DistributedTaskData.ParentStoreVisitId), parentSvIds);
			var realmInstance = await GetRealmInstanceAsync();
			await realmInstance.WriteAsync(rlm => DeleteAllInternal(rlm, queryBuilder.Build(rlm)));
		}

		public async Task<IList<DistributedTaskData>> GetAllAutoCreatedByQuestionId(string questionId) =>
			await GetAll(data => data.QuestionId == questionId && data.IsAutoCreated);
	}
}
