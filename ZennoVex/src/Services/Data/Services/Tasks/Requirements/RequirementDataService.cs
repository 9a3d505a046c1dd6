using System.Threading.Tasks;
using System.Collections.Generic;
using ZennoVex.Services.App.Models.Tasks.Requirements;
using ZennoVex.Services.Data.DataSet;
using ZennoVex.Services.Data.Models.Tasks.Requirements;
using ZennoVex.Services.Data.Repositories.Tasks.Requirements;
using ZennoVex.Services.Mappers;
using ZennoVex.Extensions;
using Xamarin.Forms.Internals;

namespace ZennoVex.Services.Data.Services.Tasks.Requirements
{
    // Define class RequirementDataService that inherits from DeferrableDataService<Requirement, RequirementData> and implements IRequirementDataService
    internal class RequirementDataService : DeferrableDataService<Requirement, RequirementData>, IRequirementDataService
    {
        // Define a data template that exposes all requirements with a given task id
        public DataSetTemplate RequirementsByTaskId => DefaultDataSetTemplate.CreateTemplateByAppendingLevels("TaskId");

        // Define constructor that takes IRequirementRepository as parameter and passes it to base class
        public RequirementDataService(IRequirementRepository repository) : base(repository)
        {
            // No further initialisation needed
        }

        // Define property Repository that returns the Repository property of base class as IRequirementRepository
        protected IRequirementRepository Repository => (IRequirementRepository)base.Repository;

        // Define method GetAllByTaskId that takes string taskId as parameter and returns Task<IList<Requirement>>
        public async Task<IList<Requirement>> GetAllByTaskId(string entityId)
        {
            // Call Repository.GetAllByTaskId with taskId and await the result
            var data = await Repository.GetAllByTaskId(entityId);

            // Map the result from IList<RequirementData> to IList<Requirement> using DataMapper and return it
            return DataMapper.Map<IList<RequirementData>, IList<Requirement>>(data);
        }

        // Define method ReplaceAll that takes IList<Requirement>, string taskId as parameters and returns Task<DataSetId>
        public async Task<DataSetId> ReplaceAll(IList<Requirement> entities, string entityId)
        {
            // Map the parameter to IList<RequirementData> using DataMapper and store it in a local variable
            IList<RequirementData> newData = DataMapper.Map<IList<Requirement>, IList<RequirementData>>(entities);

            // Assign parameter's taskId to each RequirementData's TaskId property using ForEach method
            newData.ForEach(requirement => requirement.TaskId = entityId);

            // Call Repository.GetAllByTaskId with taskId and store the current requirements in a local variable
            IList<RequirementData> currentData = await Repository.GetAllByTaskId(entityId);
            // The old rows build their part of the data set id before they are deleted, so removed
            // requirements are reported even when the list is replaced with an empty one.
            DataSetId dataSetId = GetDataSetId(currentData);

            // Old rows are read first so the repository can remove exactly this task's
            // requirements before it inserts the new ones.
            await Repository.ReplaceAll(currentData, newData);
            return dataSetId.Merge(GetDataSetId(newData));
        }
    }
}
