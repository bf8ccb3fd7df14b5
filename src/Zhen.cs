/// <summary>
/// Four formation kinds; Scenes picks one by taking the kind modulo 4.
/// </summary>
public enum Zhen
{
    enemy1, enemy2, enemy3, enemy4
}
