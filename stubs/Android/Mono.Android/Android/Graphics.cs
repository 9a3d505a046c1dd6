// Stand-in for Android.Graphics and Android.Graphics.Drawables (Mono.Android): colours, bitmaps (the encoded image
// bytes with their size read from the PNG/JPEG header; nothing is drawn), paints, typefaces and drawables as plain values.
using System;
using System.IO;
using System.Threading.Tasks;
using Android.Content;
using Android.Content.Res;

namespace Android.Graphics
{
    public struct Color
    {
        private readonly int _argb;

        public Color(int argb)
        {
            _argb = argb;
        }

        public Color(int r, int g, int b)
            : this(Argb(255, r, g, b).ToArgb())
        {
        }

        public Color(int r, int g, int b, int a)
            : this(Argb(a, r, g, b).ToArgb())
        {
        }

        public byte A => (byte)((_argb >> 24) & 0xFF);

        public byte R => (byte)((_argb >> 16) & 0xFF);

        public byte G => (byte)((_argb >> 8) & 0xFF);

        public byte B => (byte)(_argb & 0xFF);

        public static Color Transparent => new Color(0);

        public static Color White => new Color(unchecked((int)0xFFFFFFFF));

        public static Color Black => new Color(unchecked((int)0xFF000000));

        public static Color Gray => new Color(unchecked((int)0xFF888888));

        public static Color Argb(int alpha, int red, int green, int blue)
        {
            return new Color((alpha & 0xFF) << 24 | (red & 0xFF) << 16 | (green & 0xFF) << 8 | (blue & 0xFF));
        }

        public static Color ParseColor(string colorString)
        {
            var hex = colorString.TrimStart('#');
            // Only hex after an optional '#' is read. A colour name such as "red", which Android
            // accepts, throws FormatException here.
            var value = Convert.ToUInt32(hex, 16);
            return new Color(unchecked((int)(hex.Length == 6 ? 0xFF000000 | value : value)));
        }

        public int ToArgb()
        {
            return _argb;
        }

        public static implicit operator int(Color color)
        {
            return color._argb;
        }
    }

    public class Rect : Java.Lang.Object
    {
        public Rect()
        {
        }

        public Rect(int left, int top, int right, int bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public int Left { get; set; }

        public int Top { get; set; }

        public int Right { get; set; }

        public int Bottom { get; set; }

        public int Width() => Right - Left;

        public int Height() => Bottom - Top;

        public bool Contains(int x, int y) => x >= Left && x < Right && y >= Top && y < Bottom;
    }

    public class RectF : Java.Lang.Object
    {
        public RectF()
        {
        }

        public RectF(RectF r)
            : this(r.Left, r.Top, r.Right, r.Bottom)
        {
        }

        public RectF(float left, float top, float right, float bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public float Left { get; set; }

        public float Top { get; set; }

        public float Right { get; set; }

        public float Bottom { get; set; }

        public float Width() => Right - Left;

        public float Height() => Bottom - Top;

        public float CenterX() => (Left + Right) / 2;

        public float CenterY() => (Top + Bottom) / 2;

        public void Offset(float dx, float dy)
        {
            Left += dx;
            Right += dx;
            Top += dy;
            Bottom += dy;
        }
    }

    public class Matrix : Java.Lang.Object
    {
        public enum ScaleToFit
        {
            Fill = 0,
            Start = 1,
            Center = 2,
            End = 3
        }

        public float Rotation { get; private set; }

        public bool PostRotate(float degrees)
        {
            Rotation = (Rotation + degrees) % 360;
            return true;
        }

        public bool PostRotate(float degrees, float px, float py)
        {
            // The pivot is dropped and only the angle is added to Rotation, which is all
            // CreateBitmap reads.
            return PostRotate(degrees);
        }

        public bool PostScale(float sx, float sy)
        {
            return true;
        }

        public bool PostScale(float sx, float sy, float px, float py)
        {
            return true;
        }

        public bool SetRectToRect(RectF src, RectF dst, ScaleToFit stf)
        {
            return true;
        }
    }

    public class Bitmap : Java.Lang.Object
    {
        public enum CompressFormat
        {
            Jpeg,
            Png,
            Webp
        }

        public enum Config
        {
            Argb8888,
            Rgb565,
            Alpha8
        }

        internal Bitmap(byte[] data, int width, int height)
        {
            Data = data;
            Width = width;
            Height = height;
        }

        internal byte[] Data { get; }

        public int Width { get; }

        public int Height { get; }

        public bool IsRecycled { get; private set; }

        public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter)
        {
            if (dstWidth <= 0 || dstHeight <= 0)
            {
                throw new Java.Lang.IllegalArgumentException("width and height must be > 0");
            }
            // The new bitmap shares the source's encoded bytes, so Compress still writes the image
            // at its first size whatever size is asked for, while Android resamples the pixels.
            return new Bitmap(src.Data, dstWidth, dstHeight);
        }

        public static Bitmap CreateBitmap(Bitmap source, int x, int y, int width, int height, Matrix m, bool filter)
        {
            // Only quarter turns count here, and the crop offset and any scale are ignored. For
            // example, 90 gives 90 / 90 = 1, which is odd and swaps width and height, while 180
            // gives 2 and keeps them.
            var quarter = m != null && ((int)m.Rotation / 90) % 2 != 0;
            return new Bitmap(source.Data, quarter ? height : width, quarter ? width : height);
        }

        public static Bitmap CreateBitmap(int width, int height, Config config)
        {
            // This bitmap holds no bytes, so Compress writes nothing for it, where Android would
            // encode a blank image.
            return new Bitmap(Array.Empty<byte>(), width, height);
        }

        /// <summary>Writes the image's bytes to the stream: a stand-in bitmap keeps the encoded image it was made from.</summary>
        public bool Compress(CompressFormat format, int quality, Stream stream)
        {
            // Format and quality are ignored, so a PNG source stays PNG when Jpeg is asked for. A
            // recycled bitmap still writes here, where Android throws.
            stream.Write(Data, 0, Data.Length);
            return true;
        }

        public async Task<bool> CompressAsync(CompressFormat format, int quality, Stream stream)
        {
            await stream.WriteAsync(Data, 0, Data.Length);
            return true;
        }

        public void Recycle()
        {
            IsRecycled = true;
        }
    }

    public static class BitmapFactory
    {
        public class Options : Java.Lang.Object
        {
            public bool InJustDecodeBounds { get; set; }

            public int InSampleSize { get; set; }

            public int OutWidth { get; set; }

            public int OutHeight { get; set; }
        }

        public static Bitmap DecodeByteArray(byte[] data, int offset, int length, Options opts = null)
        {
            var bytes = new byte[length];
            Array.Copy(data, offset, bytes, 0, length);
            if (!ReadSize(bytes, out var width, out var height))
            {
                // Data that is neither PNG nor JPEG gives null here, while Android also decodes
                // formats such as WebP and GIF.
                return null;
            }
            // The sample divides the size exactly here, so 1000 x 800 with 3 gives 333 x 266.
            // Android rounds the sample down to 2 and gives 500 x 400.
            var sample = Math.Max(1, opts?.InSampleSize ?? 1);
            if (opts != null)
            {
                opts.OutWidth = width / sample;
                opts.OutHeight = height / sample;
                if (opts.InJustDecodeBounds)
                {
                    return null;
                }
            }
            return new Bitmap(bytes, width / sample, height / sample);
        }

        public static Bitmap DecodeFile(string pathName)
        {
            if (!System.IO.File.Exists(pathName))
            {
                return null;
            }
            var bytes = System.IO.File.ReadAllBytes(pathName);
            return DecodeByteArray(bytes, 0, bytes.Length);
        }

        public static Bitmap DecodeStream(Stream stream)
        {
            using (var ms = new MemoryStream())
            {
                stream.CopyTo(ms);
                var bytes = ms.ToArray();
                return DecodeByteArray(bytes, 0, bytes.Length);
            }
        }

        public static Bitmap DecodeResource(Resources res, int id)
        {
            // Any id gives a 1 x 1 bitmap with no bytes, while Android decodes the resource.
            return new Bitmap(Array.Empty<byte>(), 1, 1);
        }

        /// <summary>Reads the width and height from a PNG or JPEG header; false for any other data.</summary>
        private static bool ReadSize(byte[] b, out int width, out int height)
        {
            width = height = 0;
            if (b.Length > 24 && b[0] == 0x89 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G')
            {
                width = b[16] << 24 | b[17] << 16 | b[18] << 8 | b[19];
                height = b[20] << 24 | b[21] << 16 | b[22] << 8 | b[23];
                return true;
            }
            if (b.Length > 4 && b[0] == 0xFF && b[1] == 0xD8)
            {
                var i = 2;
                while (i + 9 < b.Length)
                {
                    if (b[i] != 0xFF)
                    {
                        return false;
                    }
                    var marker = b[i + 1];
                    var size = b[i + 2] << 8 | b[i + 3];
                    if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                    {
                        height = b[i + 5] << 8 | b[i + 6];
                        width = b[i + 7] << 8 | b[i + 8];
                        return true;
                    }
                    i += 2 + size;
                }
            }
            return false;
        }
    }

    [Flags]
    public enum PaintFlags
    {
        AntiAlias = 1,
        UnderlineText = 8,
        StrikeThruText = 16
    }

    public class Paint : Java.Lang.Object
    {
        public enum Style
        {
            Fill,
            Stroke,
            FillAndStroke
        }

        public Paint()
        {
        }

        public Paint(PaintFlags flags)
        {
            Flags = flags;
        }

        public PaintFlags Flags { get; set; }

        public int Alpha { get; set; } = 255;

        public Color Color { get; set; }

        public bool AntiAlias { get; set; }

        public float StrokeWidth { get; set; }

        public Style StrokeStyle { get; set; }

        public void SetStyle(Style style)
        {
            StrokeStyle = style;
        }

        public void SetShadowLayer(float radius, float dx, float dy, Color shadowColor)
        {
        }

        public Shader SetShader(Shader shader)
        {
            return shader;
        }
    }

    public class Shader : Java.Lang.Object
    {
        public enum TileMode
        {
            Clamp,
            Repeat,
            Mirror
        }
    }

    public class LinearGradient : Shader
    {
        public LinearGradient(float x0, float y0, float x1, float y1, int[] colors, float[] positions, Shader.TileMode tile)
        {
        }

        public LinearGradient(float x0, float y0, float x1, float y1, Color color0, Color color1, Shader.TileMode tile)
        {
        }
    }

    public class Path : Java.Lang.Object
    {
        public enum Direction
        {
            Cw,
            Ccw
        }

        public void MoveTo(float x, float y)
        {
        }

        public void LineTo(float x, float y)
        {
        }

        public void QuadTo(float x1, float y1, float x2, float y2)
        {
        }

        public void AddArc(RectF oval, float startAngle, float sweepAngle)
        {
        }

        public void AddArc(float left, float top, float right, float bottom, float startAngle, float sweepAngle)
        {
        }

        public void ArcTo(RectF oval, float startAngle, float sweepAngle)
        {
        }

        public void AddRoundRect(RectF rect, float rx, float ry, Direction dir)
        {
        }

        public void AddRoundRect(RectF rect, float[] radii, Direction dir)
        {
        }

        public void AddCircle(float x, float y, float radius, Direction dir)
        {
        }

        public void Close()
        {
        }

        public void Reset()
        {
        }
    }

    public class Canvas : Java.Lang.Object
    {
        public Canvas()
        {
        }

        /// <summary>
        /// The bitmap is ignored: Width and Height stay 0 unless set, and nothing is drawn into it.
        /// Android's canvas takes the bitmap's size.
        /// </summary>
        public Canvas(Bitmap bitmap)
        {
        }

        public int Width { get; set; }

        public int Height { get; set; }

        public Rect ClipBounds => new Rect(0, 0, Width, Height);

        public void DrawPath(Path path, Paint paint)
        {
        }

        public void DrawCircle(float cx, float cy, float radius, Paint paint)
        {
        }

        public void DrawRect(RectF rect, Paint paint)
        {
        }

        public void DrawRect(Rect rect, Paint paint)
        {
        }

        public void DrawRoundRect(RectF rect, float rx, float ry, Paint paint)
        {
        }

        public void DrawPaint(Paint paint)
        {
        }

        public void DrawColor(Color color)
        {
        }

        public bool ClipPath(Path path)
        {
            return true;
        }

        public int Save()
        {
            // Always 1 here, whereas Android returns the save count from before the call, which
            // grows with each nested Save.
            return 1;
        }

        public void Restore()
        {
        }
    }

    public class Typeface : Java.Lang.Object
    {
        private Typeface(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public static Typeface Default { get; } = new Typeface("default");

        public static Typeface DefaultBold { get; } = new Typeface("default-bold");

        /// <summary>A font from the app's assets; a missing asset throws, as on a phone.</summary>
        public static Typeface CreateFromAsset(AssetManager mgr, string path)
        {
            if (mgr == null || !mgr.Exists(path))
            {
                throw new Java.Lang.RuntimeException("Font asset not found " + path);
            }
            return new Typeface(path);
        }

        public static Typeface CreateFromFile(string path)
        {
            if (!System.IO.File.Exists(path))
            {
                throw new Java.Lang.RuntimeException("Font not found " + path);
            }
            return new Typeface(path);
        }

        public static Typeface Create(Typeface family, TypefaceStyle style)
        {
            // The style is ignored and the family comes back unchanged, so Bold gives no bold
            // face, unlike Android.
            return family;
        }
    }

    public enum TypefaceStyle
    {
        Normal = 0,
        Bold = 1,
        Italic = 2,
        BoldItalic = 3
    }

    public class PorterDuff
    {
        public enum Mode
        {
            SrcIn,
            SrcAtop,
            Multiply,
            Clear
        }
    }

    public class PorterDuffColorFilter : ColorFilter
    {
        public PorterDuffColorFilter(Color color, PorterDuff.Mode mode)
        {
        }
    }

    public class ColorFilter : Java.Lang.Object
    {
    }

    public class PointF : Java.Lang.Object
    {
        public PointF()
        {
        }

        public PointF(float x, float y)
        {
            X = x;
            Y = y;
        }

        public float X { get; set; }

        public float Y { get; set; }
    }

    public class Point
    {
        public Point()
        {
        }

        public Point(int x, int y)
        {
            X = x;
            Y = y;
        }

        public int X { get; set; }

        public int Y { get; set; }
    }

    public class ImageFormat
    {
        public const int Jpeg = 256;
        public const int Yuv420888 = 35;
    }

    public class SurfaceTexture : Java.Lang.Object
    {
        public void SetDefaultBufferSize(int width, int height)
        {
        }
    }
}

namespace Android.Graphics.Drawables
{
    using Android.Graphics;

    public class Drawable : Java.Lang.Object
    {
        public int Alpha { get; set; } = 255;

        public Rect Bounds { get; set; } = new Rect();

        public virtual void SetColorFilter(Color color, PorterDuff.Mode mode)
        {
        }

        public virtual void SetColorFilter(ColorFilter filter)
        {
        }

        /// <summary>
        /// Bounds is not updated by this call in the stub, while Android's setBounds changes what
        /// Bounds returns.
        /// </summary>
        public virtual void SetBounds(int left, int top, int right, int bottom)
        {
        }

        public virtual void Draw(Canvas canvas)
        {
        }

        public Drawable Mutate()
        {
            return this;
        }
    }

    public enum ShapeType
    {
        Rectangle = 0,
        Oval = 1,
        Line = 2,
        Ring = 3
    }

    public class ColorDrawable : Drawable
    {
        public ColorDrawable()
        {
        }

        public ColorDrawable(Color color)
        {
            Color = color;
        }

        public Color Color { get; set; }
    }

    public enum GradientType
    {
        LinearGradient = 0,
        RadialGradient = 1,
        SweepGradient = 2
    }

    public class GradientDrawable : Drawable
    {
        public enum Orientation
        {
            TopBottom,
            TrBl,
            RightLeft,
            BrTl,
            BottomTop,
            BlTr,
            LeftRight,
            TlBr
        }

        public GradientDrawable()
        {
        }

        /// <summary>
        /// The orientation is dropped, so GradientOrientation stays TopBottom, while Android's
        /// constructor keeps the one given.
        /// </summary>
        public GradientDrawable(Orientation orientation, int[] colors)
        {
            SetColors(colors);
        }

        public ShapeType Shape { get; private set; }

        public int[] Colors { get; private set; }

        public float CornerRadius { get; private set; }

        public void SetShape(ShapeType shape)
        {
            Shape = shape;
        }

        public void SetColor(int argb)
        {
            Colors = new[] { argb };
        }

        public void SetColor(Color color)
        {
            Colors = new[] { color.ToArgb() };
        }

        public void SetColors(int[] colors)
        {
            Colors = colors;
        }

        public void SetCornerRadius(float radius)
        {
            CornerRadius = radius;
        }

        public void SetCornerRadii(float[] radii)
        {
        }

        public void SetStroke(int width, Color color)
        {
        }

        public void SetStroke(int width, int color)
        {
        }

        public GradientType GradientType { get; private set; }

        public float GradientRadius { get; private set; }

        public Orientation GradientOrientation { get; private set; }

        public void SetGradientType(GradientType type)
        {
            GradientType = type;
        }

        public void SetGradientRadius(float radius)
        {
            GradientRadius = radius;
        }

        public void SetOrientation(Orientation orientation)
        {
            GradientOrientation = orientation;
        }
    }

    public class ShapeDrawable : Drawable
    {
        public ShapeDrawable()
        {
        }

        public ShapeDrawable(Android.Graphics.Drawables.Shapes.Shape shape)
        {
        }

        public Paint Paint { get; } = new Paint();
    }

    public class BitmapDrawable : Drawable
    {
        public BitmapDrawable(Resources res, Bitmap bitmap)
        {
            Bitmap = bitmap;
        }

        public Bitmap Bitmap { get; }
    }

    public class LayerDrawable : Drawable
    {
        public LayerDrawable(Drawable[] layers)
        {
        }
    }
}

namespace Android.Graphics
{
    public class Outline : Java.Lang.Object
    {
        public Rect Rect { get; } = new Rect();

        public float Radius { get; private set; }

        public void SetRoundRect(int left, int top, int right, int bottom, float radius)
        {
            Rect.Left = left;
            Rect.Top = top;
            Rect.Right = right;
            Rect.Bottom = bottom;
            Radius = radius;
        }

        public void SetRect(int left, int top, int right, int bottom)
        {
            SetRoundRect(left, top, right, bottom, 0);
        }
    }
}

namespace Android.Graphics.Drawables
{
    public class StateListDrawable : Drawable
    {
        public System.Collections.Generic.IList<(int[] States, Drawable Drawable)> States { get; } = new System.Collections.Generic.List<(int[], Drawable)>();

        public void AddState(int[] stateSet, Drawable drawable)
        {
            States.Add((stateSet, drawable));
        }
    }
}

namespace Android.Graphics.Drawables.Shapes
{
    public class Shape : Java.Lang.Object
    {
    }

    public class RectShape : Shape
    {
    }
}
