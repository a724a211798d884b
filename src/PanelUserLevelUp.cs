/*
 * Shows a popup of the cards unlocked at a new user level. It is created lazily from a prefab and
 * kept as one static instance. Instance() creates or reactivates it. SetLevelUp collects every
 * chest content whose UserLevelUnlock equals the level, then either shows the full-card object or
 * reveals up to six pooled cards one at a time. OnDisable returns the cards to the pool and raises
 * OnClosePanel. Escape is blocked while the panel is enabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PanelUserLevelUp : MonoBehaviour
{
    #region Instance 
    private static PanelUserLevelUp _instance;
    #endregion Instance

    #region Events
    public System.Action OnClosePanel;
    #endregion Events

    [SerializeField]
    Text textLevel;

    [SerializeField]
    Transform cardContainer;

    [SerializeField]
    Button buttonClose;

    [SerializeField]
    PanelCardUnlock cardUnlockPrefab;

    List<ChestContent> listChestContent = new List<ChestContent>();

    [SerializeField]
    GameObject objectFullCard;

    [SerializeField]
    float timeDelaySpawnCard;

    [SerializeField]
    HE_PanelSkillInfo panelInfo;

    PanelCardUnlock[] panelCards;

    /// <summary>
    /// Reactivates the instance on every call, so OnEnable has already run by the time the caller
    /// invokes SetLevelUp.
    /// </summary>
    public static PanelUserLevelUp Instance()
    {
        if (_instance == null)
        {
            _instance = Instantiate(PopupManager.Instance.panelUserLevelUp);
        }
        _instance.gameObject.SetActive(true);
        return _instance;
    }

    #region Monobehaviour Lifecyle
    void OnEnable()
    {
        GameContext.isDisableEscape = true;
        // Close stays hidden until the cards finish appearing, or until it turns out that no cards
        // unlock at this level.
        buttonClose.gameObject.SetActive(false);
        GetComponent<Canvas>().worldCamera = Camera.main;
    }
    void Start()
    {
        buttonClose.onClick.AddListener(() => { gameObject.SetActive(false); });
    }
    void Update()
    {
    }
    #endregion Monobehaviour Lifecyle

    #region Public Functions
    public void SetLevelUp(int levelUp)
    {
        textLevel.text = levelUp + string.Empty;
        listChestContent.Clear();
        var arrayChestContent = GameDB.Instance.chestContentManager.chestContents;
        for (int i = 0; i < arrayChestContent.Length; i++)
        {
            if (arrayChestContent[i].UserLevelUnlock == levelUp)
            {
                listChestContent.Add(arrayChestContent[i]);
            }
        }
        // With no unlocks for this level, the full-card object is shown and Close is offered at
        // once.
        if(listChestContent.Count == 0)
        {
            objectFullCard.SetActive(true);
            buttonClose.gameObject.SetActive(true);
        }
        else
        {
            objectFullCard.SetActive(false);
            StartCoroutine(IESpawnCardUnlock());
        }
    }

    public void ShowCardInfo(ChestContent content)
    {
        Debug.Log("Show Card Level");
        panelInfo.gameObject.SetActive(true);
        // Each card type is looked up by TypeID in its own manager and shown at level 1.
        if (content.Type == CARD_TYPE.PASSIVE)
        {
            Passive passive = GameDB.Instance.passiveStatManager.GetPassiveById(content.TypeID);
            panelInfo.ShowPassiveInfo(passive, 1);
        }
        else if (content.Type == CARD_TYPE.SKILL)
        {
            SkillStat skillStat = GameDB.Instance.skillStatManager.GetSkillByID(content.TypeID);
            panelInfo.ShowSkillInfo(skillStat, 1);
        }
        else if (content.Type == CARD_TYPE.WEAPON)
        {
            WeaponStat weapon = GameDB.Instance.weaponStatManager.GetWeaponByID(content.TypeID);
            panelInfo.ShowWeaponInfo(weapon, 1);
        }
    }
    #endregion Public Functions
    #region Private 
    private IEnumerator IESpawnCardUnlock()
    {
        yield return new WaitForSeconds(0.5f);
        // Caps the reveal at six cards; for example, nine unlocks show only the first six.
        int numberCard = listChestContent.Count > 6 ? 6 : listChestContent.Count;
        panelCards = new PanelCardUnlock[numberCard];
        for (int i = 0; i < numberCard; i++)
        {
            panelCards[i] = SimplePool.Spawn(cardUnlockPrefab);
            panelCards[i].transform.parent = cardContainer;
            panelCards[i].SetData(listChestContent[i]);
            panelCards[i].panelUserLevelUp = this;
        }

        // All cards are spawned and filled first, then activated one per timeDelaySpawnCard. Six
        // cards therefore take six delays after the initial half second.
        for (int i = 0; i < numberCard; i++)
        {
            yield return new WaitForSeconds(timeDelaySpawnCard);
            panelCards[i].ActiveCard();
            panelCards[i].panelUserLevelUp = this;
        }
        buttonClose.gameObject.SetActive(true);
    }
    #endregion Private 
    private void OnDisable()
    {
        GameContext.isDisableEscape = false;
        if(OnClosePanel != null)
        {
            OnClosePanel();
        }

        // Every spawned card goes back to the pool. The array is then cleared so that a later
        // disable does not despawn the same cards twice.
        if (panelCards != null &&  panelCards.Length > 0)
        {
            for (int i = 0; i < panelCards.Length; i++)
            {
                SimplePool.Despawn(panelCards[i].gameObject);
            }
            panelCards = null;
        }
    }
}
