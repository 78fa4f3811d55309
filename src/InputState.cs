/// <summary>
/// The input events a player can give, from taps to swipes.
/// </summary>
public enum InputState
{
    None,
    Click,
    Menu,
    Pause,
    TapLeftDown,
    TapRightDown,
    TapUp,
    SwipeLeft,
    SwipeRight,
    SwipeUp,
    SwipeDown
}
