/*
 * Fills the name, description and level texts for a passive, a skill or a weapon. All three public
 * methods pass their item to one writer, which takes the shared ItemStat base.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a passive, skill or weapon with its level.
/// </summary>
public class HE_PanelSkillInfo : MonoBehaviour
{
    [SerializeField]
    Text textName;

    [SerializeField]
    Text textDescription;

    [SerializeField]
    Text textLevel;

    public void ShowPassiveInfo(Passive passive, int level)
    {
        ShowInfo(passive, level);
    }

    public void ShowSkillInfo(SkillStat skill, int level)
    {
        ShowInfo(skill, level);
    }

    public void ShowWeaponInfo(WeaponStat weapon, int level)
    {
        ShowInfo(weapon, level);
    }

    void ShowInfo(ItemStat item, int level)
    {
        textName.text = item.Name;
        textDescription.text = item.Description;
        // Adding the empty string turns the int into text, so 3 becomes "3".
        textLevel.text = level + string.Empty;
    }
}
