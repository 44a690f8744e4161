using System;

using Microsoft.Maui.Devices;
using Microsoft.Maui.Storage;
using Microsoft.Maui.Controls;
using Application = Microsoft.Maui.Controls.Application;

using XUtils.Attributes;

namespace XUtils.Resources
{
    /// <summary>
    /// Font size setting.
    /// </summary>
    class FontSizeUtils
    {
        /// <summary>
        /// Set size from enum
        /// </summary>
        /// <param name="fontSizeEnum">enum</param>
        /// <param name="fontSizeCustom">size if enum is custom</param>
        /// <param name="buttonHeightTimes">bttun height</param>
        public static void SetParams(EnumTextSize fontSizeEnum, double fontSizeCustom = 0, double buttonHeightTimes = 2.2f)
        {
            // None leaves the font size unchanged (double.MaxValue); the other members are parsed
            // into NamedSize by name.
            if (fontSizeEnum != EnumTextSize.Custom)
            {
                fontSizeCustom = fontSizeEnum == EnumTextSize.None ? double.MaxValue : Device.GetNamedSize((NamedSize)Enum.Parse(typeof(NamedSize), fontSizeEnum.ToString()), typeof(Label));
            }
            // For Custom, fontSizeCustom is used as given, and it defaults to 0.
            SetParams(fontSizeCustom, buttonHeightTimes);
        }
        /// <summary>
        /// Set font(s) size + height button.
        /// </summary>
        /// <param name="fontSize">font size</param>
        /// <param name="buttonHeightTimes">height</param>
        public static void SetParams(double fontSize, double buttonHeightTimes)
        {
            // Exceptions are swallowed, for example when Application.Current is not set.
            try
            {
                // double.MaxValue means "leave unchanged". V2 is 6% and V3 20% larger than V1,
                // e.g. 14 gives about 14.84 and 16.8.
                if (fontSize != double.MaxValue)
                {
                    //- V1 font size
                    Application.Current.Resources["StyleResTextSizeV1"] = fontSize;
                    //- V2 font size
                    Application.Current.Resources["StyleResTextSizeV2"] = fontSize * 1.06f;
                    //- V3 font size
                    Application.Current.Resources["StyleResTextSizeV3"] = fontSize * 1.20f;
                }
                if (buttonHeightTimes != double.MaxValue)
                {
                    // Button height follows the V2 size: 14 * 1.06 * 2.2 is about 32.6. A font size
                    // left unchanged gives the V1 size already set.
                    if (fontSize == double.MaxValue) fontSize = (double)Application.Current.Resources["StyleResTextSizeV1"];
                    Application.Current.Resources["StyleResButtonHeightV2"] = fontSize * 1.06f * buttonHeightTimes;
                }
            }
            catch
            { }
        }
        /// <summary>
        /// Set info header text size.
        /// </summary>
        /// <param name="fontSize">font size</param>
        public static void SetLabelHeaderPrms(int fontSize)
        {
            // Unlike SetParams this is not guarded, so it needs Application.Current.
            Application.Current.Resources["StyleResInfoHeaderTextSize"] = fontSize;
        }

        /// <summary>
        /// Font size enum
        /// </summary>
		public enum EnumTextSize
        {
            /// <summary>
            /// none
            /// </summary>
            None,
            /// <summary>
            /// Member names must keep the spelling of NamedSize members, because SetParams parses
            /// them by name.
            /// </summary>
            [Description(Name = "Výchozí", Description = "Vychozí ze systému")]
            Default,
			[Description(Name = "Velmi malé", Description = "Velmi malé písmo / text")]
            Micro,
			[Description(Name = "Malé", Description = "Malé písmo / text")]
            Small,
			[Description(Name = "Střední", Description = "Střední písmo / text")]
            Medium,
			[Description(Name = "Velké", Description = "Velké písmo / text")]
            Large,
			[Description(Name = "Vlastní", Description = "Vlastní nastavení velikosti")]
            Custom,
        }
    }
}
