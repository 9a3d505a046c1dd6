/*
 * Offers one sort option per value of the enum T, each with an Order. FromEnum builds the full
 * list with no order chosen. Id round-trips through the ordinal of the enum value.
 */
using System.Collections.Generic;
using ZennoVex.Extensions;
using ZennoVex.Resources;
using ZennoVex.Services.App.Models.Common;

namespace ZennoVex.Models.Common
{
    public class SortingVm<T> : IdVm where T : struct
    {
        /// <summary>
        /// T must be an enum type, because Enum.GetValues throws ArgumentException otherwise.
        /// Options are listed in the order that GetValues returns.
        /// </summary>
        public static IList<SortingVm<T>> FromEnum()
        {
            var list = new List<SortingVm<T>>();

            foreach (var type in System.Enum.GetValues(typeof(T)))
            {
                list.Add(new SortingVm<T>
                {
                    Order = Order.None,
                    SortType = (T)type
                });
            }

            return list;
        }

        private Order _order;

        public Order Order
        {
            get => _order;

            set
            {
                // IsAsc and IsDesc are computed from Order, so both are announced whenever Order
                // changes.
                _order = value;

                OnPropertyChanged(nameof(Order));
                OnPropertyChanged(nameof(IsAsc));
                OnPropertyChanged(nameof(IsDesc));
            }
        }

        private T _sortType;

        public T SortType
        {
            get => _sortType;

            set
            {
                _sortType = value;

                OnPropertyChanged(nameof(SortType));
            }
        }

        public bool IsAsc => Order == Order.Ascending;

        public bool IsDesc => Order == Order.Descending;

        public override string Id
        {
            // Id is the enum's ordinal as text, and the setter parses that text back through
            // ConvertToEnum.
            get => SortType.Ordinal().ToString();
            set => SortType = EnumExtensions.ConvertToEnum<T>(value);
        }
    }
}
