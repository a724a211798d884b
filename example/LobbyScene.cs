/*
 * Builds the lobby scene's objects under one root, wires the panels, the tabs and private fields
 * set through Engine.Set, and activates the root last. SaveProfile writes the PlayerPrefs keys
 * that DataManager reads. Run drives the engine in 0.1 s frames. Add puts every component under
 * the root. Tab gives each menu tab a Button whose click calls OnButtonEquipChange on the menu.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The lobby scene as the engine would load it: camera, configurations, popups with the waiting
/// panel, the menu with its two tabs, the equipment panel, the lobby and the player-name panel.
/// </summary>
public class LobbyScene
{
    public GameObject root = new GameObject("Scene");
    public PanelMenuController menu;
    public HE_PanelHeroEquipment equipment;
    public LB_PanelLobbyController lobby;

    /// <summary>
    /// What the login and earlier games would have saved.
    /// </summary>
    public static void SaveProfile(int heroId, int level, int grade, int exp)
    {
        PlayerPrefs.SetString("PlayerName", "Player One");
        PlayerPrefs.SetString("UserPlayfabID", "5F3A9C21");
        PlayerPrefs.SetInt("HeroSelected", heroId);
        PlayerPrefs.SetInt("HeroLevel_" + heroId, level);
        PlayerPrefs.SetInt("HeroGrade_" + heroId, grade);
        PlayerPrefs.SetInt("HeroEXP_" + heroId, exp);
    }

    public static LobbyScene Build()
    {
        var scene = new LobbyScene();
        // The root stays inactive while everything is added and wired. Each Add sets its own
        // object active, but nothing is active in the hierarchy until the root is switched on at
        // the end.
        scene.root.SetActive(false);
        scene.Add<Camera>("Main Camera");
        var config = scene.Add<GameConfigurations>("GameConfigurations");
        config.colorHeroEXPNormal = new Color(0.2f, 0.6f, 1);
        config.colorCardUpgrade = new Color(0, 1, 0);
        config.colorHeroEXPMax = new Color(1, 0.8f, 0);
        var popups = scene.Add<PopupManager>("PopupManager");
        popups.panelWaiting = scene.Add<PanelWaiting>("panelWaiting");
        popups.panelWaiting.gameObject.SetActive(false);

        scene.menu = scene.Add<PanelMenuController>("panelMenu");
        scene.equipment = scene.Add<HE_PanelHeroEquipment>("panelEquipment");
        // textSkills is a private serialized field, so it is set by name. Two slots means
        // SetupHeroData fills exactly two skill texts.
        Engine.Set(scene.equipment, "textSkills", new[] { Child(scene.equipment, "textSkill1").AddComponent<Text>(), Child(scene.equipment, "textSkill2").AddComponent<Text>() });
        scene.lobby = scene.Add<LB_PanelLobbyController>("panelLobby");
        Engine.Set(scene.lobby, "panelMenuController", scene.menu);
        Engine.Set(scene.lobby, "panelEquipment", scene.equipment);
        // Five children named star1 to star5, passed in that order.
        Engine.Set(scene.lobby, "stars", Enumerable.Range(1, 5).Select(i => Child(scene.lobby, "star" + i)).ToArray());
        scene.menu.panelLobby = scene.lobby.gameObject;
        scene.menu.panelEquipment = scene.equipment.gameObject;
        scene.menu.buttonLobby = scene.Tab("buttonLobby", false);
        scene.menu.buttonEquipment = scene.Tab("buttonEquipment", true);
        scene.Add<LB_PanelPlayerName>("panelPlayerName");

        // Before activation, this shows the lobby, hides the equipment panel and selects the lobby
        // tab.
        scene.menu.OnButtonEquipChange(false);
        scene.root.SetActive(true);
        return scene;
    }

    /// <summary>
    /// Runs the seconds as 0.1 s frames.
    /// </summary>
    public static void Run(double seconds)
    {
        // Rounds to whole frames, so 2.34 s runs 23 frames and 0.04 s runs none.
        for (int frames = (int)System.Math.Round(seconds * 10); frames > 0; frames--)
        {
            Engine.Step(0.1f);
        }
    }

    T Add<T>(string name) where T : Component
    {
        T component = Engine.Create<T>(name);
        // Parenting under the root makes this object's active state follow the root's.
        component.transform.parent = root.transform;
        component.gameObject.SetActive(true);
        return component;
    }

    /// <summary>
    /// A menu tab; its click is the scene's wiring.
    /// </summary>
    ButtonMainMenu Tab(string name, bool isEquip)
    {
        ButtonMainMenu tab = Add<ButtonMainMenu>(name);
        // The lambda captures isEquip, so the lobby tab passes false and the equipment tab passes
        // true.
        tab.gameObject.AddComponent<Button>().onClick.AddListener(() => menu.OnButtonEquipChange(isEquip));
        return tab;
    }

    static GameObject Child(Component parent, string name)
    {
        var child = new GameObject(name);
        child.transform.parent = parent.transform;
        return child;
    }
}
