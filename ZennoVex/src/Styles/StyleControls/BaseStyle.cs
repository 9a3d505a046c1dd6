/*
 * Base for the style classes: it ensures the application has a ResourceDictionary, exposes it as
 * Resources, and calls the subclass's Load from the constructor.
 */
using Xamarin.Forms;

namespace ZennoVex.Styles.StyleControls
{
    public class BaseStyle
    {
        protected readonly Application _application;

        public BaseStyle(Application application)
        {
            _application = application;
            if (application.Resources == null)
            {
                application.Resources = new ResourceDictionary();
            }
          
            Resources = application.Resources;
            // Load is a virtual call made during construction, so a subclass override runs before
            // that subclass's constructor body and must not rely on state set there.
            Load();
        }

        protected ResourceDictionary Resources { get; private set; }

        protected virtual void Load()
        {
        }
    }
}
