using System;

/// <summary>
/// Static hooks between the game's parts: the running time, a loaded level and a level reset.
/// </summary>
public static class EventManager
{
    public static Action<float> OnTimeChanged;
    public static Action OnLevelLoaded;
    public static Action OnResetLevel;
}
