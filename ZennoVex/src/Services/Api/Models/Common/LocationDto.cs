namespace ZennoVex.Services.Api.Models.Common
{
    /// <summary>
    /// The location as the services send it; the shape is ZennoVexApiModelsLocationModel.
    /// </summary>
    public class LocationDto : ZennoVexApiModelsLocationModel
    {
    }
}
