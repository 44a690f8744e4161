// Stand-in for the external device ("Rozšířená zařízení"): three buttons, each with a coloured light.
// The host (stubs/Host) puts it within the phone's reach; it prints each set of lights it gets
// ("[device] 1:FA0000 2:00FA00 3:0000FA") and the host's "press N" presses button N.
namespace ExtDevices;

public class ButtonDevice
{
    /// <summary>The device within the phone's reach, if any.</summary>
    public static ButtonDevice? InReach { get; set; }

    /// <summary>Connects to the device within reach; null when there is none.</summary>
    public static ButtonDevice? Connect() => InReach;

    /// <summary>A button was pressed: its number, 1 to 3.</summary>
    public event Action<byte>? Pressed;

    public void Press(byte button) => Pressed?.Invoke(button);

    /// <summary>Sets the lights: one RGB colour a button, the first button first.</summary>
    public void SetColors(byte[][] colors) =>
        Console.WriteLine("[device] " + string.Join(" ", colors.Select((rgb, index) => $"{index + 1}:{Convert.ToHexString(rgb)}")));
}
