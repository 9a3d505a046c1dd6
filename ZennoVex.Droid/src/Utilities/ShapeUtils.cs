/*
 * Builds button backgrounds in code. GenerateDrawable makes three rounded, stroked shapes for the
 * normal, pressed and focused looks, and GenerateSelector combines them into a StateListDrawable.
 * The focused shape uses the normal color passed through UiUtils.Saturate at 0.3.
 */
using Android.Graphics.Drawables;
using Android.Graphics;

namespace ZennoVex.Droid.Utilities
{
    public static class ShapeUtils
    {
        private static Drawable GenerateSelector(Drawable normal, Drawable pressed, Drawable focused)
        {
            var drawable = new StateListDrawable();
            // A StateListDrawable uses the first entry whose states match. The entry that requires
            // not pressed, not focused and not selected must therefore come first. A view that is
            // only selected falls through to the last entry and looks normal.
            drawable.AddState(new[] { -Android.Resource.Attribute.StatePressed, -Android.Resource.Attribute.StateFocused, -Android.Resource.Attribute.StateSelected }, normal);
            drawable.AddState(new[] { Android.Resource.Attribute.StatePressed }, pressed);
            drawable.AddState(new[] { Android.Resource.Attribute.StateFocused }, focused);
            drawable.AddState(new[] { Android.Resource.Attribute.StateSelected }, normal);
            return drawable;
        }

        private static Drawable GenerateShape(Color colorBg, Color colorStroke, int strokeThickness, float strokeRadius, bool isLeftRounded, bool isRightRounded)
        {
            var drawable = new GradientDrawable();
            drawable.SetColor((int)colorBg);
            drawable.SetStroke(strokeThickness, colorStroke);
            var leftRoundOptions = isLeftRounded ? strokeRadius : 0.0f;
            var rightRoundOptions = isRightRounded ? strokeRadius : 0.0f;
            // The radii are x,y pairs for top-left, top-right, bottom-right and bottom-left. The
            // left flag therefore rounds top-left and bottom-left, and the right flag rounds the
            // other two corners.
            drawable.SetCornerRadii(new float[] { leftRoundOptions, leftRoundOptions, rightRoundOptions, rightRoundOptions,
                rightRoundOptions, rightRoundOptions, leftRoundOptions, leftRoundOptions });
            return drawable;
        }

        public static Drawable GenerateDrawable(Color bgNormal, Color bgPressed, Color strokeColor, int strokeThickness, float strokeRadius, bool isLeftRounded, bool isRightRounded)
        {
            var shapeP = GenerateShape(bgPressed, strokeColor, strokeThickness, strokeRadius, isLeftRounded, isRightRounded);
            var shape = GenerateShape(bgNormal, strokeColor, strokeThickness, strokeRadius, isLeftRounded, isRightRounded);
            var shapeF = GenerateShape(UiUtils.Saturate(bgNormal, 0.3f), strokeColor, strokeThickness, strokeRadius, isLeftRounded, isRightRounded);
            return GenerateSelector(shape, shapeP, shapeF);
        }
    }
}
