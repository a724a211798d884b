using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the selected hero with its weapon and skills. An empty slot is blank.
/// </summary>
public class HE_PanelHeroEquipment : MonoBehaviour
{
    [SerializeField]
    Text textHeroName;

    [SerializeField]
    Text textWeapon;

    [SerializeField]
    Text[] textSkills;

    public void SetupHeroData(Hero hero, CharacterData characterData)
    {
        textHeroName.text = hero.HeroName;
        textWeapon.text = characterData.weapon != null ? characterData.weapon.Name : string.Empty;
        for (int i = 0; i < textSkills.Length; i++)
        {
            bool hasSkill = characterData.skills != null && i < characterData.skills.Length && characterData.skills[i] != null;
            textSkills[i].text = hasSkill ? characterData.skills[i].Name : string.Empty;
        }
    }
}
