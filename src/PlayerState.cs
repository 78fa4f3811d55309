public enum PlayerState
{
    None,
    Idle,
    Walk,
    Jump,
    Fall,
    Climb,
    Die
}
