/*
 * Data service for CorporateDepartment that leaves mapping and storage to the generic DataService
 * base and only re-exposes its repository as ICorporateDepartmentRepository.
 */
using AutoMapper;
using ZennoVex.Services.Data.Repositories;
using ZennoVex.Services.Data.Repositories.Common;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.Data.Models.Common;

namespace ZennoVex.Services.Data.Services.Common
{
    internal class CorporateDepartmentDataService
        : DataService<CorporateDepartment, CorporateDepartmentData>, ICorporateDepartmentDataService
    {
        protected new ICorporateDepartmentRepository Repository => (ICorporateDepartmentRepository)base.Repository;

        public CorporateDepartmentDataService(ICorporateDepartmentRepository repository) : base(repository)
        {
        }
    }
}
