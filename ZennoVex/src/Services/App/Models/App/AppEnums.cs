namespace ZennoVex.Services.App.Models.App
{
}
