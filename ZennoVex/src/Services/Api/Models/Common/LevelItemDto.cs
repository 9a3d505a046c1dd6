namespace ZennoVex.Services.Api.Models.Common
{
    /// <summary>
    /// The level of a role; the same fields as LevelShortDto.
    /// </summary>
    public class LevelItemDto : LevelShortDto
    {
    }
}
