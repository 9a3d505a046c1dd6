/*
 * An empty TableView subclass that adds no behavior.
 */
using Xamarin.Forms;

namespace ZennoVex.Controls.TableViewExtended
{
    public class TableViewExtended : TableView
    {
        public TableViewExtended()
        {
        }
    }
}
