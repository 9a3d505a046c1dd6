/*
 * Holds one search filter option with its values and keeps their marked state consistent with the
 * option's type. ToggleValue and SetValues change the marks and then announce ValueText, which is
 * recomputed into a summary string on every read.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ZennoVex.Resources;

namespace ZennoVex.Models.ElasticSearch
{
    public class ElasticSearchOptionVm : Common.IdVm
    {
        private bool _isExpanded;

        public string Title { get; set; }

        public string ValueText => GetValueText();

        public bool IsExpanded
        {
            get => _isExpanded;
            set
            {
                _isExpanded = value;
                OnPropertyChanged(nameof(IsExpanded));
            }
        }

        public ObservableCollection<ElasticSearchOptionValueVm> Values { get; set; } = new ObservableCollection<ElasticSearchOptionValueVm>();

        public ElasticSearchOptionTypesVm OptionType { get; set; }

        private string GetValueText()
        {
            // For multi-select, all values marked gives the All text, none marked gives "-", and
            // otherwise the marked names are joined by commas; for example, A and C marked out of
            // A, B and C gives "A, C". With an empty Values, the first test already passes, so All
            // is returned.
            if (OptionType == ElasticSearchOptionTypesVm.MultiSelect)
            {
                if (Values.All(x => x.IsMarked))
                    return AppStrings.All;
                if (Values.All(x => !x.IsMarked))
                    return "-";
                return string.Join(", ", Values.Where(x => x.IsMarked).Select(x => x.Name).ToArray());
            }
            // Single-select shows the first marked name, or "-" if none is marked; a date-range
            // option always shows "-" here.
            if (OptionType == ElasticSearchOptionTypesVm.SingleSelect)
                return Values?.FirstOrDefault(x => x.IsMarked)?.Name ?? "-";
            return "-";
        }

        public void ToggleValue(ElasticSearchOptionValueVm value)
        {
            if (value == null || Values == null || Values.Count == 0)
                return;
            // Single-select marks only the item whose Id matches and collapses the option;
            // multi-select flips just the given value.
            if (OptionType == ElasticSearchOptionTypesVm.SingleSelect)
            {
                foreach (var item in Values)
                    item.IsMarked = item.Id == value.Id;

                IsExpanded = false;
            }
            else if (OptionType == ElasticSearchOptionTypesVm.MultiSelect)
            {
                value.IsMarked = !value.IsMarked;
            }
            // ValueText has no setter of its own, so this call is what makes bound summaries
            // re-read it.
            OnPropertyChanged(nameof(ValueText));
        }

        public void SetValues(List<string> valueIds)
        {
            // A null or empty id list returns early without clearing the existing marks. Otherwise
            // every mark is cleared first, then each id found in Values is marked, and unknown ids
            // are skipped.
            if (Values == null || Values.Count == 0 || valueIds == null || valueIds.Count == 0)
                return;
            foreach (var item in Values)
                item.IsMarked = false;
            foreach (string id in valueIds)
            {
                var val = Values.FirstOrDefault(x => x.Id == id);
                if (val != null)
                    val.IsMarked = true;
            }
            OnPropertyChanged(nameof(ValueText));
        }

        public bool IsLocation()
        {
            return this.Id == "distLocationIds" || this.Id == "preDistLocationIds";
        }
    }
}
