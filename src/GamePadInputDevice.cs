/*
 * Reads an XInput gamepad for one player slot. Every query calls GamePad.GetState, so each value
 * reflects the pad's current state. The left stick moves, the right stick aims, the shoulder
 * buttons select, and the D-pad and triggers zoom.
 */
using UnityEngine;
using XInputDotNetPure;

public class GamePadInputDevice : IInputDevice
{
    public float ZoomDeceleration => 4f;
    public bool Connected => GetGamePadState().IsConnected;

    public PlayerIndex PlayerIndex { get; }

    public GamePadInputDevice(PlayerIndex playerIndex)
    {
        PlayerIndex = playerIndex;
    }

    public float GetHorizontal()
    {
        return GetGamePadState().ThumbSticks.Left.X;
    }

    public float GetVertical()
    {
        // Negated so pushing the stick up gives a negative value, matching W in the keyboard
        // device.
        return GetGamePadState().ThumbSticks.Left.Y * -1f;
    }

    public float GetAimHorizontal()
    {
        return GetGamePadState().ThumbSticks.Right.X;
    }

    public float GetAimVertical()
    {
        return GetGamePadState().ThumbSticks.Right.Y;
    }

    public float GetZoom()
    {
        GamePadState state = GetGamePadState();
        // D-pad up with the right trigger fully pressed gives 1 + 1 = 2, and the left trigger
        // subtracts up to 1.
        float up = (state.DPad.Up == ButtonState.Pressed ? 1f : 0f) + (state.DPad.Down == ButtonState.Pressed ? -1f : 0f);
        float right = state.Triggers.Left * -1f + state.Triggers.Right;
        return up + right;
    }

    public bool GetSelectLeft()
    {
        return GetGamePadState().Buttons.LeftShoulder == ButtonState.Pressed;
    }

    public bool GetSelectRight()
    {
        return GetGamePadState().Buttons.RightShoulder == ButtonState.Pressed;
    }

    public bool GetFire()
    {
        // Fires on A or on a right trigger past half, and the right trigger also feeds GetZoom.
        return GetGamePadState().Buttons.A == ButtonState.Pressed || GetGamePadState().Triggers.Right > 0.5f;
    }

    private GamePadState GetGamePadState()
    {
        return GamePad.GetState(PlayerIndex);
    }
}
