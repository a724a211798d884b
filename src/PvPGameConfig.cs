/// <summary>
/// The PvP mode being played. PvP_current_gameMode is never null: a mode is copied into it.
/// </summary>
public static class PvPGameConfig
{
    public static GameModeRule PvP_current_gameMode = new GameModeRule();
    public static int PvP_Last_Mode = -1;
    public static float Online_Matching_TimeOut = 90;
}
