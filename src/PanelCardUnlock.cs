using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A card in the user level-up popup. It is filled face-down and turned face-up later; clicking it
/// shows the card's info in the popup.
/// </summary>
public class PanelCardUnlock : MonoBehaviour
{
    [SerializeField]
    Text textName;

    [SerializeField]
    GameObject cardBack;

    [SerializeField]
    Button buttonCard;

    public PanelUserLevelUp panelUserLevelUp;

    ChestContent content;

    void Awake()
    {
        buttonCard.onClick.AddListener(() => { panelUserLevelUp.ShowCardInfo(content); });
    }

    public void SetData(ChestContent content)
    {
        this.content = content;
        textName.text = content.Name;
        cardBack.SetActive(true);
    }

    public void ActiveCard()
    {
        cardBack.SetActive(false);
    }
}
