namespace ZennoVex.Services.Api.Models.Common
{
    /// <summary>
    /// The level as the services send it; the shape is ZennoVexCommonLocationsLevelDto.
    /// </summary>
    public class LevelDto : ZennoVexCommonLocationsLevelDto
    {
    }
}
