/*
 * A settings record holding a single ParamValue string on top of Entity.
 */
namespace ZennoVex.Services.App.Models.Settings
{
    public class KeyValue : Entity
    {
        public string ParamValue { get; set; }
    }
}
