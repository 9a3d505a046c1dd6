/*
 * Data service for DistributionDepartment that relies on the generic DataService base for all
 * behaviour, only re-exposing the repository under the IDistributionDepartmentRepository type.
 */
using AutoMapper;
using ZennoVex.Services.Data.Repositories;
using ZennoVex.Services.Data.Repositories.Common;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.Data.Models.Common;

namespace ZennoVex.Services.Data.Services.Common
{
    internal class DistributionDepartmentDataService :
        DataService<DistributionDepartment, DistributionDepartmentData>, IDistributionDepartmentDataService
    {
        protected new IDistributionDepartmentRepository Repository => (IDistributionDepartmentRepository)base.Repository;

        public DistributionDepartmentDataService(IDistributionDepartmentRepository repository)
            : base(repository)
        {
        }
    }
}
