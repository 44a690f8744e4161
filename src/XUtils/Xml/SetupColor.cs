using System.Xml.Serialization;
using Microsoft.Maui.Graphics;
using static XUtils.Xml.SetupColor.GraphicsUtils01;

namespace XUtils.Xml
{
    /// <summary>
    /// Color setup - XML serialization/deserialization of a color
    /// </summary>
    [XmlRoot("Color")]
    public class SetupColor
    {
        /// <summary>
        /// Ignore color to write to XML, converted to string value
        /// </summary>
        [XmlIgnore]
        public Color Color { get; set; } = Colors.Black;

        /// <summary>
        /// Color setup class constructor: Color.Black
        /// </summary>
        public SetupColor()
        {

        }

        /// <summary>
        /// Color setup class constructor with color.
        /// </summary>
        /// <param name="color">color</param>
        public SetupColor(Color color)
        {
            Color = color;
        }

        /// <summary>
        /// XML to color string value.
        /// </summary>
        [XmlAttribute("Value")]
        public string Value
        {
            // Serialized as eight hex digits in AARRGGBB order, e.g. opaque red gives "FFFF0000".
            get { return ColorToAsciiHex(Color); }
            // Text that is not hex makes UInt32.Parse throw, so deserializing the whole object
            // fails.
            set { Color = AsciiHexToColor(value); }
        }

        /// <summary>
        /// Copy setting color to new
        /// </summary>
        /// <param name="setupColor">new color</param>
        public void CopyTo(SetupColor setupColor)
        {
            // The copy goes through the hex string, so each channel is reduced to a whole byte and
            // no Color instance is shared.
            setupColor.Value = this.Value;
        }

        /// <summary>
        /// Graphics utils
        /// </summary>
        public class GraphicsUtils01
        {
            /// <summary>
            /// Convert UInt32 to Color.
            /// </summary>
            /// <param name="color">Color as UInt32</param>
            /// <returns>Converted color</returns>
            public static Color UInt32ToColor(UInt32 color)
            {
                // Layout is 0xAARRGGBB: alpha in bits 24-31, red 16-23, green 8-15, blue 0-7; each
                // byte cast keeps only the low eight bits.
                return Color.FromRgba((byte)(color >> 16), (byte)(color >> 8), (byte)(color), (byte)(color >> 24));
            }
            /// <summary>
            /// Convert Color to UInt32
            /// </summary>
            /// <param name="color">COlor to convert</param>
            /// <returns>UInt32</returns>
            public static UInt32 ColorToUInt32(Color color)
            {
                // Channels are floats from 0 to 1; multiplying by 255 and casting truncates, e.g.
                // 0.5 becomes 127.
                return ((UInt32)(byte)((color.Alpha * 255)) << 24)
                            + ((UInt32)(byte)((color.Red * 255)) << 16)
                            + ((UInt32)(byte)((color.Green * 255)) << 8)
                            + ((byte)(color.Blue * 255));
            }
            /// <summary>
            /// Convert ASCII hex string to Color.
            /// </summary>
            /// <param name="color">String hex ascii</param>
            /// <returns>Color</returns>
            public static Color AsciiHexToColor(string color)
            {
                // AllowHexSpecifier takes bare hex without "0x"; with fewer than eight digits
                // alpha is 0, e.g. "FF0000" is fully transparent red.
                UInt32 i = UInt32.Parse(color, System.Globalization.NumberStyles.AllowHexSpecifier);
                return Color.FromRgba((byte)(i >> 16), (byte)(i >> 8), (byte)(i), (byte)(i >> 24));
            }
            /// <summary>
            /// Convert Color to ASCII hex string.
            /// </summary>
            /// <param name="color">Color</param>
            /// <returns>String hex string</returns>
            public static string ColorToAsciiHex(Color color)
            {
                UInt32 i = ((UInt32)(byte)((color.Alpha * 255)) << 24)
                            + ((UInt32)(byte)((color.Red * 255)) << 16)
                            + ((UInt32)(byte)((color.Green * 255)) << 8)
                            + ((byte)(color.Blue * 255));
                // "X8" pads to eight uppercase digits, so a zero alpha still writes leading zeros.
                return i.ToString("X8");
            }
        }
    }
}
