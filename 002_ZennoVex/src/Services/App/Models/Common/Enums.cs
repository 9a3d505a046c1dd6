using ZennoVex.Services.App.Misc;

namespace ZennoVex.Services.App.Models.Common
{
}
