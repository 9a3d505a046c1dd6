/*
 * Shows a user's name or icon depending on the binding's target type, with fallbacks for a missing
 * user.
 */
using System;
using System.Globalization;
using ZennoVex.Models.Common;
using ZennoVex.Resources;
using Xamarin.Forms;
namespace ZennoVex.Converters
{
    public class UserConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var userVM = value as UserVm;

            if (targetType == typeof(string))
            {
                // A null user, a value that is not a UserVm, or an empty name all read as
                // AppStrings.Unassigned.
                if (string.IsNullOrEmpty(userVM?.Name))
                {
                    return AppStrings.Unassigned;
                }
                return userVM.Name;
            }
            
            if (targetType == typeof(ImageSource))
            {
                // A missing user or a null icon gives UserVm.DefaultIcon. Any other target type
                // gets null.
                return userVM?.Icon ?? UserVm.DefaultIcon;
            }

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
