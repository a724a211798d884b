using UnityEngine;

/// <summary>
/// The game's data tables, loaded once from Resources/GameDB.json. A lookup with no row returns null.
/// </summary>
[System.Serializable]
public class GameDB
{
    private static GameDB _instance;

    public static GameDB Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = JsonUtility.FromJson<GameDB>(Resources.Load<TextAsset>("GameDB").text);
            }
            return _instance;
        }
    }

    public HeroStatManager heroStatManager;
    public ChestContentManager chestContentManager;
    public PassiveStatManager passiveStatManager;
    public SkillStatManager skillStatManager;
    public WeaponStatManager weaponStatManager;
    public UpStarManager upStarManager;
    public GameModeRuleManager gameModeRuleManager;
}
