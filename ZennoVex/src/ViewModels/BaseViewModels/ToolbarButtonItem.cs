/*
 * Bindable toolbar button with an image source and a tap action.
 */
using System.Windows.Input;
using ZennoVex.Helpers;

namespace ZennoVex.ViewModels.BaseViewModels
{
    public class ToolbarButtonItem : AutomatableDataItem
    {
        /// <summary>
        /// Built anew on each read; it calls OnTap when one is set.
        /// </summary>
        public ICommand TapCommand => new LockedCommand(() =>
        {
            OnTap?.Invoke();
        });

        public System.Action OnTap { get; set; }

        private string _source;

        public string Source
        {
            get => _source;
            set
            {
                _source = value;
                OnPropertyChanged();
            }
        }

    }
}
