/*
 * Adds no members and has an empty constructor, so all its behaviour comes from
 * StoreVisitTasksViewModel, which it inherits.
 */
using Realms;
using ZennoVex.Helpers;
using ZennoVex.Models.Tasks;
using ZennoVex.Models.Tasks.Requirements;
using ZennoVex.Resources;
using ZennoVex.Services.App.Models.Tasks;
using ZennoVex.Services.App.Services.StoreVisits;
using ZennoVex.Services.App.Services.Tasks;
using Xamarin.Forms;

namespace ZennoVex.ViewModels.StoreVisits.Tasks
{
    public class StoreVisitQuestionTasksViewModel : StoreVisitTasksViewModel
    {
        #region --Constructor--
        public StoreVisitQuestionTasksViewModel()
        {
            
        }

        #endregion
    }
}
