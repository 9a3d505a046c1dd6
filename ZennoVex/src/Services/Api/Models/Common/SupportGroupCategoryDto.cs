namespace ZennoVex.Services.Api.Models.Common
{
    /// <summary>
    /// The support group category as the services send it; the shape is
    /// ZennoVexApiModelsCommonSupportGroupCategoryModel.
    /// </summary>
    public class SupportGroupCategoryDto : ZennoVexApiModelsCommonSupportGroupCategoryModel
    {
    }
}
