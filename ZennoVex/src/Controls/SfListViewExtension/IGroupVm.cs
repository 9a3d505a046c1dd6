/*
 * Read-only contract exposing a group's integer key and its name.
 */
namespace ZennoVex.Controls.SfListViewExtension
{
    public interface IGroupVm
    {
        int GroupKey { get; }

        string GroupName { get; }
    }
}
