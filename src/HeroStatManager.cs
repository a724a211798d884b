/*
 * Hero tables as loaded from JSON. A hero is found by ID, and its stats or ability by an exact
 * level and grade pair. Each lookup returns null when no row matches.
 */
using UnityEngine;

[System.Serializable]
public class HeroStatManager
{
    public Hero[] heroes;

    public Hero GetHeroByID(int heroId)
    {
        // Array.Find returns the first match, so a later row with a duplicate ID is never
        // returned.
        return System.Array.Find(heroes, h => h.ID == heroId);
    }
}

/// <summary>
/// A hero's stats per level and grade, and its ability. The head icon is a blank placeholder.
/// </summary>
[System.Serializable]
public class Hero
{
    public int ID;
    public string HeroName;
    public Sprite headIcon = new Sprite();
    public HeroData[] heroData;
    public HeroAbility ability;

    public HeroData GetHeroData(int level, int grade)
    {
        // Both values must match: asking for level 3 grade 2 gives null if only level 3 grade 1
        // exists.
        return System.Array.Find(heroData, d => d.Level == level && d.Grade == grade);
    }
}

[System.Serializable]
public class HeroData
{
    public int Level;
    public int Grade;
    public int Hp;
}

[System.Serializable]
public class HeroAbility
{
    public AbilityData[] abilityData;

    public AbilityData GetAbilityData(int level, int grade)
    {
        return System.Array.Find(abilityData, d => d.Level == level && d.Grade == grade);
    }
}

[System.Serializable]
public class AbilityData
{
    public int Level;
    public int Grade;
    public int power;
}
