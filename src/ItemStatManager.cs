/// <summary>
/// Shared ID lookup for the passive, skill and weapon tables. Each subclass's getter calls Find,
/// which returns the first item with that ID, or null when none has it.
/// </summary>
[System.Serializable]
public class ItemStatManager<T> where T : ItemStat
{
    public T[] items;

    protected T Find(int id)
    {
        return System.Array.Find(items, x => x.ID == id);
    }
}

[System.Serializable]
public class PassiveStatManager : ItemStatManager<Passive>
{
    public Passive GetPassiveById(int id)
    {
        return Find(id);
    }
}

[System.Serializable]
public class SkillStatManager : ItemStatManager<SkillStat>
{
    public SkillStat GetSkillByID(int id)
    {
        return Find(id);
    }
}

[System.Serializable]
public class WeaponStatManager : ItemStatManager<WeaponStat>
{
    public WeaponStat GetWeaponByID(int id)
    {
        return Find(id);
    }
}
