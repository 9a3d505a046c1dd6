/*
 * Backs a debug screen whose commands clear the debug service's monitor history, force a garbage
 * collection, or append a snapshot of managed memory and object monitor entries to a bindable text
 * property. Each refresh adds to MonitorFullInfo instead of replacing it, so snapshots pile up
 * until the clear command empties both the service's monitors and the text.
 */
using System;
using System.Text;
using System.Windows.Input;
using ZennoVex.Services.Utilities.Debug;
using ZennoVex.ViewModels.BaseViewModels;
using Xamarin.Forms;

namespace ZennoVex.ViewModels.DebugMonitor
{
    public class DebugMonitorViewModel : BaseViewModel
    {
        private string _monitorFullInfo = string.Empty;

        /// <summary>
        /// Gets or sets monitor full info.
        /// </summary>
        public string MonitorFullInfo
        {
            get => _monitorFullInfo;
            set
            {
                _monitorFullInfo = value;
                OnPropertyChanged(nameof(MonitorFullInfo));
            }
        }

        /// <summary>
        /// Clear monitor history command.
        /// </summary>
        public ICommand ClearMonitorHistoryCommand
        {
            // A new Command wrapping the private method is built on every read of the property.
            get => new Command(ClearMonitorHistory);
        }

        /// <summary>
        /// Gc collect command.
        /// </summary>
        public ICommand GcCollectCommand
        {
            get => new Command(GcCollect);
        }

        /// <summary>
        /// Refresh info command.
        /// </summary>
        public ICommand RefreshInfoCommand
        {
            get => new Command(RefreshInfo);
        }

        /// <summary>
        /// Clear monitor history.
        /// </summary>
        private void ClearMonitorHistory()
        {
            DebugService.ClearMonitors();
            // The displayed text is emptied together with the service's monitors so the screen
            // does not keep showing entries that were just cleared.
            MonitorFullInfo = string.Empty;
        }

        /// <summary>
        /// Gc collect.
        /// </summary>
        private void GcCollect()
        {
            GC.Collect();
        }

        /// <summary>
        /// Refresh info.
        /// </summary>
        private void RefreshInfo()
        {
            var sb = new StringBuilder();

            // Passing false reads the heap size without forcing a collection first; for example
            // 5242880 bytes is shown as 5 mb.
            var totalMemory = GC.GetTotalMemory(false);
            sb.AppendLine($"TotalMemory: {totalMemory} ({(totalMemory / 1024f / 1024f)} mb)");

            sb.AppendLine($"ObjectMonitor count (unique): {DebugService.ObjectMonitor.ObjectDictionary.Count}");
            
            foreach (var item in DebugService.ObjectMonitor.ObjectDictionary)
            {
                sb.AppendLine($"{item.Key} - {item.Value}");
            }

            sb.AppendLine(@"---------------");
            sb.AppendLine();

            // Appending keeps earlier snapshots, and the dashed separator marks where each one
            // ends.
            MonitorFullInfo += sb.ToString();
        }
    }
}
