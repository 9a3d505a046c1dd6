using System;

namespace ZennoVex.Controls.Popovers
{
    /// <summary>
    /// Title of a page shown as a modal popup: Title as given, or the AppStrings key TitleKey.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ModalHeaderAttribute : Attribute
    {
        public string Title { get; set; }

        public string TitleKey { get; set; }
    }
}
