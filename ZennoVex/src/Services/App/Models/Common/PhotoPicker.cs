namespace ZennoVex.Services.App.Models.Common
{
}
