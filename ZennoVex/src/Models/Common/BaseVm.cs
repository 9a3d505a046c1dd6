/*
 * Base for view models here; raises PropertyChanged with the caller's property name unless
 * notifications are switched off.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace ZennoVex.Models.Common
{
	public class BaseVm : INotifyPropertyChanged
	{
		public bool IsNotifyPropertyChangesEnabled = true;
		
        #region -- Public helpers --

		public virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            if (!IsNotifyPropertyChangesEnabled)
                return;
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

		public void OnAllPropertiesChanged()
		{
			// An empty name tells bindings that every property changed.
			OnPropertyChanged(string.Empty);
		}

		public event PropertyChangedEventHandler PropertyChanged;

		#endregion
	}
}
