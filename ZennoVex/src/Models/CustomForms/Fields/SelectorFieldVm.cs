/*
 * Choice field of a custom form whose options are held in SelectorItems, in single- or
 * multi-select mode. The answer is stored as the checked items' ids joined by commas: Value
 * produces that string and SetValueInternal restores the checks from it. User taps go through
 * SelectItem, which stamps the update time, toggles items according to the mode and then runs the
 * base submission check. Rule checks compare an expected id with the check state of the matching
 * option.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;
using ZennoVex.Resources;

namespace ZennoVex.Models.CustomForms.Fields
{
    public class SelectorFieldVm : BaseFieldVm
    {
        #region -- Fields --

        ObservableCollection<FieldSelectorVm> _selectorItems = new ObservableCollection<FieldSelectorVm>();

        #endregion

        #region -- Public properties --

        public ObservableCollection<FieldSelectorVm> SelectorItems
        {
            get => _selectorItems;
            set { _selectorItems = value; OnPropertyChanged(nameof(SelectorItems)); }
        }

        /// <summary>
        /// The hint shows while the field is enabled or has no options.
        /// </summary>
        public bool IsHintVisible => IsEnabled || SelectorItems?.Count == 0;

        public bool IsMultiSelect { get; set; }

        public string Help
        {
            get
            {
                // With a null list the comparison is still true, so the select text is returned;
                // only an empty list gives NoAnswer.
                if (SelectorItems?.Count != 0)
                    return IsMultiSelect ? AppStrings.SelectAllThatApply : AppStrings.SelectOne;
                return AppStrings.NoAnswer;
            }
        }

        /// <summary>
        /// Options with Ids 3 and 7 checked give "3,7"; nothing checked gives an empty string.
        /// </summary>
        public override string Value =>
            string.Join(",", SelectorItems.Where(x => x.IsChecked).Select(x => x.Id).ToArray());

        #endregion

        #region -- Public helpers --

        public void SelectItem(FieldSelectorVm item)
        {
            if (item == null)
                return;

            // The time is stamped in UTC before the toggle and the submission check run.
            UpdatedAt = DateTime.UtcNow;

            if (IsMultiSelect)
                MultiSelectItem(item);
            else
                SingleSelectItem(item);

            CheckForSubmission();
        }

        #endregion

        #region -- Private helpers --

        private void SingleSelectItem(FieldSelectorVm item)
        {
            // Tapping the option that is already checked clears it, so a single-select field can
            // end up with nothing checked.
            if (item.IsChecked)
            {
                item.IsChecked = false;
                return;
            }

            // Clears every other option so that exactly one stays checked.
            foreach (var itm in SelectorItems)
                itm.IsChecked = false;

            item.IsChecked = true;
        }

        private void MultiSelectItem(FieldSelectorVm item)
        {
            item.IsChecked = !item.IsChecked;
        }

        #endregion

        #region -- Overrides --

        public override void SetValueInternal(string value)
        {
            // Each part is matched exactly against Id.ToString() and unknown ids are ignored; a
            // null value just clears all checks.
            var ids = value?.Split(',');

            FieldSelectorVm defItem = null;

            foreach (var item in SelectorItems)
            {
                item.IsChecked = false;
                // If several items are marked as default, the last one is kept.
                if (item.IsDefault == true)
                    defItem = item;
            }

            if (ids != null)
                foreach (var item in ids)
                {
                    var selectedItem = SelectorItems.FirstOrDefault(x => x.Id.ToString() == item);
                    if (selectedItem != null)
                        selectedItem.IsChecked = true;
                }

            // The default option is applied only when nothing matched and the form has not been
            // submitted.
            if (!SelectorItems.Any(x => x.IsChecked) && !IsSubmitted && defItem != null)
                defItem.IsChecked = true;
        }

        public override bool IsAnswered()
        {
            // Optional fields count as answered even with nothing checked.
            if (IsRequired)
                return SelectorItems.Any(x => x.IsChecked);
            else
                return true;
        }

        protected override bool IsRuleMatch(string expectedFieldValue)
        {
            // An empty expected value, or an id with no matching option, makes both this check and
            // IsRuleNotMatch return false.
            if (string.IsNullOrEmpty(expectedFieldValue))
                return false;
            var selectItem = SelectorItems.FirstOrDefault(x => x.Id.ToString() == expectedFieldValue);
            if (selectItem == null)
                return false;
            return selectItem.IsChecked;
        }

        protected override bool IsRuleNotMatch(string expectedFieldValue)
        {
            if (string.IsNullOrEmpty(expectedFieldValue))
                return false;
            var selectItem = SelectorItems.FirstOrDefault(x => x.Id.ToString() == expectedFieldValue);
            if (selectItem == null)
                return false;
            return !selectItem.IsChecked;
        }

        protected override bool IsRuleContains(string expectedFieldValue)
        {
            // For a selector, containing an id means that option is checked.
            return IsRuleMatch(expectedFieldValue);
        }

        protected override bool IsRuleNotContains(string expectedFieldValue)
        {
            return IsRuleNotMatch(expectedFieldValue);
        }

        #endregion
    }
}
