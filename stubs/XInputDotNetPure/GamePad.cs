// Stand-in for the XInputDotNetPure gamepad library: the host sets each pad's state.
namespace XInputDotNetPure
{
    /// <summary>
    /// GetState returns the host-filled States entry, not hardware input; an unconnected pad gives
    /// a fresh default state.
    /// </summary>
    public enum PlayerIndex { One, Two, Three, Four }

    public enum ButtonState { Released, Pressed }

    public struct GamePadStick { public float X, Y; }

    public struct GamePadThumbSticks { public GamePadStick Left, Right; }

    public struct GamePadTriggers { public float Left, Right; }

    public struct GamePadDPad { public ButtonState Up, Down; }

    public struct GamePadButtons { public ButtonState A, LeftShoulder, RightShoulder; }

    public class GamePadState
    {
        public bool IsConnected;
        public GamePadThumbSticks ThumbSticks;
        public GamePadTriggers Triggers;
        public GamePadDPad DPad;
        public GamePadButtons Buttons;
    }

    public static class GamePad
    {
        public static readonly GamePadState[] States = { new GamePadState(), new GamePadState(), new GamePadState(), new GamePadState() };

        public static GamePadState GetState(PlayerIndex index) => States[(int)index].IsConnected ? States[(int)index] : new GamePadState();
    }
}
