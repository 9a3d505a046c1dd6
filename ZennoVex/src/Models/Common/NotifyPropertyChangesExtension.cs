using System;
using System.Linq;

namespace ZennoVex.Models.Common
{
    public static class NotifyPropertyChangesExtension
    {
        /// <summary>
        /// Extension to infra level BaseVm to redeliver the fromProperties property changes to toProperty names.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="toPropertyName"></param>
        /// <param name="fromProperties"></param>
        public static void RedeliverPropertyChanges(this BaseVm sender, string toPropertyName,
            params string[] fromProperties)
        {
            // The handler is never removed, so sender keeps it for its whole lifetime.
            sender.PropertyChanged += (o, args) =>
            {
                if (fromProperties.Contains(args.PropertyName))
                    sender.OnPropertyChanged(toPropertyName);
            };
        }

        /// <summary>
        /// Extension to infra level BaseVm to redeliver the fromProperties property changes to toProperty names.
        /// </summary>
        /// <param name="fromVm">Properties changes for this view model will be handled</param>
        /// <param name="toVm">Properties changes will occur in this view model</param>
        /// <param name="toPropertyName">Properties changes (plus fromProperties names) will occur in this view model</param>
        /// <param name="fromProperties"></param>
        public static void RedeliverPropertyChanges(this BaseVm fromVm, BaseVm toVm, string toPropertyName,
            params string[] fromProperties)
        {
            // fromVm keeps a reference to toVm through this handler for as long as fromVm lives.
            fromVm.PropertyChanged += (o, args) =>
            {
                if (fromProperties.Contains(args.PropertyName))
                    toVm.OnPropertyChanged(toPropertyName);
            };
        }
    }
}
