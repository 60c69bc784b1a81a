/// <summary>
/// Contract for one input source: movement, aim and zoom axes, three button presses, connection
/// state and a zoom deceleration value.
/// </summary>
public interface IInputDevice
{
    float ZoomDeceleration { get; }
    bool Connected { get; }

    float GetHorizontal();
    float GetVertical();
    float GetAimHorizontal();
    float GetAimVertical();
    float GetZoom();
    bool GetSelectLeft();
    bool GetSelectRight();
    bool GetFire();
}
