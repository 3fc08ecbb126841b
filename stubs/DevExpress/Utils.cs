// Stand-in for DevExpress.Utils (parts of the DevExpress WinForms suite, which no registry serves):
// the pieces that the grid stand-in needs. Display formats really format values; appearance
// objects are plain properties.
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace DevExpress.Utils {
    public enum FormatType { None, Numeric, DateTime, Custom }

    /// <summary>Anzeigeformat einer Spalte, z.B. FormatType.DateTime mit "d".</summary>
    public class FormatInfo {
        public FormatInfo() { FormatString = string.Empty; }
        public FormatType FormatType { get; set; }
        public string FormatString { get; set; }

        public string GetDisplayText(object value) {
            if(value == null || value is DBNull) return string.Empty;
            if(FormatType != FormatType.None && !string.IsNullOrEmpty(FormatString) && value is IFormattable)
                return ((IFormattable)value).ToString(FormatString, null);
            return value.ToString();
        }
    }

    public class AppearanceOptions {
        public bool UseBackColor { get; set; }
        public bool UseForeColor { get; set; }
    }

    /// <summary>Aussehen eines Elements (nur Werte, ohne Wirkung auf die Darstellung).</summary>
    public class AppearanceObject {
        public AppearanceObject() { Options = new AppearanceOptions(); }
        public Color BackColor { get; set; }
        public Color ForeColor { get; set; }
        public AppearanceOptions Options { get; private set; }
    }

    public static class ResourceImageHelper {
        /// <summary>Schneidet ein eingebettetes Bild in eine Liste gleich großer Bilder.</summary>
        public static ImageList CreateImageListFromResources(string resourceName, Assembly assembly, Size size) {
            var images = new ImageList { ImageSize = size, ColorDepth = ColorDepth.Depth32Bit };
            using(var stream = assembly.GetManifestResourceStream(resourceName)) {
                if(stream == null) return images;
                using(var strip = new Bitmap(stream)) {
                    for(var x = 0; x + size.Width <= strip.Width; x += size.Width)
                        images.Images.Add(strip.Clone(new Rectangle(x, 0, size.Width, size.Height), strip.PixelFormat));
                }
            }
            return images;
        }
    }
}
