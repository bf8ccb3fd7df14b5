/// <summary>
/// Four enemy states, declared as idle, walk, attacked, death.
/// </summary>
public enum EnemyStatus
{
    idle, walk, attacked, death
}
