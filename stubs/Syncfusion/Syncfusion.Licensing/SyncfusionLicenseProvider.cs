// Stand-in for Syncfusion's licence registration: the call the app makes, doing nothing more.
namespace Syncfusion.Licensing
{
    public static class SyncfusionLicenseProvider
    {
        public static void RegisterLicense(string licenseKey)
        {
        }
    }
}
