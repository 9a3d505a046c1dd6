/*
 * Shadow edge choices with explicit values: None 0, Top 1, Bottom 2.
 */
namespace ZennoVex.CustomViews
{
    public enum ShadowDrop
    {
        None = 0,
        Top = 1,
        Bottom = 2
    }
}
