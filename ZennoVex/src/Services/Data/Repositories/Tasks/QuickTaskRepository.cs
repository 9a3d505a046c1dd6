/*
 * Reads and deletes quick task records keyed by quick walk, store visit, parent task, question or
 * unique GUID. Most lookups pass a filter lambda to the base GetAll. Lookups over lists of IDs
 * build an In query against a Realm instance from GetRealmInstanceAsync.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZennoVex.Services.Data.Core;
using ZennoVex.Services.Data.Models.Tasks;

namespace ZennoVex.Services.Data.Repositories.Tasks
{
	internal class QuickTaskRepository : DeferrableRepository<QuickTaskData>, IQuickTaskRepository
	{
		/// <summary>
		/// The argument is matched against QuickWalkId. Sorting runs in memory after loading, with
		/// Id breaking ties between equal CreatedAt values, so tasks created at the same moment
		/// keep a stable order.
		/// </summary>
		public async Task<IList<QuickTaskData>> GetAllByQuickWalkId(string storeVisitId) =>
			(await GetAll(data => data.QuickWalkId == storeVisitId)).OrderBy(x => x.CreatedAt).ThenBy(x => x.Id).ToList();

		public async Task<IList<QuickTaskData>> GetAllAutoCreatedByQuestionId(string questionId) =>
			await GetAll(data => data.QuestionId == questionId && data.IsAutoCreated);

		public async Task<IList<QuickTaskData>> GetAllByStoreVisitId(string storeVisitId) =>
			await GetAll(data => data.StoreVisitId == storeVisitId);

		public async Task<IList<QuickTaskData>> GetAllByParentTaskId(string parentTaskId) =>
			await GetAll(data => data.ParentTaskId == parentTaskId);

		public async Task<IList<QuickTaskData>> GetAllByStoreVisitIds(IEnumerable<string> storeVisitIds)
		{
			var queryBuilder = new RealmQueryBuilder<QuickTaskData>();
			queryBuilder.In(nameof(QuickTaskData.StoreVisitId), storeVisitIds);

			var realmInstance = await GetRealmInstanceAsync();
			return queryBuilder.Build(realmInstance).ToList();
		}

		public async Task<QuickTaskData> GetByUniqueGuid(string uniqueGuid) =>
			await Get(x => x.UniqueGuid == uniqueGuid);

		public async Task<IList<QuickTaskData>> GetAllByQuickWalkIds(IEnumerable<string> ids, bool onlyLocal)
		{
			var queryBuilder = new RealmQueryBuilder<QuickTaskData>();
			queryBuilder.In(nameof(QuickTaskData.QuickWalkId), ids);

			var realmInstance = await GetRealmInstanceAsync();
			var query = queryBuilder.Build(realmInstance);

			// With onlyLocal set, non-local tasks are dropped before sorting; both branches sort
			// by CreatedAt ascending.
			return onlyLocal ?
				query.Where(x => x.IsLocal).OrderBy(y=>y.CreatedAt).ToList() :
				query.OrderBy(y=>y.CreatedAt).ToList();
		}

		public async Task DeleteAllNonLocalByQuickWalkIds(IEnumerable<string> quickWalkIds)
		{
			var queryBuilder = new RealmQueryBuilder<QuickTaskData>();

			var realmInstance = await GetRealmInstanceAsync();
			queryBuilder.In(nameof(QuickTaskData.QuickWalkId), quickWalkIds);

			// Local tasks are kept, so only tasks not flagged local in the given walks are
			// removed.
			var query = queryBuilder.Build(realmInstance).Where(x => !x.IsLocal);
			// Unlike the distributed task repository, this uses a synchronous Write on the same
			// instance the query was built from.
			realmInstance.Write(() => DeleteAllInternal(realmInstance, query));
		}
	}
}
