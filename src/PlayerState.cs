/// <summary>
/// Three hero states, declared as walk, tumble and die.
/// </summary>
public enum PlayerState
{
    walk, tumble, die
}
