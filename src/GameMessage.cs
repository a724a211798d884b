/// <summary>
/// Matchmaking text templates with numbered placeholders, plus a connecting message.
/// </summary>
public static class GameMessage
{
    public const string ESTIMATE_TIME = "Estimated time {0}:{1}";
    public const string PLAYER_FOUND = "Players found {0}/{1}";
    public const string TRY_TO_CONNECT = "Trying to connect";
}
