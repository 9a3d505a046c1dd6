/*
 * Loads the users of one distributed task for a selector that searches locally. The call
 * parameters are ignored.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Splat;
using ZennoVex.Modules.TaskModule;
using ZennoVex.Models.Common;
using ZennoVex.ViewModels.Popups.Selectors.Models;

namespace ZennoVex.ViewModels.Popups.Selectors.DataProvider.Distributed
{
    public class DistributedTaskUsersDataProvider : LocalSearchDataProvider
    {
        /// <summary>
        /// When this is null, ToString gives an empty string, and that empty Id is what gets sent.
        /// </summary>
        private readonly long? _taskId;

        public override LoadData LoadDataDelegate => LoadData;

        public override INameDataVm DefaultValue => null;

        public DistributedTaskUsersDataProvider(long? id = null)
        {
            _taskId = id;
        }

        public async Task<IEnumerable<INameDataVm>> LoadData(params object[] apiCallParams)
        {
            var response = await Locator.Current.GetService<ITaskModule>()
                .GetDistributedTaskUsers(_taskId.ToString(), "");
            // Null when the response or its Data is null; otherwise each user DTO is wrapped in a
            // UserVm.
            return response?.Data?.Select(userDto => new UserVm(userDto)).ToList();
        }
    }
}
