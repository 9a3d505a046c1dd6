/*
 * Two camera sides: Rear, which is 0 and so the default, and Front.
 */
namespace ZennoVex.Controls.CameraViewControl
{
    public enum CameraSideView
    {
        Rear,
        Front
    }
}
