/*
 * Starts a 250 ms rotation to the absolute angle in Rotation without awaiting it.
 */
using Xamarin.Forms;

namespace ZennoVex.TriggerActions
{
    public class RotateTriggerAction : TriggerAction<VisualElement>
    {
        public int Rotation { get; set; }

        protected override void Invoke(VisualElement visual)
        {
            visual.RotateTo(Rotation, 250);
        }
    }
}
