/*
 * Chooses which view a chips list shows for each item. The constructor builds a fixed set of
 * DataTemplates once and reuses them for every item. OnSelectTemplate then checks the item's
 * runtime type in a fixed order and returns one of those templates. The three tag templates bind
 * the view's disabled state to the item's IsSettingsDeactivated and its text to the item's Name.
 */
using Xamarin.Forms;

namespace ZennoVex.Controls.ChipsView
{
    public class ChipsItemTemplateSelector : DataTemplateSelector
    {
        private readonly DataTemplate _simpleLabel;
        private readonly DataTemplate _chipsIconTagItem;
        private readonly DataTemplate _chipsRoundIconTagItem;
        private readonly DataTemplate _chipsTagItem;
        private readonly DataTemplate _chipsAction;

        public ChipsItemTemplateSelector()
        {
            _simpleLabel = new DataTemplate(typeof(ItemTemplates.SmallTitleView));
            
            _chipsIconTagItem = new DataTemplate(typeof(Templates.Chips.ChipsSmallIconTagView));
            // Bindings added to a DataTemplate are applied to each view it creates, and their
            // paths resolve against the item that becomes that view's binding context.
            _chipsIconTagItem.Bindings.Add(GradientContentView.GradientContentView.IsDisabledProperty, new Binding("IsSettingsDeactivated"));
            _chipsIconTagItem.Bindings.Add(Templates.Chips.ChipsSmallIconTagView.TextProperty, new Binding("Name"));

            _chipsRoundIconTagItem = new DataTemplate(typeof(Templates.Chips.ChipsRoundIconTagView));
            _chipsRoundIconTagItem.Bindings.Add(GradientContentView.GradientContentView.IsDisabledProperty, new Binding("IsSettingsDeactivated"));
            _chipsRoundIconTagItem.Bindings.Add(Templates.Chips.ChipsRoundIconTagView.TextProperty, new Binding("Name"));

            _chipsTagItem = new DataTemplate(typeof(Templates.Chips.ChipsTagView));
            _chipsTagItem.Bindings.Add(GradientContentView.GradientContentView.IsDisabledProperty, new Binding("IsSettingsDeactivated"));
            _chipsTagItem.Bindings.Add(Templates.Chips.ChipsTagView.TextProperty, new Binding("Name"));

            _chipsAction = new DataTemplate(typeof(ItemTemplates.AddMoreView));
        }

        /// <summary>
        /// The order of the checks matters, because the first match wins. An item that implements
        /// both INameRoundIconDataItem and INameIconDataItem gets the round template.
        /// </summary>
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            if (item is Models.ChipsAddMoreItem) return _chipsAction;

            if (item is Models.ChipsLabelItem) return _simpleLabel;

            if (item is ViewModels.Popups.Selectors.Models.INameRoundIconDataItem) return _chipsRoundIconTagItem;

            if (item is ViewModels.Popups.Selectors.Models.INameIconDataItem) return _chipsIconTagItem;

            if (item is ViewModels.Popups.Selectors.Models.INameDataVm) return _chipsTagItem;

            // Any other item type matches none of the checks and gets null, so no template is
            // chosen for it.
            return null;

        }
    }
}
