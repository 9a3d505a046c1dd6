/*
 * Draws an arc of CircleAngle degrees, clockwise from twelve o'clock, inside the largest square
 * centered in the view. With a positive BorderWidth it is an outline of that width; otherwise it
 * is filled or drawn as a 1 dp stroke, depending on IsFill. It repaints when radius, color, border
 * or angle change.
 */
using System.ComponentModel;
using Android.Content;
using Android.Graphics;
using ZennoVex.Controls.DrawingControls;
using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.ExportRenderer(typeof(ZennoVex.Controls.DrawingControls.CircleShape), typeof(ZennoVex.Droid.CustomRenderers.DrawingControls.CircleShapeRenderer))]
namespace ZennoVex.Droid.CustomRenderers.DrawingControls {
	public class CircleShapeRenderer : VisualElementRenderer<CircleShape> {
		public CircleShapeRenderer(Context context) : base(context) {
			SetWillNotDraw(false);
		}

		protected override void OnElementChanged(ElementChangedEventArgs<CircleShape> e) {
			base.OnElementChanged(e);
			Invalidate();
		}

		protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e) {
			base.OnElementPropertyChanged(sender, e);
			if (e.PropertyName == CircleShape.CircleRadiusProperty.PropertyName || e.PropertyName == CircleShape.ShapeColorProperty.PropertyName || e.PropertyName == CircleShape.BorderWidthProperty.PropertyName || e.PropertyName == CircleShape.CircleAngleProperty.PropertyName) {
				Invalidate();
			}
		}

		protected override void OnDraw(Android.Graphics.Canvas canvas) {
			if (Width < 0 || Height < 0) {
				return;
			}
			CircleShape circleShape = Element;
			Path circlePath = new Path();
			float startAngle = -90;
			float sweepAngle = (float)circleShape.CircleAngle;
			// Half the stroke width in px, used to inset the arc bounds so a thick border stays
			// inside the square.
			float border = (float)circleShape.BorderWidth * Resources.DisplayMetrics.Density / 2;
			// Square side and offset: 300 by 200 px gives side 200 at left 50, and 200 by 300 px
			// gives side 200 at top 50.
			int width = Height;
			float left = (Width - Height) / 2f;
			int top = 0;
			if ((Height - Width) > 0) {
				width = Width;
				left = 0;
				top = (Height - Width) / 2;
			}

			circlePath.AddArc(left + border, top + border, width + left - border, width + top - border, startAngle, sweepAngle);
			Paint paint = new Paint() { AntiAlias = true, StrokeWidth = Resources.DisplayMetrics.Density };
			// A positive BorderWidth always strokes and ignores IsFill.
			if (circleShape.BorderWidth > 0) {
				paint.SetStyle(Paint.Style.Stroke);
				paint.StrokeWidth = (float)circleShape.BorderWidth * Resources.DisplayMetrics.Density;
			} else {
				paint.SetStyle(circleShape.IsFill ? Paint.Style.FillAndStroke : Paint.Style.Stroke);
			}
			paint.Color = circleShape.ShapeColor.ToAndroid();
			canvas.DrawPath(circlePath, paint);
			paint.Dispose();
			circlePath.Dispose();
		}
	}
}
