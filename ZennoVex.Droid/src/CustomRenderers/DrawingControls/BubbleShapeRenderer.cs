/*
 * Draws a filled rounded rectangle with an optional pointer on its top or bottom edge, placed
 * horizontally by the Left, Center or Right flag of PointerPosition. OnDraw converts the element's
 * size from dp to pixels into widthShape and heightShape and shortens the body by the pointer
 * height on the pointer's side. It then traces the outline clockwise. AddBubblePointer splices the
 * pointer into that path and reads those two fields, so it is valid only when called from OnDraw
 * after they are set.
 */
using System.ComponentModel;
using Android.Content;
using Android.Graphics;
using ZennoVex.Controls.DrawingControls;
using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.ExportRenderer(typeof(ZennoVex.Controls.DrawingControls.BubbleShape), typeof(ZennoVex.Droid.CustomRenderers.DrawingControls.BubbleShapeRenderer))]
namespace ZennoVex.Droid.CustomRenderers.DrawingControls {
	public class BubbleShapeRenderer : VisualElementRenderer<BubbleShape> {
		private float widthShape = 0;
		private float heightShape = 0;
		public BubbleShapeRenderer(Context context) : base(context) {
			// View groups skip OnDraw by default; clearing WillNotDraw lets the custom outline
			// paint.
			SetWillNotDraw(false);
		}

		protected override void OnElementChanged(ElementChangedEventArgs<BubbleShape> e) {
			base.OnElementChanged(e);
			Invalidate();
		}

		protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e) {
			base.OnElementPropertyChanged(sender, e);
			// Only the corner radius, color and pointer position trigger a repaint here.
			if (e.PropertyName == BubbleShape.CornerRadiusProperty.PropertyName || e.PropertyName == BubbleShape.ShapeColorProperty.PropertyName || e.PropertyName == BubbleShape.PointerPositionProperty.PropertyName) {
				Invalidate();
			}
		}

		// Coordinates X and Y
		protected override void OnDraw(Android.Graphics.Canvas canvas) {
			if (Width < 0 || Height < 0) {
				return;
			}
			BubbleShape bubbleShape = Element;
			// Sizes come from the Forms element in dp and are scaled by density: 100 dp wide at
			// density 2 gives 200 px.
			widthShape = (float)bubbleShape.Width * Resources.DisplayMetrics.Density;
			heightShape = (float)bubbleShape.Height * Resources.DisplayMetrics.Density;
			float sizePointer = 12f * Resources.DisplayMetrics.Density;

			PointF origin = new PointF(0, 0);
			PointF upperRight = new PointF(widthShape, 0);
			PointF bottomRight = new PointF(widthShape, heightShape);
			PointF bottomLeft = new PointF(0, heightShape);
			// A Top flag moves the body's top edge down by the 12 dp pointer height; Top wins if
			// both Top and Bottom are set.
			if ((bubbleShape.PointerPosition & BubblePointerPosition.Top) != 0) {
				origin.Y += sizePointer;
				upperRight.Y += sizePointer;
			} else if ((bubbleShape.PointerPosition & BubblePointerPosition.Bottom) != 0) {
				bottomRight.Y -= sizePointer;
				bottomLeft.Y -= sizePointer;
			}

			float cornerRadiusDp = (float)bubbleShape.CornerRadius * Resources.DisplayMetrics.Density;
			Path bubblePath = new Path();

			// The first arc starts the outline at the top-left corner, and each ArcTo joins the
			// previous point with a straight line. As a result, a pointer inserted between corners
			// lies on the top edge heading right, or on the bottom edge heading left.
			bubblePath.AddArc(new RectF(origin.X, origin.Y, origin.X + (cornerRadiusDp * 2), origin.Y + (cornerRadiusDp * 2)), 180, 90);
			if ((bubbleShape.PointerPosition & BubblePointerPosition.Top) != 0)
				AddBubblePointer(ref bubblePath);
			bubblePath.ArcTo(new RectF(upperRight.X - (cornerRadiusDp * 2), upperRight.Y, upperRight.X, upperRight.Y + (cornerRadiusDp * 2)), 270, 90);
			bubblePath.ArcTo(new RectF(bottomRight.X - (cornerRadiusDp * 2), bottomRight.Y - (cornerRadiusDp * 2), bottomRight.X, bottomRight.Y), 0, 90);
			if ((bubbleShape.PointerPosition & BubblePointerPosition.Bottom) != 0)
				AddBubblePointer(ref bubblePath);
			bubblePath.ArcTo(new RectF(bottomLeft.X, bottomLeft.Y - (cornerRadiusDp * 2), bottomLeft.X + (cornerRadiusDp * 2), bottomLeft.Y), 90, 90);
			bubblePath.Close();

			Paint paint = new Paint() { AntiAlias = true, Color = bubbleShape.ShapeColor.ToAndroid(), StrokeWidth = 0 };
			paint.SetStyle(Paint.Style.FillAndStroke);
			canvas.DrawPath(bubblePath, paint);
			paint.Dispose();
			bubblePath.Dispose();
		}

		// Coordinates X and Y
		private void AddBubblePointer(ref Path bubblePath) {
			BubbleShape bubbleShape = Element;

			float pointerSize = 4 * Resources.DisplayMetrics.Density;      
			float pointerOffset = 20 * Resources.DisplayMetrics.Density;
			float pointerExcessLength = 14 * Resources.DisplayMetrics.Density;
			float pointerDisplacement = 12 * Resources.DisplayMetrics.Density;
			// Side of the square whose arc rounds the pointer tip: twice pointerSize, so 8 dp.
			float pointerRotation = pointerSize * 2;

			RectF vertexPoint = new RectF(0, 0, 0, 0);
			float pointerRotateStart = 0;
			float pointerRotateAngle = 90;

			// Sets the tip square's left edge: 20 dp from the left, centered on the width, or
			// mirrored 20 dp from the right. At density 1, a 100 px width with Center gives 46, so
			// the square spans 46 to 54.
			if ((bubbleShape.PointerPosition & BubblePointerPosition.Left) != 0) {
				vertexPoint.Left = pointerOffset;
			} else if ((bubbleShape.PointerPosition & BubblePointerPosition.Center) != 0) {
				vertexPoint.Left = widthShape / 2 - pointerSize;
			} else if ((bubbleShape.PointerPosition & BubblePointerPosition.Right) != 0) {
				vertexPoint.Left = widthShape - pointerRotation - pointerOffset;
			}

			// For Top, the tip square sits at y 0 and its arc runs from 225 to 315 degrees, the
			// top of the circle. For Bottom, it sits at the bottom and runs from 45 to 135
			// degrees.
			if ((bubbleShape.PointerPosition & BubblePointerPosition.Top) != 0) {
				vertexPoint.Top = 0;
				pointerRotateStart = 225;
			} else if ((bubbleShape.PointerPosition & BubblePointerPosition.Bottom) != 0) {
				vertexPoint.Top = heightShape - pointerRotation;
				pointerRotateStart = 45;
			}

			vertexPoint.Right = vertexPoint.Left + pointerRotation;
			vertexPoint.Bottom = vertexPoint.Top + pointerRotation;

			RectF firstCorner = new RectF(vertexPoint);
			float firstCornerExcessAngle = 0;
			float firstCornerExcessDisplacement = 0;

			RectF secondCorner = new RectF(vertexPoint);
			float secondCornerExcessAngle = 0;
			float secondCornerExcessDisplacement = 0;

			// The base fillets are copies of the tip square moved 14 dp sideways and 4 dp toward
			// the body. At density 1, a top pointer's first fillet spans y 4 to 12, so its
			// 90-degree start point lies on the shifted top edge at 12. The negative 45-degree
			// sweeps curve the edge into the pointer's sides.
			if ((bubbleShape.PointerPosition & BubblePointerPosition.Top) != 0) {
				firstCorner.Left -= pointerExcessLength;
				firstCorner.Right -= pointerExcessLength;
				firstCorner.Top += pointerDisplacement - pointerRotation;
				firstCorner.Bottom += pointerDisplacement - pointerRotation;
				firstCornerExcessAngle = 90;
				firstCornerExcessDisplacement = -45;

				secondCorner.Left += pointerExcessLength;
				secondCorner.Right += pointerExcessLength;
				secondCorner.Top += pointerDisplacement - pointerRotation;
				secondCorner.Bottom += pointerDisplacement - pointerRotation;
				secondCornerExcessAngle = 135;
				secondCornerExcessDisplacement = -45;
			} else if ((bubbleShape.PointerPosition & BubblePointerPosition.Bottom) != 0) {
				firstCorner.Left += pointerExcessLength;
				firstCorner.Right += pointerExcessLength;
				firstCorner.Top -= pointerDisplacement - pointerRotation;
				firstCorner.Bottom -= pointerDisplacement - pointerRotation;
				firstCornerExcessAngle = 270;
				firstCornerExcessDisplacement = -45;

				secondCorner.Left -= pointerExcessLength;
				secondCorner.Right -= pointerExcessLength;
				secondCorner.Top -= pointerDisplacement - pointerRotation;
				secondCorner.Bottom -= pointerDisplacement - pointerRotation;
				secondCornerExcessAngle = 315;
				secondCornerExcessDisplacement = -45;
			}

			// Appends first fillet, tip, then second fillet, so the pointer runs in the same
			// direction as the surrounding outline.
			bubblePath.ArcTo(firstCorner, firstCornerExcessAngle, firstCornerExcessDisplacement);
			bubblePath.ArcTo(vertexPoint, pointerRotateStart, pointerRotateAngle);
			bubblePath.ArcTo(secondCorner, secondCornerExcessAngle, secondCornerExcessDisplacement);

		}
	}
}
