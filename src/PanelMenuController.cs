using UnityEngine;

/// <summary>
/// Main menu: switches between the lobby and the hero equipment panel and selects the matching tab.
/// </summary>
public class PanelMenuController : MonoBehaviour
{
    public GameObject panelLobby;
    public GameObject panelEquipment;
    public ButtonMainMenu buttonLobby;
    public ButtonMainMenu buttonEquipment;

    public void OnButtonEquipChange(bool isEquip)
    {
        panelLobby.SetActive(!isEquip);
        panelEquipment.SetActive(isEquip);
        buttonLobby.EnableButton(!isEquip);
        buttonEquipment.EnableButton(isEquip);
    }
}
