namespace ZennoVex.Services.Api.Models.Common
{
    /// <summary>
    /// The task category as the services send it; the shape is ZennoVexCommonTasksTaskTypeDto.
    /// </summary>
    public class TaskCategoryDto : ZennoVexCommonTasksTaskTypeDto
    {
    }
}
