using Microsoft.Maui.Storage;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;

using Microsoft.Maui.Graphics.Platform;

using System.IO;
using Microsoft.Maui.Networking;


#if ANDROID
using Microsoft.Maui.Controls.PlatformConfiguration;
using Microsoft.Maui.Controls.PlatformConfiguration.AndroidSpecific;
using AndroidContent = global::Android.Content;
using AndroidPms = global::Android.Content.PM;
using AndroidWebKit = global::Android.Webkit;
using Java.IO;
#endif

#if WINDOWS
using Microsoft.Maui.Controls.PlatformConfiguration.TizenSpecific;
using Windows.Devices.Bluetooth.Rfcomm;
using Windows.Networking.Sockets;
using Windows.Networking.Proximity;

using XUtils.Controls;

#endif


using XUtils.Xml;

namespace XUtils.XPlatform
{
	/// <summary>
	/// Platform utils
	/// </summary>
	internal class PlatformUtils
	{
		/// <summary>
		/// Platform
		/// </summary>
		public enum EnPlatformStr
		{
			/// <summary>
			/// None / emmpty
			/// </summary>
			None = 0,
			/// <summary>
			/// Android platform
			/// </summary>
			Android = 1,
			/// <summary>
			/// Windows platform
			/// </summary>
			Windows = 2,
		}

        /// <summary>
        /// System is android or windows
        /// </summary>
        public static EnPlatformStr SystemTypeAsString
        {
            get
            {
                if (DeviceInfo.Current.Platform == DevicePlatform.Android)
                {
                    return EnPlatformStr.Android;
                }
                else if (DeviceInfo.Current.Platform == DevicePlatform.WinUI)
                {
                    return EnPlatformStr.Windows;
                }
                else return EnPlatformStr.None;
            }
        }
		#region Web
		public static void ShowFileExplorerOnDir(string dir)
		{
            if (Directory.Exists(dir))
            {
                if (DeviceInfo.Current.Platform == DevicePlatform.WinUI)
                {
                }
            }
        }
        #endregion
    }
}
