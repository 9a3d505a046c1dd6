namespace ZennoVex.Services.Api.Models.Common
{
    /// <summary>
    /// The user as the services send it; the shape is ZennoVexCommonCoreUserDto.
    /// </summary>
    public class UserDto : ZennoVexCommonCoreUserDto
    {
    }
}
