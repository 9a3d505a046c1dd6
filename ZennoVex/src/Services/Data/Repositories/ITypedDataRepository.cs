/*
 * Extends the generic repository contract with a lookup of items by an integer type value.
 */
using Realms;
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Services.Data.Models;

namespace ZennoVex.Services.Data.Repositories
{
    public interface ITypedDataRepository<T> : IRepository<T> where T : RealmObject, ITypedData
    {
        Task<IList<T>> GetAll(int intType);
    }
}
