/*
 * Implements the repository contract over a Realm database for objects keyed by a string Id. Each
 * operation first gets a realm from the overridable GetRealmInstanceAsync, then reads through All
 * or Find, or writes inside realm.Write so the changes commit as one transaction. Writes funnel
 * into protected helpers: inserts become primary-key upserts through InsertInternal and
 * AddOrUpdate, and deletes go through DeleteInternal or the DeleteAllInternal overloads. MergeAll
 * adds membership bookkeeping on int-list properties before it upserts a batch.
 */
using Realms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Linq.Dynamic.Core;
using ZennoVex.Services.Data.Models;
using ZennoVex.Services.Data.Core;
using ZennoVex.Extensions;
using ZennoVex.Services.Data.DataSet;
using System.Reflection;

namespace ZennoVex.Services.Data.Repositories
{
    internal abstract class Repository<T> : IRepository<T> where T : RealmObject, IData
    {
        public async Task<int> Count()
        {
            // The instance is disposed when the using block ends, and the count is taken before
            // that happens.
            using (var realm = await GetRealmInstanceAsync())
            {
                return realm.All<T>().Count();
            }
        }

        /// <summary>
        /// A null predicate counts every stored object; a call with no argument binds to the
        /// parameterless overload instead.
        /// </summary>
        public async Task<int> Count(Expression<Func<T, bool>> predicate = null)
        {
            using (var realm = await GetRealmInstanceAsync())
            {
                return GetAll(realm, predicate).Count();
            }
        }

        public async Task<IList<T>> GetAllByIdsNotIn(IEnumerable<string> ids)
        {
            var realm = await GetRealmInstanceAsync();
            // Materialises every stored object to collect its Id, then Except drops the given ids
            // and removes duplicates; e.g. stored a, b, c with ids {b} leaves a and c.
            var idsInternal = realm.All<T>().ToList().Select(x => x.Id).ToList();
            idsInternal = idsInternal.Except(ids).ToList();
            // When every stored id is excluded, an empty list is returned without building an In
            // query.
            if (idsInternal.Any())
            {
                return new RealmQueryBuilder<T>().In("Id", idsInternal, false).Build(realm).ToList();
            }
            return new List<T>();
        }
        public async Task<IList<T>> GetAllByIdsIn(IEnumerable<string> ids)
        {
            var realm = await GetRealmInstanceAsync();

            // Unlike GetAllByIdsNotIn there is no empty check, so the given ids go straight into
            // the In clause.
            return  new RealmQueryBuilder<T>().In("Id", ids, false).Build(realm).ToList();
        }

        public async Task Delete(T entity)
        {
            var realm = await GetRealmInstanceAsync();
            // An unmanaged entity is resolved to its stored copy by Id inside the write
            // transaction.
            realm.Write(() =>
            {
                DeleteInternal(entity, realm);
            });
        }

        public async Task DeleteAll(IEnumerable<T> entities)
        {
            var realm = await GetRealmInstanceAsync();
            realm.Write(() =>
            {
                DeleteAllInternal(realm, entities);
            });
        }

        public async Task DeleteAll()
        {
            var realm = await GetRealmInstanceAsync();

            realm.Write(() =>
            {
                DeleteAllInternal(realm);
            });
        }

        public async Task<T> Get(string id)
        {
            var realm = await GetRealmInstanceAsync(); 

            try
            {
                // Find looks up by primary key and returns null when no object has that id;
                // failures go through TrackError and are rethrown unchanged.
                return realm.Find<T>(id);
            }
            catch (Exception ex)
            {
                ex.TrackError();
                throw;
            }
        }

        public virtual async Task<IList<T>> GetAll()
        {
            var realm = await GetRealmInstanceAsync();  
            return realm.All<T>().ToList();
        }

        public async Task<IList<T>> GetAll(IEnumerable<string> ids)
        {
            List<T> entities = new List<T>();
            // Fetches one id at a time through Get, so the order and duplicates of ids are kept
            // and a missing id yields a null entry.
            foreach (var item in ids)
            {
                entities.Add(await Get(item));
            }

            return entities;
        }

        public async Task<IList<T>> GetAll(DataSetId dataSetId)
        {
            var realm = await GetRealmInstanceAsync();
            try
            {
                // The DataSetId decides which query is built; this method only materialises it.
                return dataSetId.BuildQuery<T>(realm).ToList();
            }
            catch (Exception ex)
            {
                ex.TrackError();
                throw;
            }

        }

        public async Task DeleteAll(Expression<Func<T, bool>> predicate)
        {
            var realm = await GetRealmInstanceAsync();
            // Built before the transaction as an IQueryable, so the IQueryable overload of
            // DeleteAllInternal is chosen and matches are removed with RemoveRange.
            var entities = GetAll(realm, predicate);
            realm.Write(() =>
            {
                DeleteAllInternal(realm, entities);
            });
        }

        public virtual async Task Insert(T entity)
        {
            var realm = await GetRealmInstanceAsync();
            // InsertInternal is virtual, so subclasses can change how one insert is written; by
            // default it is an upsert by primary key.
            realm.Write(() =>
            {
                InsertInternal(entity, realm);
            });
        }

        public async Task InsertAll(IEnumerable<T> entities)
        {
            var realm = await GetRealmInstanceAsync();
            realm.Write(() =>
            {
                InsertAllInternal(entities, realm);
            });
        }

        public async Task<IList<T>> GetAll(Expression<Func<T, bool>> predicate)
        {
            // Uses the generic query helper with no ordering; the lazy query is materialised here,
            // and a null result becomes an empty list.
            var queryResult = await GetAll<object>(predicate);
            if (queryResult != null)
            {
                return queryResult.ToList();
            }
            else
            {
                return new List<T>();
            }
        }

        public virtual async Task ReplaceAll(IList<T> oldEntities, IEnumerable<T> newEntities)
        {
            var realm = await GetRealmInstanceAsync();
            ReplaceAllInternal(oldEntities, newEntities, realm);
        }

        protected void ReplaceAllInternal(IList<T> oldEntities, IEnumerable<T> newEntities, Realm realm)
        {
            IEnumerable<T> itemsToDelete;
            try
            {
                // Except is deferred and uses the type's equality, so stale items are computed
                // only when deletion enumerates them inside the transaction.
                itemsToDelete = oldEntities.Except(newEntities);
                // Deleting stale items and upserting the new set share one write transaction, so
                // both commit together; e.g. old {A, B} and new {B, C} delete A and upsert B and
                // C.
                realm.Write(() =>
                {
                    Console.WriteLine($"Replace All started");
                    DeleteAllInternal(realm, itemsToDelete);
                    Console.WriteLine($"Replace All - deleting finished");
                    InsertAllInternal(newEntities, realm);
                    Console.WriteLine($"Replace All - finished");
                });
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                Console.WriteLine(ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Stored objects holding every condition value are merged with the batch: new objects get
        /// the values, stored ones absent from the batch lose them and are deleted when a list
        /// empties, surviving ones pass their other values to the new copies, then the batch is
        /// upserted.
        /// </summary>
        public async Task MergeAll(IList<T> newEntities, params MergeConditionProperty[] conditions)
        {
            try
            {
                DateTime startTime = DateTime.Now;
                string queryString = string.Empty;
                foreach (var containsCondition in conditions)
                {
                    foreach (var newEntity in newEntities)
                    {
                        // Properties are found by name through reflection; a missing property, or
                        // a value that is not an IList<int>, is skipped for that object.
                        var newEntityProperty = newEntity.GetType().GetProperty(containsCondition.PropertyName);
                        if (newEntityProperty != null)
                        {
                            if (newEntityProperty.GetValue(newEntity) is IList<int> newEntityPropertyValue)
                            {
                                // The value is added only once, and these lists of the new objects
                                // are changed outside any write transaction.
                                if (!newEntityPropertyValue.Contains(containsCondition.PropertyValue))
                                {
                                    newEntityPropertyValue.Add(containsCondition.PropertyValue);
                                }
                            }
                        }
                    }

                    // One Dynamic LINQ clause per condition, joined with and; e.g. conditions
                    // (Sets, 3) and (Kinds, 1) give Sets.Contains(3) and Kinds.Contains(1).
                    if (!string.IsNullOrWhiteSpace(queryString))
                    {
                        queryString += " and ";
                    }

                    queryString += $@"{containsCondition.PropertyName}.Contains({containsCondition.PropertyValue})";
                }
                var realm = await GetRealmInstanceAsync();
                // Loads every stored object into memory and filters there with the string
                // predicate, keeping objects whose lists contain all condition values.
                var allEntities = realm.All<T>().ToList().AsQueryable().Where(queryString).ToList();
                var allEntitiesCasted = DynamicQueryableExtensions.AsEnumerable(allEntities.AsQueryable());
                Console.WriteLine($"Items fetched and unboxed:  {(DateTime.Now - startTime).TotalSeconds} sec. Count: {allEntitiesCasted.Count()}");


                Console.WriteLine($"Write transaction entered:  {(DateTime.Now - startTime).TotalSeconds} sec.");
                // Stored matches absent from the batch by the type's equality; this is deferred,
                // so the log Count and each condition loop below re-evaluate it.
                var modifiedEntities = allEntitiesCasted.Except(newEntities);
                Console.WriteLine($"Items to delete found:  {(DateTime.Now - startTime).TotalSeconds} sec. Count: {modifiedEntities.Count()}");
                var removedEntities = new HashSet<T>();
                realm.Write(() =>
                {

                    foreach (var containsCondition in conditions)
                    {
                        foreach (dynamic existingEntity in modifiedEntities)
                        {
                            var existingEntityProperty = existingEntity.GetType().GetProperty(containsCondition.PropertyName);
                            if (existingEntityProperty != null)
                            {
                                if (existingEntityProperty.GetValue(existingEntity) is IList<int> existingEntityPropertyValue)
                                {
                                    // Drops the value from an object the batch no longer holds;
                                    // e.g. a list [3, 5] losing 3 keeps the object with [5], while
                                    // [3] becomes empty.
                                    existingEntityPropertyValue.Remove(containsCondition.PropertyValue);
                                    // Some conditions can end removed, etc. items, so delete them
                                    if (existingEntityPropertyValue.Count == 0 && !containsCondition.PropertyCanBeEmpty)
                                    {
                                        // An emptied list queues the object for deletion unless
                                        // the condition allows empty lists; the HashSet keeps an
                                        // object queued by several conditions only once.
                                        removedEntities.Add(existingEntity);
                                    }
                                }
                            }
                        }

                    }
                    Console.WriteLine($"Items to delete processed:  {(DateTime.Now - startTime).TotalSeconds} sec.");
                    // Deletion waits until every condition is processed, because removing from
                    // allEntities while the deferred set above is enumerated would break that
                    // enumeration; the removal also keeps deleted objects out of the update step.
                    foreach (var removedEntity in removedEntities)
                    {
                        allEntities.Remove(removedEntity);
                        DeleteInternal(removedEntity, realm);
                    }
                    Console.WriteLine($"Items deleted:  {(DateTime.Now - startTime).TotalSeconds} sec. Count: {removedEntities.Count}");
                    Console.WriteLine($"Write transaction left:  {(DateTime.Now - startTime).TotalSeconds} sec.");
                });

                allEntitiesCasted = DynamicQueryableExtensions.AsEnumerable(allEntities.AsQueryable());
                Console.WriteLine($"Items unboxed after delete:  {(DateTime.Now - startTime).TotalSeconds} sec. Count: {allEntitiesCasted.Count()}");

                // New objects equal to a surviving stored match are the ones that will overwrite
                // an existing record.
                var itemsToUpdate = newEntities.Intersect(allEntitiesCasted).Cast<T>().ToList();
                Console.WriteLine($"Items to update fetched:  {(DateTime.Now - startTime).TotalSeconds} sec. Count: {itemsToUpdate.Count()}");

                foreach (var newEntity in itemsToUpdate)
                {
                    var existingItem = realm.Find<T>(newEntity.Id);
                    if (existingItem != null)
                    {
                        foreach (var containsCondition in conditions)
                        {

                            var existingEntityProperty = existingItem.GetType().GetProperty(containsCondition.PropertyName);

                            if (existingEntityProperty != null)
                            {
                                dynamic existingConditionProperty = existingEntityProperty.GetValue(existingItem);
                                var newEntityProperty = newEntity.GetType().GetProperty(containsCondition.PropertyName);

                                if (newEntityProperty != null)
                                {

                                    dynamic newConditionProperty = newEntityProperty.GetValue(newEntity);
                                    if (existingConditionProperty is IList<int> existingDataSetValue)
                                    {
                                        if (newConditionProperty is IList<int> newDataSetValue)
                                        {
                                            // Copies values the stored list has and the new one
                                            // lacks, so the upsert keeps memberships from other
                                            // merges; e.g. stored [3, 7] and new [3] give [3, 7].
                                            foreach (var value in existingDataSetValue)
                                            {
                                                if (!newDataSetValue.Contains(value))
                                                {
                                                    newDataSetValue.Add(value);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                Console.WriteLine($"Items to update prepared:  {(DateTime.Now - startTime).TotalSeconds} sec. Count: {itemsToUpdate.Count()}");
                realm.Write(() =>
                {
                    Console.WriteLine($"Write transaction entered:  {(DateTime.Now - startTime).TotalSeconds} sec.");
                    // Every object in the batch is upserted; ones with no stored match are
                    // inserted as new records.
                    InsertAllInternal(newEntities, realm);

                    Console.WriteLine($"Write transaction left:  {(DateTime.Now - startTime).TotalSeconds} sec.");
                });
                Console.WriteLine($"Items updated and inserted:  {(DateTime.Now - startTime).TotalSeconds} sec. Count: {itemsToUpdate.Count()}");


            }
            catch (Exception ex)
            {
                ex.TrackError();
                throw;
            }
        }

        protected void DeleteInternal(T entity, Realm realm)
        {
            try
            {
                // Objects no longer valid, such as ones already deleted, are skipped; an unmanaged
                // object is swapped for the stored object with the same Id.
                if (entity.IsValid)
                {
                    if (!entity.IsManaged)
                    {
                        entity = realm.Find<T>(entity.Id);
                    }

                    // When no stored object has that Id nothing is removed, so deleting an unknown
                    // entity does nothing.
                    if (entity != null)
                    {
                        realm.Remove(entity);
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                Console.WriteLine(ex.StackTrace);
                throw;
            }
        }

        protected void DeleteAllInternal(Realm realm, IQueryable<T> entities)
        {
            // Bulk removal for live query results, used by DeleteAll with a predicate.
            realm.RemoveRange(entities);
        }

        protected void DeleteAllInternal(Realm realm, IEnumerable<T> entities)
        {
            // Per-item removal so that unmanaged objects are resolved by Id; callers wrap it in
            // realm.Write.
            foreach (var item in entities)
            {
                DeleteInternal(item, realm);
            }
        }
        protected void DeleteAllInternal(Realm realm)
        {
            try
            {
                realm.RemoveAll<T>();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                Console.WriteLine(ex.StackTrace);
                throw;
            }
        }

        protected virtual void InsertInternal(T entity, Realm realm)
        {
            AddOrUpdate(entity, realm);
        }

        protected void InsertAllInternal(IEnumerable<T> entities, Realm realm)
        {
            // Each item goes through the virtual InsertInternal, so an override also applies to
            // InsertAll, ReplaceAll and MergeAll.
            foreach (var item in entities)
            {
                InsertInternal(item, realm);
            }     

        }

        protected IQueryable<T> GetAll(Realm realm, Expression<Func<T, bool>> predicate)
        {
            return GetAll<object>(realm, predicate);
        }

        protected async Task<IQueryable<T>> GetAll<U>(Expression<Func<T, bool>> predicate = null, params Expression<Func<T, U>>[] orderBy)
        {
            var realm = await GetRealmInstanceAsync();
            return GetAll<U>(realm, predicate, orderBy);
        }

        /// <summary>
        /// Returns a lazy query: the optional predicate filters it, the first key orders it and
        /// each later key is a ThenBy tie-breaker, all with key type U.
        /// </summary>
        protected IQueryable<T> GetAll<U>(Realm realm, Expression<Func<T, bool>> predicate = null, params Expression<Func<T, U>>[] orderBy)
        {
            try
            {
                IQueryable<T> results = realm.All<T>();
                if (predicate != null)
                {
                    results = results.Where(predicate);
                }

                if (orderBy != null && orderBy.Length > 0)
                {
                    IOrderedQueryable<T> orderedResults = results.OrderBy(orderBy[0]);
                    for (int i = 1; i < orderBy.Length; i++)
                    {
                        orderedResults = orderedResults.ThenBy(orderBy[i]);
                    }

                    results = orderedResults;
                }
                return results;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                Console.WriteLine(ex.StackTrace);
                throw;
            }
        }

        protected async Task<T> Get(Expression<Func<T, bool>> predicate)
        {
            // Binds to the public predicate GetAll, so all matches are materialised before the
            // first entry, or null, is taken.
            return (await GetAll(predicate)).FirstOrDefault();
        }

        protected async Task<T> Get<U>(Expression<Func<T, bool>> predicate, params Expression<Func<T, U>>[] orderBy)
        {
            // Uses the generic helper, so FirstOrDefault runs on the ordered query and gives null
            // when nothing matches.
            return (await GetAll(predicate, orderBy)).FirstOrDefault();
        }

        protected virtual async Task<Realm> GetRealmInstanceAsync()
        {
            // By default every operation uses the user-data realm from RealmHelper; an override
            // redirects all of them.
            return await RealmHelper.Instance.GetUserDataRealmInstanceAsync();
        }

        #region Private methods

        private void AddOrUpdate(T realmObject, Realm realm)
        {
            try
            {
                // With update: true, Add is an upsert: an object whose primary key already exists
                // replaces the stored one instead of failing.
                realm.Add<T>(realmObject, update: true);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                Console.WriteLine(ex.StackTrace);
                throw;
            }
        }

        #endregion
    }
}
