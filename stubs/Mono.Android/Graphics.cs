// Stand-in for Android's graphics (Xamarin's Android.Graphics, Android.Graphics.Drawables and
// Android.Renderscripts): bitmaps know only their size, read from the PNG header, and the
// RenderScript blur and resize keep sizes without touching pixels.
using System;
using System.IO;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;

namespace Android.Graphics
{
    public struct Color
    {
        readonly uint argb;

        Color(uint argb)
        {
            this.argb = argb;
        }

        public static Color White => new Color(0xFFFFFFFF);
        public static Color Black => new Color(0xFF000000);
        public static Color Transparent => new Color(0);

        public static Color ParseColor(string colorString)
        {
            // Reads only the hex forms #RRGGBB and #AARRGGBB, while Android's parseColor also
            // takes color names such as red.
            uint value = Convert.ToUInt32(colorString.Substring(1), 16);
            return new Color(colorString.Length == 7 ? value | 0xFF000000 : value);
        }

        public override string ToString()
        {
            return "#" + argb.ToString("X8");
        }
    }

    public class Typeface : Java.Lang.Object
    {
        internal string Name;

        public static Typeface CreateFromAsset(AssetManager mgr, string path)
        {
            // Android reports a missing font asset with a Java RuntimeException that carries this
            // message, but the stub throws FileNotFoundException instead.
            if (!File.Exists(Path.Combine(mgr.Folder, path)))
                throw new FileNotFoundException("Font asset not found " + path);
            return new Typeface { Name = path };
        }
    }

    public class Bitmap : Java.Lang.Object
    {
        internal Bitmap(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; }
        public int Height { get; }

        public static Bitmap CreateBitmap(Bitmap src)
        {
            return new Bitmap(src.Width, src.Height);
        }

        public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter)
        {
            if (dstWidth <= 0 || dstHeight <= 0)
                throw new ArgumentException("width and height must be > 0");
            return new Bitmap(dstWidth, dstHeight);
        }

        public override string ToString()
        {
            return "bitmap " + Width + "x" + Height;
        }
    }

    public class BitmapFactory
    {
        public static Bitmap DecodeResource(Resources res, int id)
        {
            var data = File.ReadAllBytes(res.FileOf(id, "drawable"));
            return DecodeByteArray(data, 0, data.Length);
        }

        /// <summary>Reads the size from a PNG header; null, as on Android, for data it cannot decode.</summary>
        public static Bitmap DecodeByteArray(byte[] data, int offset, int length)
        {
            // Only PNG data gives a bitmap here, recognised by bytes 1 to 3 of its signature,
            // whereas Android also decodes JPEG, GIF, WebP and other formats.
            if (length < 24 || data[offset + 1] != 'P' || data[offset + 2] != 'N' || data[offset + 3] != 'G')
                return null;
            Func<int, int> bigEndian = at => data[at] << 24 | data[at + 1] << 16 | data[at + 2] << 8 | data[at + 3];
            return new Bitmap(bigEndian(offset + 16), bigEndian(offset + 20));
        }
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable : Java.Lang.Object
    {
    }

    public class BitmapDrawable : Drawable
    {
        readonly Bitmap bitmap;

        public BitmapDrawable(Resources res, Bitmap bitmap)
        {
            // The resources are ignored here, while Android takes the target density from them to
            // scale the bitmap when it is drawn.
            this.bitmap = bitmap;
        }

        public override string ToString()
        {
            return bitmap.ToString();
        }
    }
}

namespace Android.Renderscripts
{
    [Flags]
    public enum AllocationUsage
    {
        Script = 1
    }

    public class RenderScript : Java.Lang.Object
    {
        public static RenderScript Create(Context ctx)
        {
            return new RenderScript();
        }
    }

    public class Element : Java.Lang.Object
    {
        public static Element U8_4(RenderScript rs)
        {
            return new Element();
        }
    }

    public class Type : Java.Lang.Object
    {
        internal Element Element;

        public static Type CreateXY(RenderScript rs, Element e, int dimX, int dimY)
        {
            if (dimX < 1 || dimY < 1)
                throw new ArgumentException("Dimension cannot be less than 1");
            return new Type { Element = e };
        }
    }

    public class Allocation : Java.Lang.Object
    {
        public enum MipmapControl
        {
            MipmapNone = 0,
            MipmapFull = 1
        }

        Allocation(Type type)
        {
            Type = type;
        }

        public Type Type { get; }
        public Element Element => Type.Element;

        public static Allocation CreateFromBitmap(RenderScript rs, Bitmap b)
        {
            return CreateFromBitmap(rs, b, MipmapControl.MipmapNone, AllocationUsage.Script);
        }

        public static Allocation CreateFromBitmap(RenderScript rs, Bitmap b, MipmapControl mips, AllocationUsage usage)
        {
            return new Allocation(Type.CreateXY(rs, Element.U8_4(rs), b.Width, b.Height));
        }

        public static Allocation CreateTyped(RenderScript rs, Type type)
        {
            return new Allocation(type);
        }

        public void CopyTo(Bitmap b)
        {
        }
    }

    public class ScriptIntrinsicBlur : Java.Lang.Object
    {
        public static ScriptIntrinsicBlur Create(RenderScript rs, Element e)
        {
            return new ScriptIntrinsicBlur();
        }

        public void SetInput(Allocation ain)
        {
        }

        public void SetRadius(float radius)
        {
            if (radius <= 0 || radius > 25)
                throw new ArgumentException("Radius out of range (0 < r <= 25).");
        }

        public void ForEach(Allocation aout)
        {
        }
    }

    public class ScriptIntrinsicResize : Java.Lang.Object
    {
        public static ScriptIntrinsicResize Create(RenderScript rs)
        {
            return new ScriptIntrinsicResize();
        }

        public void SetInput(Allocation ain)
        {
        }

        public void ForEach_bicubic(Allocation aout)
        {
        }
    }
}
