/// <summary>
/// Three wave slots, given to a level's formations in this order.
/// </summary>
public enum PiShu
{
    diyi, dier, disan
}
