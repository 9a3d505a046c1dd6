    /*
     * Groups the drop-down controls declared in the XAML for the advanced part of a task create or
     * edit screen and lets the hosting page refresh them. The host calls its public methods to
     * re-measure, resize or attach a scroll view to specific drop-downs, and a tapped item handler
     * resizes one of them.
     */
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    using ZennoVex.Controls.DropDownControl;
    using Xamarin.Essentials;
    using Syncfusion.SfCarousel.XForms;
    using ZennoVex.Models;
    using ZennoVex.Helpers;

namespace ZennoVex.Views.Tasks.CreateEdit.Fragments
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AdvancedFragment : ContentView
    {
        public AdvancedFragment()
        {
            // The drop-down fields are only set once this runs, so every later method depends on
            // it.
            InitializeComponent();
        }

        #region - - - - - - Methods - - - - - -

        /// <summary>
        /// Subtask update
        /// </summary>
        /// <param name="fitUpdate"></param>
        public void SubtaskUpdate(bool fitUpdate = false)
        {
            SubtasksDropDown.InvalidateMeasurement(false);
            // With the default of false, the subtasks drop-down is only re-measured and no
            // scrolling is requested.
            if (fitUpdate)
            {
                SubtasksDropDown.FitInScroll(DropDownScrollFitPosition.Bottom);
            }
        }

        /// <summary>
        /// DropDown for force update
        /// </summary>
        public void DropDownForceUpdateSize()
        {
            OtherDetailsDropDown.ForceUpdateSize();
            NotifyDropDown.ForceUpdateSize();
        }

        /// <summary>
        /// DropDown set AnchorScroll
        /// </summary>
        /// <param name="scrollView"></param>
        public void DropDownSetAnchorScroll(Xamarin.Forms.ScrollView scrollView)
        {
            // All three drop-downs are pointed at the same scroll view passed in by the host.
            SubtasksDropDown.ScrollAnchor = scrollView;
            RequirementsDropDown.ScrollAnchor = scrollView;
            OwnerAndLocationDropDown.ScrollAnchor = scrollView;
        }

        #endregion

        #region - - - - - - Event - - - - - -

        /// <summary>
        /// The tapped item's data is not used; any tap just triggers a resize of the other-details
        /// drop-down.
        /// </summary>
        private void HelpTicket_OnTapped(object sender, Xamarin.Forms.ItemTappedEventArgs e)
        {
            OtherDetailsDropDown.ForceUpdateSize();
        }

        #endregion
    }
}
