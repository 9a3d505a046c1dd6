/*
 * Minimal name-only selector item without change notification, whose name can be set directly or
 * through the constructor.
 */
namespace ZennoVex.ViewModels.Popups.Selectors.Models
{
    public class SimpleNameDataItem : INameDataVm
    {
        public SimpleNameDataItem()
        {
        }

        public SimpleNameDataItem(string name)
        {
            this.Name = name;
        }

        public string Name { get; set; }
    }
}
