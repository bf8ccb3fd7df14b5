/// <summary>
/// Three red packet kinds, numbered 0 to 2 in declaration order.
/// </summary>
public enum RedTypes
{
    newPeopleRed, xjRed, xyRed
}
