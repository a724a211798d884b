/*
 * Fills a level-up popup that compares a hero at one level with the next level in the same grade,
 * and hides itself when OK is pressed. SetLevelUp reads hero data and ability data for level and
 * level + 1. It then writes the head icon, stars, level numbers, health and damage into the paired
 * current and next fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelHeroLevelUp : MonoBehaviour
{
    #region Public Properties 
    public Image imageHeroCurentLevel;
    public Image imageHeroNextLevel;
    public Image[] imageStarsCurrentLevel;
    public Image[] imageStarNextLevel;
    public Text textCurrentLevel;
    public Text textNextLevel;
    public GameObject currentLevelData;
    public GameObject nextLevelData;
    public Text currentLevelHealth;
    public Text nextLevelHealth;
    public Text currentLevelDamage;
    public Text nextLevelDamage;
    public Button buttonOK;
    #endregion Public Properties 
    #region Monobehaviour Lifecyle
    void Start ()
    {
        buttonOK.onClick.AddListener (ClosePanel);
    }
    void Update ()
    {
    }
    #endregion Monobehaviour Lifecyle
    #region Public Functions 
    public void SetLevelUp (int heroID, int grade, int level)
    {
        var heroStat = GameDB.Instance.heroStatManager.GetHeroByID (heroID);
        var herodata = heroStat.GetHeroData (level, grade);
        var heroNextLevelData = heroStat.GetHeroData (level + 1, grade);
        var abilityData = heroStat.ability.GetAbilityData (level , grade);
        var abilityNextLevelData = heroStat.ability.GetAbilityData (level + 1, grade);
        imageHeroCurentLevel.sprite = heroStat.headIcon;
        imageHeroNextLevel.sprite = heroStat.headIcon;
        // Both star rows show the same grade because a level-up stays within one grade; for
        // example, grade 3 enables stars 0 to 2. The loop indexes the next-level row by the
        // current row's length, so both arrays need at least that many entries.
        for (int i = imageStarsCurrentLevel.Length - 1; i >= 0; i--)
        {
            imageStarsCurrentLevel [i].sprite = (i < grade) ? GameConfigurations.Instance.starEnable : GameConfigurations.Instance.starDisable;
            imageStarNextLevel [i].sprite =  (i < grade) ? GameConfigurations.Instance.starEnable : GameConfigurations.Instance.starDisable;
        }
        textCurrentLevel.text = level + string.Empty;
        textNextLevel.text = (level + 1) + string.Empty;
        currentLevelHealth.text = herodata.Hp + string.Empty;
        currentLevelDamage.text = abilityData.power + string.Empty;
        nextLevelHealth.text = heroNextLevelData.Hp + string.Empty;
        nextLevelDamage.text = abilityNextLevelData.power + string.Empty;
    }
    #endregion Public Functions 
    #region Private Functions
    public void ClosePanel ()
    {
        gameObject.SetActive (false);
    }
    #endregion Private Functions
}
