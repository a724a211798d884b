[System.Serializable]
public class GameModeRuleManager
{
    public GameModeRule[] gameModes;

    /// <summary>
    /// The rule of that mode and its index in the table, or null and -1.
    /// </summary>
    public GameModeRule GetGameModeByEnum(PvPManager.PvPGameMode mode, out int index)
    {
        index = System.Array.FindIndex(gameModes, g => g.Mode == mode);
        return index < 0 ? null : gameModes[index];
    }
}

[System.Serializable]
public class GameModeRule
{
    public PvPManager.PvPGameMode Mode;
    public string GameModeName;
    public int MaxPlayer;
    public bool AllowPlayer;

    /// <summary>
    /// Copies other into this rule.
    /// </summary>
    public void Clone(GameModeRule other)
    {
        Mode = other.Mode;
        GameModeName = other.GameModeName;
        MaxPlayer = other.MaxPlayer;
        AllowPlayer = other.AllowPlayer;
    }
}
