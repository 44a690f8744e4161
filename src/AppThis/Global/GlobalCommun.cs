/*
 * Connects to an external button device once settings allow it, passes its button presses on to
 * OnTlacitko, and lights each button with a row of extDevColors. Both Init and ExtDeviceAction
 * return at once while GlobalSetup.Data.ExtDevsEnable is false. ExtDeviceAction does nothing until
 * Init has connected a device. Init also records the connection state in AppDataConsts.State.
 */
using ExtDevices;
using XUtils.AppUtils;

namespace AppThis.Global;

internal class GlobalCommun
{
    /// <summary>
    /// The press handler reads this field at each press, so a handler assigned after connecting
    /// still takes effect; while it is null, presses are ignored.
    /// </summary>
    public static DelTlacitko OnTlacitko = null!;

    public static bool DevicesYes
    {
        get; private set;
    } = false;

    /// <summary>
    /// Row index is the value given to ExtDeviceAction, from 0 to 4; each row's three bytes form
    /// one button's entry for SetColors.
    /// </summary>
    public static byte[,] extDevColors = new byte[,]{
        { 0x00, 0x00, 0x00 }, { 0xFA, 0x00, 0x00}, { 0x00, 0xFA, 0x00}, { 0x00, 0x00, 0xFA}, { 0xFA, 0xFA, 0xFA} };

    private static byte[] colorIndexes = null!;

    public const int extDevButtons = 3; //Tlačítka na Ext devs
    private static ButtonDevice? extDev;

    public enum EnAction
    {
        None,
        Off,
        Set,
    }

    public delegate void DelTlacitko(byte devNum); //Tlačitko na Ext devs

    public static string? Init(bool infoOut = false) //Inicializuje 
    {
        if (!GlobalSetup.Data.ExtDevsEnable) return null;

        // Connects once; a later call only reports the state.
        if (!DevicesYes)
        {
            AppDataConsts.State = AppDataConsts.EnState.Connecting;
            extDev = ButtonDevice.Connect();
            if (extDev != null)
            {
                extDev.Pressed += num => OnTlacitko?.Invoke(num);
                DevicesYes = true;
            }
            // When Connect returns null, DevicesYes stays false, so the next Init tries to connect
            // again.
            AppDataConsts.State = DevicesYes ? AppDataConsts.EnState.Connected : AppDataConsts.EnState.DisConnected;
        }

        return infoOut ? AppDataConsts.StateStr : null;
    }

    public static void ExtDeviceAction(EnAction action, params byte[] values)
    {
        if (!GlobalSetup.Data.ExtDevsEnable) return;
        if (!DevicesYes) return;
        if (action == EnAction.None) return;

        // Each button gets the extDevColors row of its value; Off, and a button without a value, row 0.
        colorIndexes = new byte[extDevButtons];
        // Example: Set with values {2} gives {2,0,0}; values {1,2,3,4} copy only the first three.
        if (action == EnAction.Set) Array.Copy(values, colorIndexes, Math.Min(values.Length, extDevButtons));
        extDev!.SetColors(colorIndexes.Select(index => new[] { extDevColors[index, 0], extDevColors[index, 1], extDevColors[index, 2] }).ToArray());
    }
}
