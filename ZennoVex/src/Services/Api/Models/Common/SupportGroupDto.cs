namespace ZennoVex.Services.Api.Models.Common
{
    /// <summary>
    /// The support group as the services send it; the shape is ZennoVexApiModelsSupportGroupModel.
    /// </summary>
    public class SupportGroupDto : ZennoVexApiModelsSupportGroupModel
    {
    }
}
