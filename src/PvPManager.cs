/// <summary>
/// Holds the PvP mode enum that GameModeRule entries are matched on.
/// </summary>
public class PvPManager
{
    public enum PvPGameMode
    {
        PLAY, PLAY_SOLO, TRAINING, TUT
    }
}
