/// <summary>
/// Two fixed interface labels, one for upgrade and one for max.
/// </summary>
public static class GameString
{
    public const string UPGRADE = "Upgrade";
    public const string MAX = "Max";
}
