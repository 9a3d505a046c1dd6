/*
 * Adds type filtering to the Realm repository: GetAll(intType) loads every stored object and keeps
 * those whose Types list contains the given value.
 */
using Realms;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZennoVex.Services.Data.Models;

namespace ZennoVex.Services.Data.Repositories
{
    internal class TypedDataRepository<T> : Repository<T>, ITypedDataRepository<T> where T : RealmObject, ITypedData
    {
        public async Task<IList<T>> GetAll(int intType)
        {
            return (await GetAll()).Where(x => x.Types.Contains(intType)).ToList();
        }
    }
}
