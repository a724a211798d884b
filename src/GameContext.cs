using UnityEngine.SceneManagement;

/// <summary>
/// State shared across the game's scenes.
/// </summary>
public static class GameContext
{
    public static bool isDisableEscape;
    public static Hero currentHero;

    /// <summary>
    /// The scene's waiting panel, held by the PopupManager.
    /// </summary>
    public static PanelWaiting Waiting
    {
        get { return PopupManager.Instance.panelWaiting; }
    }

    public static void LoadLevelAsyn(string sceneName, bool showWaiting)
    {
        if (showWaiting)
        {
            Waiting.ShowWaiting(string.Empty);
        }
        SceneManager.LoadSceneAsync(sceneName);
    }
}
