/*
 * Declares asynchronous access to custom form types: fetching a list of CustomFormTypeVm and
 * saving one, and each call takes an optional cancellation token.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ZennoVex.Models.CustomForms;

namespace ZennoVex.Modules.CustomFormsModule
{
    public interface ICustomFormsModule
    {
        Task<IList<CustomFormTypeVm>> GetCustomFormTasks(CancellationToken cancellationToken = default);

        Task<CustomFormTypeVm> Save(CustomFormTypeVm customFormTypeVm, CancellationToken cancellationToken = default);
    }
}
