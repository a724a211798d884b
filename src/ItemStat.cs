/// <summary>
/// A passive, skill or weapon as the cards and info panels show it.
/// </summary>
[System.Serializable]
public class ItemStat
{
    public int ID;
    public string Name;
    public string Description;
}

[System.Serializable]
public class Passive : ItemStat
{
}

[System.Serializable]
public class SkillStat : ItemStat
{
}

[System.Serializable]
public class WeaponStat : ItemStat
{
}
