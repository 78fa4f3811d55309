/// <summary>
/// The game's sounds; each name is also the clip's file name under Resources/Sounds.
/// </summary>
public enum AudioType
{
    None,
    BG,
    Click,
    Scroll,
    Jump,
    Dead,
    CheckPoint,
    FootSteps,
    LevelComplete
}
