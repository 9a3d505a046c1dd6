/*
 * Applies all style classes to one application, in a fixed order, by constructing each of them.
 */
using System;
using Xamarin.Forms;
using ZennoVex.Extensions;
using ZennoVex.Styles.StyleControls;

namespace ZennoVex.Styles
{
    public class StyleLoader
    {
        public static void Init(Application application = null)
        {
            try
            {
                // With no argument, the styles target Application.Current.
                if (application == null) application = Application.Current;
                new ColorStyle(application);
                new FontStyle(application);
                new LabelStyle(application);
                new ButtonStyle(application);
                new EditorStyle(application);
                new EntryStyle(application);
                new SearchBarStyle(application);
            }
            catch (Exception e)
            {
                e.TrackError();
            }
        }
    }
}
