/*
 * A bindable menu entry whose Title and IconSource strings raise a property-change notification on
 * every assignment, even an unchanged value. TargetType is a plain Type reference with no
 * notification.
 */
using System;
using ZennoVex.Helpers;

namespace ZennoVex.ViewModels.MainPage
{
    public class SidebarMenuItem : AutomatableDataItem
    {
        private string _title = string.Empty;
        public string Title
        {
            get => _title;
            set
            {
                _title = value;
                OnPropertyChanged();
            }
        }

        private string _iconSource = string.Empty;
        public string IconSource
        {
            get => _iconSource;
            set
            {
                _iconSource = value;
                OnPropertyChanged();
            }
        }
        
        public Type TargetType { get; set; }
    }
}
