/// <summary>
/// Four enemy kinds; Assets gives prefab enemyN the value N−1.
/// </summary>
public enum EnemyKind
{
    enemy1, enemy2, enemy3, enemy4
}
