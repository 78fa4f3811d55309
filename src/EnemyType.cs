/// <summary>
/// The kinds of enemy, one prefab for each.
/// </summary>
public enum EnemyType
{
    Bat,
    BulletLauncher,
    RotatingSpike,
    Snake,
    Spider,
    Spike
}
