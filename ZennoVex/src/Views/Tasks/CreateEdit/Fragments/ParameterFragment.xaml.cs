/*
 * Code-behind for a task parameter section: tapping a chip in the locations, users or departments
 * layout anchors the matching remove popover to that chip, and two chip views are exposed
 * read-only.
 */
using ZennoVex.Controls.Popovers;
using ZennoVex.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.Tasks.CreateEdit.Fragments
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ParameterFragment : ContentView
    {
        /// <summary>
        /// Set by outside code; the tap handlers use these without a null check, so each must be
        /// assigned before its chips are tapped.
        /// </summary>
        public SingleActionPopover LocationRemovePopup;
        public SingleActionPopover AssigneeRemovePopup;
        public SingleActionPopover DepartmentRemovePopup;

        public View? PriorityChips => PriorityChipsView;

        public View? DistributeChips => DistributeChipsView;

        public ParameterFragment()
        {
            InitializeComponent();
        }

        private void OnLocationsChipsLayoutpOnItemTapped(object sender, ItemTappedEventArgs args)
        {
            // Anchors to whichever chip the layout reports as selected when the tap is handled.
            LocationRemovePopup.AnchorView = LocationsChipsLayout.SelectedView;
        }

        private void OnUsersChipsLayoutpOnItemTapped(object sender, ItemTappedEventArgs args)
        {
            AssigneeRemovePopup.AnchorView = UsersChipsLayout.SelectedView;
        }

        private void OnDepartmentChipsLayoutpOnItemTapped(object sender, ItemTappedEventArgs e)
        {
            DepartmentRemovePopup.AnchorView = DepartmentsChipsLayout.SelectedView;
        }
    }
}
