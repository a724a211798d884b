using UnityEngine;

/// <summary>
/// Sprites and colours set in the scene, shared by the panels.
/// </summary>
public class GameConfigurations : MonoBehaviour
{
    public static GameConfigurations Instance;

    public Sprite starEnable;
    public Sprite starDisable;
    public Color colorHeroEXPNormal;
    public Color colorCardUpgrade;
    public Color colorHeroEXPMax;

    void Awake()
    {
        Instance = this;
    }
}
