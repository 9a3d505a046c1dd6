namespace ZennoVex.Controls.Popovers
{
    /// <summary>
    /// The popup host that Popup creates for its content.
    /// </summary>
    public class MultiPopupViewEx : MultiPopupView
    {
    }
}
