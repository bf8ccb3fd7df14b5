/// <summary>
/// Three trap types; Scenes builds one of each per level.
/// </summary>
public enum XianJing
{
    Quantao, Shitou, Tanchuang
}
