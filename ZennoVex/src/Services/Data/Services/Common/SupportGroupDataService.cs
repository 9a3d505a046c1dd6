/*
 * Serves support group entities, reusing the base loader and optionally narrowing the result to
 * groups flagged as user support.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZennoVex.Services.Data.DataSet;
using ZennoVex.Services.Data.Repositories.Common;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.Utilities.Permissions;
using ZennoVex.Services.Utilities;
using ZennoVex.Services.Data.Models.Common;

namespace ZennoVex.Services.Data.Services.Common
{
    internal class SupportGroupDataService : DataService<SupportGroup, SupportGroupData>, ISupportGroupDataService
    {
        protected new ISupportGroupRepository Repository
        {
            get { return (ISupportGroupRepository)base.Repository; }
        }

        public SupportGroupDataService(ISupportGroupRepository repository)
            :base(repository)
        {

        }

        public async Task<IList<SupportGroup>> GetAll(bool onlyUserSupport = false)
        {
            var list = await base.GetAll();
            // A null list from the base passes through as null rather than an empty list, and the
            // filter is skipped.
            if(list == null)
            {
                return null;
            }
            if (onlyUserSupport)
            {
                return list.Where(x => x.IsUserSupport).ToList();
            }
            // With onlyUserSupport false the list from the base is returned itself, without
            // building a new one.
            return list;
        }
    }
}
