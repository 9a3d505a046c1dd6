/*
 * Handles taps on items in a selector field's list. For a Yes/No field that requires a quick task,
 * tapping the unchecked item with Id 2 does not select it directly. Instead the handler finds the
 * enclosing CustomFormsViewModel and passes it the field's view model together with a deferred
 * selection. Every other tap selects the item at once.
 */
using System;
using ZennoVex.Extensions;
using ZennoVex.ViewModels.BaseViewModels;
using ZennoVex.ViewModels.CustomForms.Viewer;
using ZennoVex.Models.CustomForms.Fields;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.CustomForms.Viewer.Fields
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SelectorField : ViewCell
	{
		public SelectorField ()
		{
			InitializeComponent();
		}

		void ListView_OnItemSelected(object sender, ItemTappedEventArgs itemTappedEventArgs)
		{
			try
			{
				if ((sender as View)?.BindingContext is SelectorFieldVm vm)
				{
					if (itemTappedEventArgs.Item is FieldSelectorVm selectedItem)
					{
						if (vm.FieldType == FieldTypeVm.YesNo 
						    && vm.IsRequireQuickTask 
						    && selectedItem.Id == 2L 
						    && !selectedItem.IsChecked)
						{
							var parent =  (sender as View)?.Parent;
							BaseViewModel vmParent = parent?.BindingContext as BaseViewModel;
							// Walks up the parents until a binding context is a
							// CustomFormsViewModel; if none is found, nothing runs and the item
							// stays unselected.
							while (parent != null && !(vmParent is CustomFormsViewModel))
							{
								parent = parent?.Parent;
								vmParent = parent?.BindingContext as BaseViewModel;
							}
							
							// Wrapping the selection lets the parent's command decide whether and
							// when to apply it.
							var action = new Action(() =>
							{
								vm.SelectItem(selectedItem);
							});
							Tuple<SelectorFieldVm, Action> tuple = new Tuple<SelectorFieldVm, Action>(vm, action);
							(vmParent as CustomFormsViewModel)?.AddTaskYesNoRequireCommand.Execute(tuple);
						}
						else
						{
							vm.SelectItem(selectedItem);
						}
					}
				}
			}
			catch (Exception ex)
			{
				// Errors are reported and swallowed, so a failed tap leaves the selection
				// unchanged.
				ex.TrackError();
			}
		}
	}
}
