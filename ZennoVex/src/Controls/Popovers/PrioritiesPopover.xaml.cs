/*
 * Shows a popover of priority options and keeps one marked as selected. Choosing an entry through
 * PrioritySelectedCommand writes its value to SelectedItem, whose change callback walks Priorities
 * and sets IsSelected on each entry whose Value matches, clearing it on the rest.
 */
using System.Collections.Generic;
using System.Windows.Input;
using Xamls = Xamarin.Forms.Xaml;
using System.IO;
using System.Collections;
using ZennoVex.Models.Tasks;
using ZennoVex.Helpers;
using ZennoVex.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace ZennoVex.Controls.Popovers
{
    public partial class PrioritiesPopover : PopoverOverlay
    {
        /// <summary>
        /// Defaults to PriorityVm.Normal and binds two-way, so a pick made in the popover flows
        /// back to the bound source.
        /// </summary>
        public static readonly BindableProperty SelectedItemProperty
            = BindableProperty.Create(nameof(SelectedItem), typeof(PriorityVm), typeof(PrioritiesPopover), PriorityVm.Normal, BindingMode.TwoWay, null, OnSelectedPropretyChanged);

        /// <summary>
        /// Runs only when SelectedItem changes to a non-null PriorityVm; a null value leaves the
        /// existing IsSelected flags untouched.
        /// </summary>
        private static void OnSelectedPropretyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (newValue is PriorityVm vm)
            {
                if (bindable is PrioritiesPopover popov)
                {
                    foreach (var priority in popov.Priorities)
                    {
                        priority.IsSelected = priority.Value == vm;
                    }
                }
            }
        }

        public static readonly BindableProperty PrioritiesProperty
            = BindableProperty.Create(nameof(Priorities), typeof(IList<PriorityDescriptionVm>), typeof(PrioritiesPopover), new List<PriorityDescriptionVm>(), BindingMode.OneWay);

        public PrioritiesPopover()
        {
            InitializeComponent();

            CornerRadius = 6;
        }

        public PriorityVm SelectedItem
        {
            get => (PriorityVm)GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        public IList<PriorityDescriptionVm> Priorities
        {
            get => (IList<PriorityDescriptionVm>)GetValue(PrioritiesProperty);
            set => SetValue(PrioritiesProperty, value);
        }

        public ICommand PrioritySelectedCommand => new LockedCommand(OnPropertySelected);

        private void OnPropertySelected(object obj)
        {
            // Arguments that are not a PriorityDescriptionVm, including null, are ignored and the
            // selection stays as it was.
            if (obj is PriorityDescriptionVm vm)
            {
                SelectedItem = vm.Value;
            }
        }
    }
}
