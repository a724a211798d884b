/*
 * Runs the lobby panel. When the panel is shown it displays the selected hero's level, experience
 * bar and stars. When a play button is pressed it runs the matchmaking countdown. The click
 * handlers copy a game mode into PvPGameConfig.PvP_current_gameMode, ask PhotonLobbyEzController
 * to connect or start, and arm online_Time_newSearch and online_Time_endSearch. Update counts
 * search time, refreshes the estimate and player-found texts, and starts the match or cancels once
 * the timeout passes. Photon callbacks registered in Awake turn the connection into matching, and
 * on success they tween both player counts up to the mode's maximum.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class LB_PanelLobbyController : MonoBehaviour
{
    #region Private Properties
    /// <summary>
    /// Real player count in the estimate text. It is read from the room every search frame until a
    /// match succeeds, and after that it is tweened.
    /// </summary>
    int _numPlayer_found = 1;
    /// <summary>
    /// Displayed count that moves at random to look like players arriving. It is reset to 1
    /// whenever the search clock is set to zero.
    /// </summary>
    int _numPlayer_found_fake = 1;

    [SerializeField]
    Transform heroModelPos;

    [SerializeField]
    Button buttonHero;

    [SerializeField]
    Text textLevel;

    [SerializeField]
    Image imageLevelProcess;

    [SerializeField]
    Text textName;

    [SerializeField]
    GameObject[] stars;

    [SerializeField]
    GameObject panelUpgrade;

    [SerializeField]
    Text textEXPProcess;

    [SerializeField]
    PanelMenuController panelMenuController;

    [SerializeField]
    HE_PanelHeroEquipment panelEquipment;

    HE_HeroModel currentHeroModel = null;

    #endregion Private Properties

    #region Private UI 
    [SerializeField]
    GameObject panelLoading;

    [SerializeField, HeaderAttribute("Button")]
    Button buttonPlay;

    [SerializeField]
    Button buttonPlay_solo;

    [SerializeField]
    Button buttonPlay_solo_noPlayer;

    [SerializeField]
    Button buttonCancel;

    [SerializeField]
    Text textConnectStatus;
    [SerializeField]
    Text textConnectEstimateTime;
    [SerializeField]
    Text text_FakeText;

    [SerializeField]
    PhotonView photonView;

    #endregion Private UI


    #region Monobehaviour Lifecycle


    private float _online_timeCount_Set;
    /// <summary>
    /// Setting this to exactly zero, as every play handler does, also resets the fake count, so
    /// each new search starts by showing one player.
    /// </summary>
    private float _online_timeCount
    {
        get
        {
            return _online_timeCount_Set;
        }
        set
        {
            _online_timeCount_Set = value;
            if(value == 0)
            {
                _numPlayer_found_fake  = 1;
            }
        }
    }

    /// <summary>
    /// Search seconds after which, if no match can start, a room holding one player or fewer is
    /// left. Zero turns this step off.
    /// </summary>
    private float online_Time_newSearch;
    /// <summary>
    /// Search seconds after which the match starts or the search is cancelled. A positive value
    /// also marks a search as running.
    /// </summary>
    private float online_Time_endSearch;
    /// <summary>
    /// Seconds remaining. It is kept in a field so the success tween can keep printing the last
    /// estimate.
    /// </summary>
    private float _timeLeft;

    private float _timeElapsed;

    /// <summary>
    /// Countdown in seconds to the next change of the fake count. It holds MzU.StopValue until
    /// Awake draws a starting value.
    /// </summary>
    private float _timeToUpdateFakePlayerNumber = MzU.StopValue;


    void Awake()
    {
        

        // Falls back to a PhotonView on the same object when none is assigned in the inspector.
        if(photonView == null)
        {
            photonView = GetComponent<PhotonView>();
        }

        buttonHero.onClick.AddListener(OnClickHero);
        buttonPlay.onClick.AddListener(OnClickPlay);
        buttonPlay_solo.onClick.AddListener(OnClickPlaySolo);
        buttonPlay_solo_noPlayer.onClick.AddListener(OnClickPlaySolo_noPlayer);
        buttonCancel.onClick.AddListener(OnClickCancel);
        panelLoading.SetActive(false);

        PhotonLobbyEzController.Instance.Init(photonView);

        // These callbacks form a chain: connecting to master starts matching, joining a room only
        // logs, and a successful match freezes the search display.
        PhotonLobbyEzController.Instance.CallBack_OnConnectedToMaster = CallBack_OnConnectedToMaster;
        PhotonLobbyEzController.Instance.CallBack_OnJoinedRoom = CallBack_OnJoinRoom;
        PhotonLobbyEzController.Instance.CallBack_OnPhotonSuccessMatching = CallBack_OnSuccessMatching;
        textConnectEstimateTime.gameObject.SetActive(false);

        // Integer Random.Range excludes its upper bound, so the first fake update comes after 1 or
        // 2 seconds.
        _timeToUpdateFakePlayerNumber = Random.Range(1, 3);
    }


    private bool _runFakePlayerShow;
    /// <summary>
    /// Set to true only on a successful match. After that the fake count stops changing and the
    /// room count is no longer read, so both numbers are left to the success tweens.
    /// </summary>
    private bool useFakeNum = false;
    /// <summary>
    /// Runs when MzU.ManualCountdown returns 1. It raises the fake count to at least the real room
    /// count, then moves it down 1, up 2 or up 1, and clamps it to between 1 and MaxPlayer - 1. The
    /// next change comes in 1 to 3 seconds.
    /// </summary>
    private void UpdateFakePlayerNumber()
    {
        if(useFakeNum)
        {
            return;
        }
        _runFakePlayerShow = true;
        if (MzU.ManualCountdown(ref _timeToUpdateFakePlayerNumber) == 1)
        {
            int fake = _numPlayer_found_fake;

            _timeToUpdateFakePlayerNumber = Random.Range(1, 4);
            if (PhotonNetwork.room != null)
            {
                int actual = PhotonNetwork.room.PlayerCount;

                if (actual == PvPGameConfig.PvP_current_gameMode.MaxPlayer)
                {
                    fake = actual;
                    return;
                }
                else
                {
                    if (fake < actual)
                    {
                        fake = actual;
                    }
                }
            }

            // The first draw gives a 1 in 4 chance of dropping by one. Otherwise a second draw
            // gives 1 in 4 of rising by two, so 3/16 of changes rise by two and 9/16 rise by one.
            if (Random.Range(0, 4) == 1)
            {
                fake--;
            }
            else if (Random.Range(0, 4) == 1)
            {
                fake += 2;
            }
            else
            {
                fake++;
            }

            // Keeps the fake count below a full room. For example, MaxPlayer 4 caps it at 3, so
            // the display reaches full only through the success tween.
            if (fake > PvPGameConfig.PvP_current_gameMode.MaxPlayer - 1)
            {
                fake = PvPGameConfig.PvP_current_gameMode.MaxPlayer - 1;
            }

            // Needed because the fake count starts at 1 and the random step can take it lower.
            if (fake <= 0)
            {
                fake = 1;
            }
            _numPlayer_found_fake = fake;
        }
    }

    /// <summary>
    /// _timeElapsed keeps running all the time and drives the dots on the connecting text. The
    /// search logic runs only while online_Time_endSearch is positive, meaning a search is in
    /// progress.
    /// </summary>
    void Update()
    {
        _timeElapsed += Time.deltaTime;

        if (online_Time_endSearch > 0)
        {

            // Search time counts only while no match is being joined. During a join the waiting
            // overlay is shown instead, so the timeout cannot fire in the middle of a join.
            if (PhotonLobbyEzController.Instance.isJoiningMatch == false)
            {
                _online_timeCount += Time.deltaTime;
            }
            else
            {
                GameContext.Waiting.ShowWaiting(string.Empty);
            }
            if (online_Time_endSearch > 0)
            {
                // Once the timeout has passed, StartMatch is called if the controller reports that
                // a match can start. Otherwise the search is cancelled exactly as if Cancel had
                // been pressed.
                if (_online_timeCount > online_Time_endSearch)
                {
                    if (PhotonLobbyEzController.Instance.CanStartMatch)
                    {
                        Debug.LogError("  PhotonLobbyEzController.Instance.StartMatch();");
                        PhotonLobbyEzController.Instance.StartMatch();
                        return;
                    }
                    else
                    {
                        Debug.LogError("Cancel");
                        OnClickCancel();
                        return;
                    }
                }
                else
                {
                    UpdateFakePlayerNumber();

                    _timeLeft = PvPGameConfig.Online_Matching_TimeOut - _online_timeCount;
                    // For example, a _timeLeft of 95 seconds prints minutes 01 and seconds 35. The
                    // int casts drop any fraction.
                    string new_text = string.Format(GameMessage.ESTIMATE_TIME, ((int)(_timeLeft / 60)).ToString("00"), ((int)(_timeLeft % 60)).ToString("00"));
                    
                    if (!useFakeNum)
                    {                                                       
                        if (PhotonNetwork.room != null)
                        {
                            _numPlayer_found = PhotonNetwork.room.PlayerCount;
                        }
                    }

                    // Shows the found count once in a room, or always when the mode does not allow
                    // players. Otherwise it shows the connecting text with one to three dots that
                    // cycle with elapsed seconds; at 4.2 seconds, 4 % 3 = 1 gives two dots.
                    if ((PhotonNetwork.room != null || !PvPGameConfig.PvP_current_gameMode.AllowPlayer))
                    {
                        new_text += "\n " + string.Format(GameMessage.PLAYER_FOUND, _numPlayer_found, PvPGameConfig.PvP_current_gameMode.MaxPlayer);
                    }
                    else if(PvPGameConfig.PvP_current_gameMode.AllowPlayer){
                        new_text += "\n " + GameMessage.TRY_TO_CONNECT;

                        for(int i = 0; i <= (int)_timeElapsed%3;i++)
                        {
                            new_text += ".";
                        }

                    }

                    if (PhotonNetwork.isMasterClient)
                    {
                        new_text += "\n== Is MAsTER ==";
                    }
                    textConnectEstimateTime.text = new_text;
                    textConnectEstimateTime.gameObject.SetActive(true);


                    // The fake count goes to its own text every search frame, separately from the
                    // real count above.
                    text_FakeText.text = string.Format(GameMessage.PLAYER_FOUND, _numPlayer_found_fake, PvPGameConfig.PvP_current_gameMode.MaxPlayer);
                }

                // Fires at most once per search, because online_Time_newSearch is zeroed when it
                // triggers.
                if (online_Time_newSearch > 0)
                {
                    if ((_online_timeCount > online_Time_newSearch) && !PhotonLobbyEzController.Instance.CanStartMatch)
                    {
                        Debug.Log("<color=red>Start new search</color>");
                        online_Time_newSearch = 0;

                        // Only a room with one player or fewer is left, and the room is disabled
                        // through the lobby controller before leaving.
                        if ((PhotonNetwork.room != null && PhotonNetwork.room.PlayerCount <= 1))
                        {
                            PhotonLobbyEzController.Instance.DisableRoom();
                            PhotonNetwork.LeaveRoom();
                        }
                    }
                }
            }
        }
    }
    #endregion Monobehaviour Lifecycle


    #region Mono Events
    /// <summary>
    /// Refreshes the hero card every time the panel is shown, and puts the play and cancel buttons
    /// back in the idle state.
    /// </summary>
    private void OnEnable()
    {
        int currentHeroId = DataManager.GetHeroSelected();
        Hero hero = GameDB.Instance.heroStatManager.GetHeroByID(currentHeroId);
        var characterData = DataManager.GetCharacterData(currentHeroId);
        GameContext.currentHero = hero;
        panelEquipment.SetupHeroData(hero, characterData);

        int heroLevel = DataManager.GetHeroLevel(currentHeroId);
        int heroGrade = DataManager.GetHeroGrade(currentHeroId);
        int heroEXP = DataManager.GetHeroEXP(currentHeroId);
        UpStarHero upstarData;
        int maxEXP;
        // Sets the experience target. Below level 7 it is the next level's requirement in the same
        // grade. At level 7 it is level 1 of the next grade, and at grade 5 or above it is a fixed
        // 1000.
        if (heroLevel < 7)
        {
            upstarData = GameDB.Instance.upStarManager.GetData(heroGrade, heroLevel + 1);
            maxEXP = upstarData.ExpRequired;
        }
        else
        {
            if (heroGrade < 5)
            {
                upstarData = GameDB.Instance.upStarManager.GetData(heroGrade + 1, 1);
                maxEXP = upstarData.ExpRequired;
            }
            else
            {
                maxEXP = 1000;
            }
        }
        textLevel.text = heroLevel + string.Empty;
        textEXPProcess.text = heroEXP + "/" + maxEXP;
        imageLevelProcess.color = GameConfigurations.Instance.colorHeroEXPNormal;

        textName.text = hero.HeroName;
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].SetActive(i < heroGrade);
        }
        panelUpgrade.SetActive(false);
        // At level 7 with enough experience, the bar shows the upgrade prompt for grades below 5
        // and the max label for higher grades.
        if (heroLevel == 7)
        {
            if (heroGrade < 5)
            {
                if (heroEXP >= maxEXP)
                {
                    textEXPProcess.text = GameString.UPGRADE;
                    imageLevelProcess.color = GameConfigurations.Instance.colorCardUpgrade;
                    panelUpgrade.SetActive(true);
                }
            }
            else
            {
                if (heroEXP >= maxEXP)
                {
                    textEXPProcess.text = GameString.MAX;
                    imageLevelProcess.color = GameConfigurations.Instance.colorHeroEXPMax;
                }
            }
        }
        // For example, 300 of 600 experience fills half the bar. Experience above the target gives
        // a value over 1, which Image clamps to a full bar.
        imageLevelProcess.fillAmount = (float)heroEXP / maxEXP;

        buttonPlay.gameObject.SetActive(true);
        buttonCancel.gameObject.SetActive(false);
        panelLoading.SetActive(false);
        textConnectStatus.text = null;
        textConnectStatus.gameObject.SetActive(false);
    }

    /// <summary>
    /// Starts an online search in PLAY mode. It swaps Play for Cancel, connects through the lobby
    /// controller, loops a loading text tween and arms both search timers.
    /// </summary>
    private void OnClickPlay()
    {
        if(PhotonNetwork.connected)
        {
            Debug.Log("yolo");
        }
        buttonPlay.gameObject.SetActive(false);
        buttonCancel.gameObject.SetActive(true);
        panelLoading.SetActive(true);
        int mode_index = -1;
        // Copies the chosen mode's rules into the shared current mode and stores the index
        // returned by the lookup in PvP_Last_Mode.
        PvPGameConfig.PvP_current_gameMode.Clone(GameDB.Instance.gameModeRuleManager.GetGameModeByEnum(PvPManager.PvPGameMode.PLAY, out mode_index));
        PvPGameConfig.PvP_Last_Mode = mode_index;

        PhotonLobbyEzController.Instance.Action_ConnectPT();

        textConnectStatus.gameObject.SetActive(true);
        string[] anim =
            {
                "LOADING",
                "LOADING.",
                "LOADING..",
                "LOADING..."
            };
        // SetLoops(-1) repeats the dot animation until the tween is killed, which OnClickCancel
        // does.
        textConnectStatus.TweenUI(anim, 3.0f).SetLoops(-1);

        _online_timeCount = 0;
        // Integer Random.Range picks 10 to 24 seconds for the retry step.
        online_Time_newSearch = Random.Range(10, 25);
        Debug.Log("TIME SEARCH=" + online_Time_newSearch);
        // Setting a positive online_Time_endSearch switches Update into its search branch.
        online_Time_endSearch = PvPGameConfig.Online_Matching_TimeOut;



    }


    /// <summary>
    /// Same flow as OnClickPlay, but with the PLAY_SOLO mode rules.
    /// </summary>
    private void OnClickPlaySolo()
    {
        if (PhotonNetwork.connected)
        {
            Debug.Log("yolo");
        }

        buttonPlay.gameObject.SetActive(false);
        buttonCancel.gameObject.SetActive(true);

        panelLoading.SetActive(true);
        int mode_index = -1;
        PvPGameConfig.PvP_current_gameMode.Clone(GameDB.Instance.gameModeRuleManager.GetGameModeByEnum(PvPManager.PvPGameMode.PLAY_SOLO, out mode_index));

        Debug.LogError(PvPGameConfig.PvP_current_gameMode.AllowPlayer);
        PvPGameConfig.PvP_Last_Mode = mode_index;

        PhotonLobbyEzController.Instance.Action_ConnectPT();
        textConnectStatus.gameObject.SetActive(true);
        string[] anim =
            {
                "LOADING",
                "LOADING.",
                "LOADING..",
                "LOADING..."
            };
        textConnectStatus.TweenUI(anim, 3.0f).SetLoops(-1);

        _online_timeCount = 0;
        online_Time_newSearch = Random.Range(10, 25);
        Debug.Log("TIME SEARCH=" + online_Time_newSearch);
        online_Time_endSearch = PvPGameConfig.Online_Matching_TimeOut;



    }


    /// <summary>
    /// Uses the PLAY_SOLO rules with AllowPlayer forced off, and starts through Editor_StartGame
    /// instead of connecting. Cancel stays hidden for this path.
    /// </summary>
    private void OnClickPlaySolo_noPlayer()
    {
        if (PhotonNetwork.connected)
        {
            Debug.Log("yolo");
        }
        buttonPlay.gameObject.SetActive(false);
        buttonCancel.gameObject.SetActive(false);
        panelLoading.SetActive(true);
        int mode_index = -1;
        PvPGameConfig.PvP_current_gameMode.Clone(GameDB.Instance.gameModeRuleManager.GetGameModeByEnum(PvPManager.PvPGameMode.PLAY_SOLO, out mode_index));

        // With AllowPlayer false, Update shows the player-found line even when there is no room.
        PvPGameConfig.PvP_current_gameMode.AllowPlayer = false;
        PvPGameConfig.PvP_Last_Mode = mode_index;

        PhotonLobbyEzController.Instance.Editor_StartGame();

        textConnectStatus.gameObject.SetActive(true);
        string[] anim =
            {
                "LOADING",
                "LOADING.",
                "LOADING..",
                "LOADING..."
            };
        textConnectStatus.TweenUI(anim, 3.0f).SetLoops(-1);

        _online_timeCount = 0;
        online_Time_newSearch = Random.Range(10, 25);
        Debug.Log("TIME SEARCH=" + online_Time_newSearch);
        online_Time_endSearch = PvPGameConfig.Online_Matching_TimeOut;
    }

    /// <summary>
    /// Returns the panel to idle and zeroes both timers, which stops Update's search branch. Update
    /// also calls this when the timeout passes and no match can start.
    /// </summary>
    private void OnClickCancel()
    {
        buttonPlay.gameObject.SetActive(true);
        buttonCancel.gameObject.SetActive(false);
        panelLoading.SetActive(false);
        PhotonLobbyEzController.Instance.Action_Matching_Cancel();
        textConnectStatus.DOKill();
        textConnectStatus.text = null;
        textConnectStatus.gameObject.SetActive(false);

        online_Time_newSearch = 0;
        online_Time_endSearch = 0;
        textConnectEstimateTime.gameObject.SetActive(false);
    }

    /// <summary>
    /// Clears every box on the current BaseBox, if there is one, when the lobby panel is hidden.
    /// </summary>
    private void OnDisable()
    {
        if (BaseBox.currentBaseBox != null)
        {
            BaseBox.currentBaseBox.ClearAllBox();
        }
    }

    #endregion Mono Events
    #region Button Event
    private void OnClickHero()
    {
        panelMenuController.OnButtonEquipChange(true);
    }
    #endregion Button_Events


    #region PhotonCallbacks
    private void CallBack_OnConnectedToMaster()
    {
        Debug.Log("connect to master");
        PhotonLobbyEzController.Instance.Action_Matching_Start();
    }

    private void CallBack_OnJoinRoom()
    {
        if (PhotonNetwork.room != null)
        {
            Debug.Log("join Room " + PhotonNetwork.room.PlayerCount + "_mode= " + PvPGameConfig.PvP_current_gameMode.GameModeName);
        }
    }



    /// <summary>
    /// Freezes the search display. useFakeNum stops the random changes and room reads, and two
    /// DOTween tweens count both numbers up to MaxPlayer over 2 seconds. Zeroing the timers ends
    /// Update's search branch, so from then on only the tweens write the texts.
    /// </summary>
    private void CallBack_OnSuccessMatching()
    {
        Debug.LogError("<color=red>=======SUCCESS MATCHING=========</color>");

        #region Playoffset Show Wait Time
        useFakeNum = true;
        int tw = _numPlayer_found;


        DOTween.To(() => tw
    , x => {
        tw = x;
        _numPlayer_found = x;

        // The estimate is rebuilt from the last _timeLeft, which stops changing once the timers
        // are zeroed.
        string new_text = string.Format(GameMessage.ESTIMATE_TIME, ((int)(_timeLeft / 60)).ToString("00"), ((int)(_timeLeft % 60)).ToString("00"));

        if (useFakeNum)
        {
            textConnectEstimateTime.text = new_text;
        }
    }
    , PvPGameConfig.PvP_current_gameMode.MaxPlayer, 2.0f)
            .OnComplete(() =>
        {
        });

        int numP = _numPlayer_found_fake;
        DOTween.To(() => numP
    , x => {
        numP = x;
        _numPlayer_found_fake = x;  
        if (useFakeNum)
        {
            text_FakeText.text = string.Format(GameMessage.PLAYER_FOUND, _numPlayer_found_fake, PvPGameConfig.PvP_current_gameMode.MaxPlayer);
        }
    }

    , PvPGameConfig.PvP_current_gameMode.MaxPlayer, 2.0f

            ).OnComplete(() =>
        {
        });

        #endregion Playoffset Show Wait Time

        online_Time_newSearch = 0;
        online_Time_endSearch = 0;
    }





    #endregion PhotonCallbacks


    #region Quick Test
    /// <summary>
    /// Skips matchmaking. It loads the TRAINING rules, has the lobby controller set up its data and
    /// loads PvP_Map1 asynchronously.
    /// </summary>
    public void Test_SoloTest()
    {
        int mode_index = -1;
        PvPGameConfig.PvP_current_gameMode.Clone(GameDB.Instance.gameModeRuleManager.GetGameModeByEnum(PvPManager.PvPGameMode.TRAINING, out mode_index));
        PvPGameConfig.PvP_Last_Mode = mode_index;
        PhotonLobbyEzController.Instance.SetupData();
        GameContext.LoadLevelAsyn("PvP_Map1", true);
    }

    /// <summary>
    /// Forces hero 5 with a fixed loadout before loading the TUT mode on the same map. Only the
    /// first of the two skill slots is filled.
    /// </summary>
    public void Test_Tut()
    {
        DataManager.SetHeroSelected(5);

        CharacterData cdata = new CharacterData();
        cdata.heroSkin = 0;
        cdata.weapon = GameDB.Instance.weaponStatManager.GetWeaponByID(5);
        cdata.skills = new SkillStat[2];
        cdata.skills[0] = GameDB.Instance.skillStatManager.GetSkillByID(1);
        DataManager.SetCharacterData(5, cdata);

        int mode_index = -1;
        PvPGameConfig.PvP_current_gameMode.Clone(GameDB.Instance.gameModeRuleManager.GetGameModeByEnum(PvPManager.PvPGameMode.TUT, out mode_index));
        PvPGameConfig.PvP_Last_Mode = mode_index;
        PhotonLobbyEzController.Instance.SetupData();
        GameContext.LoadLevelAsyn("PvP_Map1", true);
    }
    #endregion



}
