/*
 * View-model base holding an automation id and name for items; each setter stores the value and
 * raises a property change even when the value is unchanged.
 */
using ZennoVex.Models.Common;

namespace ZennoVex.Helpers
{
    public class AutomatableDataItem : BaseVm
    {
        private string _automationId;
        private string _automationname;


        public string ItemAutomationId
        {
            get => _automationId; 
            set
            {
                _automationId = value;
                OnPropertyChanged();
            }
        }
        public string ItemAutomationName
        {
            get => _automationname; 
            set
            {
                _automationname = value;
                OnPropertyChanged();
            }
        }
    }
}
