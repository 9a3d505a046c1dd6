using ZennoVex.Extensions;

namespace ZennoVex.Services.App.Models.Common
{
}
