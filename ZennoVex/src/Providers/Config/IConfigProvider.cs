/*
 * Declares reading a typed MDM parameter by key name and checking whether that key exists.
 */
namespace ZennoVex.Providers.Config
{
    public interface IConfigProvider
    {
        T GetMdmParam<T>(string keyName);

        bool IsMdmParamExist(string keyName);
    }
}
