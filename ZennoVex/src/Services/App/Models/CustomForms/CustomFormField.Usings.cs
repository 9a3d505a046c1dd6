using Newtonsoft.Json;
using ZennoVex.Extensions;
using ZennoVex.Services.App.Extensions;
using ZennoVex.Services.App.Models.Common;

namespace ZennoVex.Services.App.Models.CustomForms
{
}
