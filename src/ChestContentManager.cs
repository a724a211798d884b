[System.Serializable]
public class ChestContentManager
{
    public ChestContent[] chestContents;
}

public enum CARD_TYPE
{
    PASSIVE, SKILL, WEAPON
}

/// <summary>
/// A card that unlocks at a user level. TypeID is the passive, skill or weapon it stands for.
/// </summary>
[System.Serializable]
public class ChestContent
{
    public CARD_TYPE Type;
    public int TypeID;
    public int UserLevelUnlock;
    public string Name;
}
