namespace AppThis.Global;

internal class GlobalCommun
{
    public static DelTlacitko OnTlacitko = null!;

    public static bool DevicesYes
    {
        get; private set;
    } = false;

    /// <summary>
    /// One RGB row per colour index. Row 0 is all zero.
    /// </summary>
    public static byte[,] extDevColors = new byte[,]{
        { 0x00, 0x00, 0x00 }, { 0xFA, 0x00, 0x00}, { 0x00, 0xFA, 0x00}, { 0x00, 0x00, 0xFA}, { 0xFA, 0xFA, 0xFA} };

    private static byte[] colorIndexes = null!;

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

        return null;
    }

    /// <summary>
    /// Does nothing unless devices are enabled in settings and DevicesYes is true. Only this class
    /// can set DevicesYes.
    /// </summary>
    public static void ExtDeviceAction(EnAction action, params byte[] values)
    {
        if (!GlobalSetup.Data.ExtDevsEnable) return;
        if (!DevicesYes) return;
    }
}
