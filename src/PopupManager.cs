using UnityEngine;

/// <summary>
/// Holds the scene's popups: the user level-up prefab and the waiting panel.
/// </summary>
public class PopupManager : MonoBehaviour
{
    public static PopupManager Instance;

    public PanelUserLevelUp panelUserLevelUp;
    public PanelWaiting panelWaiting;

    void Awake()
    {
        Instance = this;
    }
}
