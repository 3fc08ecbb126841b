// Stand-in for DevExpress.Utils (DevExpress WinForms suite, not served by any registry): the image
// collection with its resource stream, and the appearance types that the designers set.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    public enum WordWrap { Default, NoWrap, Wrap }

    public enum DefaultBoolean { True, False, Default }

    public enum FormatType { None, Numeric, DateTime, Custom }

    /// <summary>Display format of a column, e.g. FormatType.DateTime with "d".</summary>
    public class FormatInfo
    {
        public string FormatString { get; set; } = "";
        public FormatType FormatType { get; set; }

        public string GetDisplayText(object value)
        {
            if (value == null || value is DBNull) return string.Empty;
            if (FormatType != FormatType.None && !string.IsNullOrEmpty(FormatString) && value is IFormattable)
                return ((IFormattable)value).ToString(FormatString, null);
            return value.ToString();
        }
    }

    public partial class TextOptions
    {
        public WordWrap WordWrap { get; set; }
    }

    public partial class AppearanceOptions
    {
        public bool UseBackColor { get; set; }
        public bool UseForeColor { get; set; }
        public bool UseTextOptions { get; set; }
        public bool UseFont { get; set; }
    }

    /// <summary>Looks only: colours and text options as the designers set them.</summary>
    public partial class AppearanceObject
    {
        public Color BackColor { get; set; }
        public Color ForeColor { get; set; }
        public Font Font { get; set; }
        public AppearanceOptions Options { get; } = new AppearanceOptions();
        public TextOptions TextOptions { get; } = new TextOptions();
    }

    /// <summary>
    /// Serialized form of an image collection in a .resx: one PNG strip holding all images side by
    /// side, each ImageSize wide.
    /// </summary>
    [TypeConverter(typeof(ImageCollectionStreamerConverter))]
    public class ImageCollectionStreamer
    {
        public ImageCollectionStreamer(byte[] data)
        {
            Data = data;
        }

        public byte[] Data { get; }
    }

    public class ImageCollectionStreamerConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(byte[]) || sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string s)
            {
                return new ImageCollectionStreamer(Convert.FromBase64String(s));
            }
            if (value is byte[] b)
            {
                return new ImageCollectionStreamer(b);
            }
            return base.ConvertFrom(context, culture, value);
        }
    }

    /// <summary>Images in order, each with an optional key.</summary>
    public class ImageCollectionImages
    {
        private readonly List<Image> _images = new List<Image>();
        private readonly List<string> _keys = new List<string>();

        public int Count => _images.Count;

        public Image this[int index] => index >= 0 && index < _images.Count ? _images[index] : null;

        public Image this[string key] => this[_keys.IndexOf(key)];

        public void Add(Image image)
        {
            _images.Add(image);
            _keys.Add(null);
        }

        public void SetKeyName(int index, string name)
        {
            _keys[index] = name;
        }

        public void Clear()
        {
            _images.Clear();
            _keys.Clear();
        }
    }

    public partial class ImageCollection : Component, ISupportInitialize
    {
        public ImageCollection()
        {
        }

        public ImageCollection(IContainer container)
        {
            container?.Add(this);
        }

        public Size ImageSize { get; set; } = new Size(16, 16);

        public ImageCollectionImages Images { get; } = new ImageCollectionImages();

        /// <summary>Cuts the stream's strip into ImageSize pieces.</summary>
        public ImageCollectionStreamer ImageStream
        {
            // The getter gives null in this stub, unlike DevExpress, whose ImageStream getter
            // gives a streamer of the collection's current images.
            get { return null; }
            set
            {
                Images.Clear();
                if (value == null || value.Data == null) return;
                using (var strip = new Bitmap(new MemoryStream(value.Data)))
                {
                    for (var x = 0; x + ImageSize.Width <= strip.Width; x += ImageSize.Width)
                    {
                        Images.Add(strip.Clone(new Rectangle(x, 0, ImageSize.Width, Math.Min(ImageSize.Height, strip.Height)), strip.PixelFormat));
                    }
                }
            }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public static class ResourceImageHelper
    {
        /// <summary>Cuts an embedded image strip into a list of images of one size.</summary>
        public static ImageList CreateImageListFromResources(string resourceName, Assembly assembly, Size size)
        {
            var images = new ImageList { ImageSize = size, ColorDepth = ColorDepth.Depth32Bit };
            using (var stream = assembly.GetManifestResourceStream(resourceName))
            {
                if (stream == null) return images;
                using (var strip = new Bitmap(stream))
                {
                    for (var x = 0; x + size.Width <= strip.Width; x += size.Width)
                        images.Images.Add(strip.Clone(new Rectangle(x, 0, size.Width, size.Height), strip.PixelFormat));
                }
            }
            return images;
        }
    }
}
