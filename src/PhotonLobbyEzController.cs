using UnityEngine;

/// <summary>
/// Connects to Photon and finds or creates a room for the current PvP mode. The lobby hands in its
/// PhotonView and the callbacks it wants.
/// </summary>
public class PhotonLobbyEzController : Photon.PunBehaviour
{
    private static PhotonLobbyEzController _instance;

    /// <summary>
    /// Made on first use, on a GameObject of its own.
    /// </summary>
    public static PhotonLobbyEzController Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameObject("PhotonLobbyEzController").AddComponent<PhotonLobbyEzController>();
            }
            return _instance;
        }
    }

    public System.Action CallBack_OnConnectedToMaster;
    public System.Action CallBack_OnJoinedRoom;
    public System.Action CallBack_OnPhotonSuccessMatching;

    public bool isJoiningMatch;

    PhotonView photonView;

    public void Init(PhotonView view)
    {
        photonView = view;
    }

    /// <summary>
    /// True in a room as master with another player in it, or in a mode without players.
    /// </summary>
    public bool CanStartMatch
    {
        get
        {
            if (!PvPGameConfig.PvP_current_gameMode.AllowPlayer)
            {
                return true;
            }
            return PhotonNetwork.room != null && PhotonNetwork.isMasterClient && PhotonNetwork.room.PlayerCount > 1;
        }
    }

    public void Action_ConnectPT()
    {
        if (PhotonNetwork.connected)
        {
            OnConnectedToMaster();
        }
        else
        {
            PhotonNetwork.ConnectUsingSettings("1.0");
        }
    }

    public void Action_Matching_Start()
    {
        isJoiningMatch = true;
        PhotonNetwork.JoinRandomRoom(null, (byte)PvPGameConfig.PvP_current_gameMode.MaxPlayer);
    }

    public void Action_Matching_Cancel()
    {
        isJoiningMatch = false;
        PhotonNetwork.Disconnect();
    }

    public void StartMatch()
    {
        DisableRoom();
        if (CallBack_OnPhotonSuccessMatching != null)
        {
            CallBack_OnPhotonSuccessMatching();
        }
        SetupData();
        GameContext.LoadLevelAsyn("PvP_Map1", true);
    }

    /// <summary>
    /// Closes the room and hides it from random joins.
    /// </summary>
    public void DisableRoom()
    {
        PhotonNetwork.room.IsOpen = false;
        PhotonNetwork.room.IsVisible = false;
    }

    /// <summary>
    /// Plays offline: a room of its own, straight onto the map.
    /// </summary>
    public void Editor_StartGame()
    {
        PhotonNetwork.offlineMode = true;
        CreateRoom();
        SetupData();
        GameContext.LoadLevelAsyn("PvP_Map1", true);
    }

    public void SetupData()
    {
        GameContext.currentHero = GameDB.Instance.heroStatManager.GetHeroByID(DataManager.GetHeroSelected());
    }

    #region PhotonCallbacks
    public override void OnConnectedToMaster()
    {
        if (CallBack_OnConnectedToMaster != null)
        {
            CallBack_OnConnectedToMaster();
        }
    }

    public override void OnPhotonRandomJoinFailed(object[] codeAndMsg)
    {
        CreateRoom();
    }

    public override void OnJoinedRoom()
    {
        isJoiningMatch = false;
        GameContext.Waiting.gameObject.SetActive(false);
        if (CallBack_OnJoinedRoom != null)
        {
            CallBack_OnJoinedRoom();
        }
        StartMatchIfFull();
    }

    public override void OnPhotonPlayerConnected(PhotonPlayer newPlayer)
    {
        StartMatchIfFull();
    }
    #endregion PhotonCallbacks

    void CreateRoom()
    {
        PhotonNetwork.CreateRoom(null, new RoomOptions() { MaxPlayers = (byte)PvPGameConfig.PvP_current_gameMode.MaxPlayer });
    }

    /// <summary>
    /// The master starts the match once the room is full; a started room is closed.
    /// </summary>
    void StartMatchIfFull()
    {
        if (PhotonNetwork.isMasterClient && PhotonNetwork.room.IsOpen && PhotonNetwork.room.PlayerCount == PhotonNetwork.room.MaxPlayers)
        {
            StartMatch();
        }
    }
}
