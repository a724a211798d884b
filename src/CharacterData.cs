/// <summary>
/// What a hero wears: skin, weapon and skill slots. An empty slot is null.
/// </summary>
[System.Serializable]
public class CharacterData
{
    public int heroSkin;
    public WeaponStat weapon;
    public SkillStat[] skills;
}
