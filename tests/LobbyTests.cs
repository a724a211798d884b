/*
 * Drives the lobby built by LobbyScene.Build through its buttons and checks the texts, panels,
 * Photon state and active scene name that follow. Each test starts from a saved profile with hero
 * 1 at level 3, grade 2 and 150 exp, with the active scene name set to "Lobby". Dispose
 * deactivates the scene root and calls Action_Matching_Cancel, because the engine's state is
 * static and the tests run one after another on it.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Host;
using static LobbyScene;

public class LobbyTests : IDisposable
{
    readonly LobbyScene scene;

    /// <summary>
    /// The first SaveProfile argument stays 1 here and in Reopen, which matches the hero fetched by
    /// ID 1 in the filling-room test.
    /// </summary>
    public LobbyTests()
    {
        LobbyScene.SaveProfile(1, 3, 2, 150);
        // With the stub SceneManager the name changes only when LoadSceneAsync is called, so a
        // later value other than "Lobby" shows that a map load was requested.
        SceneManager.LoadSceneAsync("Lobby");
        scene = LobbyScene.Build();
    }

    public void Dispose()
    {
        scene.root.SetActive(false);
        PhotonLobbyEzController.Instance.Action_Matching_Cancel();
    }

    /// <summary>
    /// Both helpers go through reflection: Text reads a named Text field of the lobby, and Click
    /// runs a named button's onClick listeners directly with no input events.
    /// </summary>
    Text Text(string name) => Field<Text>(scene.lobby, name);
    void Click(string button) => Field<Button>(scene.lobby, button).onClick.Invoke();

    /// <summary>
    /// Saves a new profile, then deactivates and reactivates the lobby; the assertions after each
    /// call expect the card to show the new profile.
    /// </summary>
    void Reopen(int level, int grade, int exp)
    {
        LobbyScene.SaveProfile(1, level, grade, exp);
        scene.lobby.gameObject.SetActive(false);
        scene.lobby.gameObject.SetActive(true);
    }

    [Fact]
    public void HeroCardShowsLevelExpStarsThenUpgradeAndMax()
    {
        Assert.Equal("Knight", Text("textName").text);
        Assert.Equal("3", Text("textLevel").text);
        Assert.Equal("150/260", Text("textEXPProcess").text);
        // Worked value: 150 / 260 ≈ 0.5769, compared to 4 decimal places.
        Assert.Equal(150f / 260, Field<Image>(scene.lobby, "imageLevelProcess").fillAmount, 4);
        Assert.Equal(2, Field<GameObject[]>(scene.lobby, "stars").Count(s => s.activeSelf));
        Assert.False(Field<GameObject>(scene.lobby, "panelUpgrade").activeSelf);

        // At level 7 and grade 2 the bar reads 299/300; exp equal to 300 turns it into "Upgrade",
        // shows panelUpgrade and uses the configured upgrade colour.
        Reopen(7, 2, 299);
        Assert.Equal("299/300", Text("textEXPProcess").text);
        Reopen(7, 2, 300);
        Assert.Equal("Upgrade", Text("textEXPProcess").text);
        Assert.True(Field<GameObject>(scene.lobby, "panelUpgrade").activeSelf);
        Assert.Equal(GameConfigurations.Instance.colorCardUpgrade, Field<Image>(scene.lobby, "imageLevelProcess").color);

        // At grade 5 the text is "Max", the upgrade panel hides even with enough exp, and all five
        // stars are on.
        Reopen(7, 5, 1000);
        Assert.Equal("Max", Text("textEXPProcess").text);
        Assert.False(Field<GameObject>(scene.lobby, "panelUpgrade").activeSelf);
        Assert.Equal(5, Field<GameObject[]>(scene.lobby, "stars").Count(s => s.activeSelf));
    }

    [Fact]
    public void HeroButtonShowsEquipmentAndTheTabsFollow()
    {
        // The hero button hides the lobby, shows the equipment view with the hero's name and an
        // empty weapon text, and moves the enabled sprite to the equipment tab.
        Click("buttonHero");
        Assert.False(scene.lobby.gameObject.activeSelf);
        Assert.True(scene.equipment.gameObject.activeInHierarchy);
        Assert.Equal("Knight", Field<Text>(scene.equipment, "textHeroName").text);
        Assert.Equal(string.Empty, Field<Text>(scene.equipment, "textWeapon").text);
        Assert.Equal("spriteEnable", Field<Image>(scene.menu.buttonEquipment, "imageButton").sprite.name);
        Assert.Equal("spriteDisable", Field<Image>(scene.menu.buttonLobby, "imageButton").sprite.name);

        scene.menu.buttonLobby.GetComponent<Button>().onClick.Invoke();
        Assert.True(scene.lobby.gameObject.activeInHierarchy);
        Assert.False(scene.equipment.gameObject.activeSelf);
        Assert.Equal("spriteEnable", Field<Image>(scene.menu.buttonLobby, "imageButton").sprite.name);
    }

    /// <summary>
    /// Runs once per button: PvP and Solo must both show a countdown of 01:28 after 2 seconds,
    /// start as master client, and keep the Lobby scene until the timeout.
    /// </summary>
    [Theory]
    [InlineData("buttonPlay", "PvP")]
    [InlineData("buttonPlay_solo", "Solo")]
    public void SearchShowsCountdownAndStartsAtTimeoutAsMasterWithAnotherPlayer(string button, string mode)
    {
        Click(button);
        Run(2);
        Assert.Equal(mode, PvPGameConfig.PvP_current_gameMode.GameModeName);
        Assert.True(PhotonNetwork.isMasterClient);
        Assert.True(Shown(scene.lobby, "textConnectEstimateTime"));
        Assert.StartsWith("Estimated time 01:28\n Players found 1/4", Text("textConnectEstimateTime").text);
        Assert.Matches("Players found [1-3]/4", Text("text_FakeText").text);

        // After another player joins and 32 seconds in all, the count reads 2/4 and no map has
        // loaded; 93 seconds in all load PvP_Map1, close the room and set the fake count to 4/4.
        PhotonNetwork.AddOtherPlayer();
        Run(30);
        Assert.Contains("Players found 2/4", Text("textConnectEstimateTime").text);
        Assert.Equal("Lobby", SceneManager.GetActiveScene().name);
        Run(61);
        Assert.Equal("PvP_Map1", SceneManager.GetActiveScene().name);
        Assert.False(PhotonNetwork.room.IsOpen);
        Assert.Equal("Players found 4/4", Text("text_FakeText").text);
    }

    [Fact]
    public void PlayersFillingTheRoomStartTheMatchAtOnce()
    {
        Click("buttonPlay");
        Run(2);
        // Three others plus the local player make 4, and the map then loads within a 0.1-second
        // run, with no wait for the timeout.
        for (int i = 0; i < 3; i++)
        {
            PhotonNetwork.AddOtherPlayer();
        }
        Run(0.1);
        Assert.Equal("PvP_Map1", SceneManager.GetActiveScene().name);
        Assert.Equal(GameDB.Instance.heroStatManager.GetHeroByID(1), GameContext.currentHero);
    }

    [Fact]
    public void AloneTheRoomIsLeftForANewSearchThenCancelledAtTimeout()
    {
        Click("buttonPlay");
        Run(2);
        // Kept to check that after 27 seconds alone the search has left this room, closed it and
        // joined a different one.
        Room first = PhotonNetwork.room;
        Run(25);
        Assert.NotNull(PhotonNetwork.room);
        Assert.NotSame(first, PhotonNetwork.room);
        Assert.False(first.IsOpen);

        // At 92 seconds in all the search gives up: Play shows again, Cancel hides, Photon
        // disconnects and the scene stays Lobby.
        Run(65);
        Assert.True(Shown(scene.lobby, "buttonPlay"));
        Assert.False(Shown(scene.lobby, "buttonCancel"));
        Assert.False(PhotonNetwork.connected);
        Assert.Equal("Lobby", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void OfflineSoloLoadsTheMapWithoutCancel()
    {
        // The offline solo button loads the map at once, with no Run call, and neither Play nor
        // Cancel stays visible.
        Click("buttonPlay_solo_noPlayer");
        Assert.True(PhotonNetwork.offlineMode);
        Assert.NotNull(PhotonNetwork.room);
        Assert.False(PvPGameConfig.PvP_current_gameMode.AllowPlayer);
        Assert.Equal("PvP_Map1", SceneManager.GetActiveScene().name);
        Assert.False(Shown(scene.lobby, "buttonPlay"));
        Assert.False(Shown(scene.lobby, "buttonCancel"));
    }

    [Fact]
    public void CancelStopsTheSearch()
    {
        Click("buttonPlay");
        Run(2);
        Click("buttonCancel");
        Assert.True(Shown(scene.lobby, "buttonPlay"));
        Assert.False(Shown(scene.lobby, "buttonCancel"));
        Assert.False(Shown(scene.lobby, "textConnectStatus"));
        Assert.False(Shown(scene.lobby, "textConnectEstimateTime"));
        Assert.False(PhotonNetwork.connected);
        Assert.False(PhotonLobbyEzController.Instance.isJoiningMatch);

        // After 5 more seconds the status text is still null and no room exists.
        Run(5);
        Assert.Null(Text("textConnectStatus").text);
        Assert.Null(PhotonNetwork.room);
        Assert.False(Shown(scene.lobby, "textConnectEstimateTime"));
    }

    [Fact]
    public void QuickTestsLoadTheMap()
    {
        Click("buttonPlay");
        scene.lobby.Test_SoloTest();
        Assert.Equal("Training", PvPGameConfig.PvP_current_gameMode.GameModeName);
        Assert.Equal("PvP_Map1", SceneManager.GetActiveScene().name);
        Run(0.1);
        Assert.Null(PhotonNetwork.room);
        Assert.Contains("Players found 1/1", Text("textConnectEstimateTime").text);

        // The scene name is reset so that the map name asserted next can only come from Test_Tut.
        SceneManager.LoadSceneAsync("Lobby");
        scene.lobby.Test_Tut();
        Assert.Equal("Tutorial", PvPGameConfig.PvP_current_gameMode.GameModeName);
        Assert.Equal(3, PvPGameConfig.PvP_Last_Mode);
        Assert.Equal("PvP_Map1", SceneManager.GetActiveScene().name);
        Assert.Equal("Archer", GameContext.currentHero.HeroName);
        // The tutorial is expected to save the Archer's loadout: Staff as weapon, Fireball in the
        // first skill slot and nothing in the second.
        CharacterData saved = DataManager.GetCharacterData(DataManager.GetHeroSelected());
        Assert.Equal("Staff", saved.weapon.Name);
        Assert.Equal("Fireball", saved.skills[0].Name);
        Assert.Null(saved.skills[1]);
    }

    [Fact]
    public void DisablingTheLobbyClosesOpenBoxes()
    {
        // Each box becomes currentBaseBox when enabled, so after both are enabled it is the second
        // one; disabling the lobby must then deactivate both.
        BaseBox[] boxes = { Engine.Create<BaseBox>("box1"), Engine.Create<BaseBox>("box2") };
        Array.ForEach(boxes, b => b.gameObject.SetActive(true));
        Assert.Same(boxes[1], BaseBox.currentBaseBox);

        scene.lobby.gameObject.SetActive(false);
        Assert.All(boxes, b => Assert.False(b.gameObject.activeSelf));
    }
}
