using UnityEngine;

/// <summary>
/// The player's saved state, kept in PlayerPrefs. The login that writes the name and PlayFab ID is
/// not part of this code.
/// </summary>
public static class DataManager
{
    public static string PlayerName
    {
        get { return PlayerPrefs.GetString("PlayerName"); }
    }

    public static string UserPlayfabID
    {
        get { return PlayerPrefs.GetString("UserPlayfabID"); }
    }

    public static int GetHeroSelected()
    {
        return PlayerPrefs.GetInt("HeroSelected", 1);
    }

    public static void SetHeroSelected(int heroId)
    {
        PlayerPrefs.SetInt("HeroSelected", heroId);
    }

    public static int GetHeroLevel(int heroId)
    {
        return PlayerPrefs.GetInt("HeroLevel_" + heroId, 1);
    }

    public static int GetHeroGrade(int heroId)
    {
        return PlayerPrefs.GetInt("HeroGrade_" + heroId, 1);
    }

    public static int GetHeroEXP(int heroId)
    {
        return PlayerPrefs.GetInt("HeroEXP_" + heroId, 0);
    }

    /// <summary>
    /// A hero with nothing saved gets an empty CharacterData.
    /// </summary>
    public static CharacterData GetCharacterData(int heroId)
    {
        string json = PlayerPrefs.GetString("CharacterData_" + heroId);
        return string.IsNullOrEmpty(json) ? new CharacterData() : JsonUtility.FromJson<CharacterData>(json);
    }

    public static void SetCharacterData(int heroId, CharacterData characterData)
    {
        PlayerPrefs.SetString("CharacterData_" + heroId, JsonUtility.ToJson(characterData));
    }
}
