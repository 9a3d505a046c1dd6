/*
 * Reads managed app configuration values set by a device-management policy, through Android's
 * RestrictionsManager on the current activity. GetMdmParam converts a key's value to string, bool
 * or int, and IsMdmParamExist only checks whether the key is present. Both methods catch every
 * exception, report it through TrackError, and return default(T) or false.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using ZennoVex.Extensions;
using ZennoVex.Providers.Config;
using Debug = System.Diagnostics.Debug;

namespace ZennoVex.Droid.Providers.Config
{
    public class ConfigProvider : IConfigProvider
    {
        public T GetMdmParam<T>(string keyName)
        {
            try
            {
                var activity = Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity;
                var restrictionsManager = (RestrictionsManager)activity.GetSystemService(Context.RestrictionsService);

                // With no restrictions service there is nothing to read, so the caller gets
                // default(T): null for string, false for bool, 0 for int.
                if (restrictionsManager == null)
                    return default(T);

                var applicationRestrictions = restrictionsManager.ApplicationRestrictions;
                var restrictionEntries = restrictionsManager.GetManifestRestrictions(activity.PackageName);

                if (applicationRestrictions?.ContainsKey(keyName) == true)
                {
                    // Only string, bool and int are converted, so any other T, such as long, gets
                    // default(T) even when the key exists. A present key that holds null comes
                    // back as an empty string, not null.
                    if (typeof(T) == typeof(string))
                        return (T)(object)(applicationRestrictions.GetString(keyName) ?? string.Empty);
                    if (typeof(T) == typeof(bool))
                        return (T)(object)applicationRestrictions.GetBoolean(keyName);
                    if (typeof(T) == typeof(int))
                        return (T)(object)applicationRestrictions.GetInt(keyName);
                }
                return default(T);
            }
            catch (Exception exp)
            {
                exp.TrackError();
                return default(T);
            }
        }

        public bool IsMdmParamExist(string keyName)
        {
            // A blank or null key returns false before the system service is touched.
            if (string.IsNullOrWhiteSpace(keyName))
            { return false; }

            try
            {
                var activity = Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity;
                var restrictionsManager = (RestrictionsManager)activity.GetSystemService(Context.RestrictionsService);
                var applicationRestrictions = restrictionsManager.ApplicationRestrictions;

                return applicationRestrictions?.ContainsKey(keyName) == true;
            }
            catch (Exception exp)
            {
                exp.TrackError();
                return false;
            }
        }
    }
}
