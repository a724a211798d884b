[System.Serializable]
public class UpStarManager
{
    public UpStarHero[] upStars;

    public UpStarHero GetData(int grade, int level)
    {
        return System.Array.Find(upStars, u => u.Grade == grade && u.Level == level);
    }
}

/// <summary>
/// The EXP a hero needs to reach this level at this grade.
/// </summary>
[System.Serializable]
public class UpStarHero
{
    public int Grade;
    public int Level;
    public int ExpRequired;
}
