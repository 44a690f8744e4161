/*
 * Holds app-wide static state: the startup phase, the current connection or run state with its
 * display text, and flags naming which GUI parts need updating.
 */
using System;

namespace XUtils.AppUtils
{
    internal class AppDataConsts
    {
        public enum EnAppInitState
        {
            Init,
            Intro,
            Run,
        }

        public static EnAppInitState AppInitState = EnAppInitState.Init;
        public enum EnState
        {
            None,
            NoDevName,
            Searching,
            Connecting,
            Connected,
            DisConnecting,
            DisConnected,

            Ready,
            Running,
            Refresh,
        }
        public static EnState State { get; set; } = EnState.None;
        /// <summary>
        /// NoDevName and Refresh have no case here, so they show as "---", as would any value added
        /// later.
        /// </summary>
        public static string StateStr
        {
            get
            {
                switch (State)
                {
                    case EnState.None: return "Nepřipojeno";
                    case EnState.Searching: return "Hledani";
                    case EnState.Connecting: return "Připojování";
                    case EnState.Connected: return "Připojeno";
                    case EnState.DisConnecting: return "Odpojování";
                    case EnState.DisConnected: return "Odpojeno";
                    case EnState.Ready: return "Připraveno";
                    case EnState.Running: return "Spuštěno";

                    default: return "---";
                }
            }
        }
    }

    internal class GuiDataConsts
    {
        [Flags]
        public enum EnGuiUpdatePart
        {
            None = 0,
            AppControls = 1,
            HeaderBar = 2,
            /// <summary>
            /// All is 3, both bits set, so a test with &amp; or HasFlag on either part succeeds.
            /// </summary>
            All = AppControls | HeaderBar
        }

    }

}
