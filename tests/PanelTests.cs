/*
 * Builds single components with Engine.Create, fills the fields a scene would set, and checks each
 * panel or helper through its public calls and frames stepped by Engine.Step or Run. Tests that
 * activate objects leave them inactive at the end, because the engine's object list and coroutines
 * are static and later tests share them.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Host;
using static LobbyScene;

public class PanelTests
{
    [Fact]
    public void MenuButtonFollowsSelectionAndFadesWhileSelected()
    {
        var button = Engine.Create<ButtonMainMenu>("tab");
        // Set before SetActive(true), as the scene would set it, so the colour is already in place
        // when the button wakes.
        Engine.Set(button, "colorTextEnable", new Color(1, 0, 0));
        button.gameObject.SetActive(true);
        Image image = Field<Image>(button, "imageButton");

        button.EnableButton(true);
        Assert.Equal("spriteEnable", image.sprite.name);
        Assert.Equal(new Color(1, 0, 0), Field<Text>(button, "textTitle").color);
        // The alpha is about 0.5 after 1 second and back near 1 after another 1.1 seconds; the
        // ±0.05 range absorbs frame timing.
        Run(1);
        Assert.InRange(image.color.a, 0.45f, 0.55f);
        Run(1.1);
        Assert.InRange(image.color.a, 0.95f, 1.05f);

        // After deselection and 1 second, the disabled sprite and plain white must return,
        // whatever the fade reached.
        button.EnableButton(false);
        Run(1);
        Assert.Equal("spriteDisable", image.sprite.name);
        Assert.Equal(Color.white, image.color);
        button.gameObject.SetActive(false);
    }

    [Fact]
    public void PlayerNamePanelShowsNameOrPlayfabID()
    {
        LobbyScene.SaveProfile(1, 1, 1, 0);
        var byName = Engine.Create<LB_PanelPlayerName>("name");
        var byId = Engine.Create<LB_PanelPlayerName>("id");
        byId.ShowMode = LB_PanelPlayerName.SHOWMODE.PlayfabID;
        byName.gameObject.SetActive(true);
        byId.gameObject.SetActive(true);
        // The step sends Start to both panels before their texts are read; the two show modes give
        // the player name and the PlayFab ID respectively.
        Engine.Step(0.1f);
        Assert.Equal("Player One", byName.textPlayerName.text);
        Assert.Equal("5F3A9C21", byId.textPlayerName.text);
        byName.gameObject.SetActive(false);
        byId.gameObject.SetActive(false);
    }

    [Fact]
    public void HeroLevelUpComparesTwoLevelsAndCloses()
    {
        // The config is active first, and Assert.Same below compares against its own starEnable
        // and starDisable sprite objects.
        var config = Engine.Create<GameConfigurations>("config");
        config.gameObject.SetActive(true);
        var panel = Engine.Create<PanelHeroLevelUp>("heroLevelUp");
        panel.imageStarsCurrentLevel = Stars();
        panel.imageStarNextLevel = Stars();
        panel.gameObject.SetActive(true);
        Engine.Step(0.1f);

        // Expected for these arguments: levels 3 to 4, health 480 to 520, damage 62 to 68, the
        // first next-level star enabled and the second current-level star disabled.
        panel.SetLevelUp(5, 1, 3);
        Assert.Equal(new[] { "3", "4", "480", "520", "62", "68" },
            new[] { panel.textCurrentLevel, panel.textNextLevel, panel.currentLevelHealth, panel.nextLevelHealth, panel.currentLevelDamage, panel.nextLevelDamage }.Select(t => t.text));
        Assert.Same(config.starEnable, panel.imageStarNextLevel[0].sprite);
        Assert.Same(config.starDisable, panel.imageStarsCurrentLevel[1].sprite);

        panel.buttonOK.onClick.Invoke();
        Assert.False(panel.gameObject.activeSelf);
        config.gameObject.SetActive(false);
    }

    static Image[] Stars()
    {
        // Each Image sits on its own new GameObject, which is active from the start, since Create
        // leaves array fields to the host.
        return Enumerable.Range(0, 5).Select(i => new GameObject("star").AddComponent<Image>()).ToArray();
    }

    [Fact]
    public void UserLevelUpRevealsTheLevelsCardsThenCloses()
    {
        // The prefab gets a Canvas, an info panel as its child so that the clone's panelInfo
        // points at the clone's own copy after Remap, a card prefab, and a 0.3-second spawn delay.
        var prefab = Engine.Create<PanelUserLevelUp>("panelUserLevelUp");
        prefab.gameObject.AddComponent<Canvas>();
        var info = Engine.Create<HE_PanelSkillInfo>("panelInfo");
        info.transform.parent = prefab.transform;
        Engine.Set(prefab, "panelInfo", info);
        Engine.Set(prefab, "cardUnlockPrefab", Engine.Create<PanelCardUnlock>("card"));
        Engine.Set(prefab, "timeDelaySpawnCard", 0.3f);
        var popups = Engine.Create<PopupManager>("popups");
        popups.panelUserLevelUp = prefab;
        popups.gameObject.SetActive(true);

        PanelUserLevelUp panel = PanelUserLevelUp.Instance();
        bool closed = false;
        panel.OnClosePanel = () => closed = true;
        // Calling Instance is expected to set isDisableEscape before SetLevelUp runs.
        Assert.True(GameContext.isDisableEscape);
        panel.SetLevelUp(3);
        // Two 0.3-second steps bring six face-down cards; each further step turns over exactly
        // one, and the close button appears only after the sixth.
        Engine.Step(0.3f);
        Engine.Step(0.3f);
        PanelCardUnlock[] cards = Field<PanelCardUnlock[]>(panel, "panelCards");
        Assert.Equal(6, cards.Length);
        Assert.All(cards, c => Assert.True(FaceDown(c)));
        for (int revealed = 1; revealed <= 6; revealed++)
        {
            Assert.False(Shown(panel, "buttonClose"));
            Engine.Step(0.3f);
            Assert.Equal(revealed, cards.Count(c => !FaceDown(c)));
        }
        Assert.True(Shown(panel, "buttonClose"));

        // Clicking cards 0, 2 and 5 must each copy that card's name into the shared info panel.
        foreach (int card in new[] { 0, 2, 5 })
        {
            Field<Button>(cards[card], "buttonCard").onClick.Invoke();
            Assert.Equal(Field<Text>(cards[card], "textName").text, Field<Text>(Field<HE_PanelSkillInfo>(panel, "panelInfo"), "textName").text);
        }

        // Closing runs OnClosePanel, clears the escape lock and leaves no PanelCardUnlock on any
        // active object.
        Field<Button>(panel, "buttonClose").onClick.Invoke();
        Assert.True(closed);
        Assert.False(GameContext.isDisableEscape);
        Assert.Empty(Object.FindObjectsOfType<PanelCardUnlock>());

        PanelUserLevelUp.Instance().SetLevelUp(2);
        Engine.Step(0.3f);
        Engine.Step(0.3f);
        // At level 2 the cards are expected to be exactly Ice Shield and Tough Skin; sorting makes
        // the check independent of spawn order.
        Assert.Equal(new[] { "Ice Shield", "Tough Skin" }, Object.FindObjectsOfType<PanelCardUnlock>().Select(c => Field<Text>(c, "textName").text).OrderBy(n => n));

        panel.gameObject.SetActive(false);
        // Level 1 is expected to show the full card and the close button at once, with no Step and
        // no card spawned.
        PanelUserLevelUp.Instance().SetLevelUp(1);
        Assert.True(Shown(panel, "objectFullCard"));
        Assert.True(Shown(panel, "buttonClose"));
        Assert.Empty(Object.FindObjectsOfType<PanelCardUnlock>());
        panel.gameObject.SetActive(false);
        popups.gameObject.SetActive(false);
    }

    /// <summary>
    /// A card counts as face down while its cardBack object is active.
    /// </summary>
    static bool FaceDown(PanelCardUnlock card) => Field<GameObject>(card, "cardBack").activeSelf;

    [Fact]
    public void PoolObjectReturnsToThePoolOnce()
    {
        // The prefab stays inactive from Create; two spawns give two distinct clones.
        var prefab = Engine.Create<PoolObject>("bullet");
        PoolObject first = SimplePool.Spawn(prefab);
        PoolObject second = SimplePool.Spawn(prefab);
        Assert.NotSame(first, second);

        // A second Disable must not add the object to the pool twice: one spawn reuses it and the
        // next must give a new object.
        first.Disable();
        first.Disable();
        Assert.False(first.gameObject.activeSelf);
        PoolObject reused = SimplePool.Spawn(prefab);
        Assert.Same(first, reused);
        Assert.True(reused.gameObject.activeSelf);
        Assert.NotSame(first, SimplePool.Spawn(prefab));
        foreach (PoolObject bullet in Object.FindObjectsOfType<PoolObject>())
        {
            bullet.Disable();
        }
    }

    [Fact]
    public void RandomValueStaysWithinMinAndMax()
    {
        var value = new RandomValue { min = 2, max = 3 };
        // A thousand draws must all lie in the closed range from 2 to 3.
        Assert.All(Enumerable.Range(0, 1000).Select(i => value.GetValue()), v => Assert.InRange(v, 2f, 3f));
    }

    [Fact]
    public void SpriteFillerScalesFromTheOriginalSize()
    {
        var filler = Engine.Create<SpriteFiller>("filler");
        SpriteRenderer sprite = Field<SpriteRenderer>(filler, "sr");
        sprite.size = new Vector2(2, 1);
        filler.gameObject.SetActive(true);

        // The scale multiplies the original 2×1 size, giving 6×0.5; scale 1×1 gives 2×1 again, so
        // each call starts from the original size rather than from the last result.
        filler.SetScale(new Vector2(3, 0.5f));
        Assert.Equal(new Vector2(6, 0.5f), sprite.size);
        filler.SetScale(new Vector2(1, 1));
        Assert.Equal(new Vector2(2, 1), sprite.size);
        filler.gameObject.SetActive(false);
    }

    [Fact]
    public void ToHopListsEveryCombinationInOrder()
    {
        // Choosing 2 of 1..4 gives the 6 combinations in lexicographic order, each written with a
        // trailing comma; choosing 0 gives one empty combination, and choosing more than n gives
        // none.
        Assert.Equal(new[] { "1,2,", "1,3,", "1,4,", "2,3,", "2,4,", "3,4," }, new ToHop().main(2, 4).Select(c => c.ToString()));
        Assert.Equal(new[] { "" }, new ToHop().main(0, 3).Select(c => c.ToString()));
        Assert.Empty(new ToHop().main(4, 3));
    }
}
