// Stand-in for the Photon PUN client, not the client: no game server is run. Rooms live in this
// process; callbacks reach every active PunBehaviour on the next frame (offline mode: at once)
// through a hidden MonoBehaviour. AddOtherPlayer plays the other side of the network.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PhotonView : MonoBehaviour
{
}

public class PhotonPlayer
{
}

public class RoomOptions
{
    public byte MaxPlayers;
}

public class Room
{
    public int PlayerCount { get; internal set; }
    public int MaxPlayers { get; internal set; }
    public bool IsOpen { get; set; } = true;
    public bool IsVisible { get; set; } = true;
}

public static class PhotonNetwork
{
    static readonly List<Room> rooms = new List<Room>();
    static readonly List<Action<Photon.PunBehaviour>> pending = new List<Action<Photon.PunBehaviour>>();
    static Handler handler;
    static bool online;

    public static bool offlineMode { get; set; }
    public static bool connected => online || offlineMode;
    public static Room room { get; private set; }
    public static bool isMasterClient { get; private set; }

    public static bool ConnectUsingSettings(string gameVersion)
    {
        online = true;
        Send(b => b.OnConnectedToMaster());
        return true;
    }

    public static void Disconnect()
    {
        Leave();
        online = offlineMode = false;
        pending.Clear();
    }

    /// <summary>Joins an open, visible room of that size that is not full.</summary>
    public static bool JoinRandomRoom(Hashtable expectedCustomRoomProperties, byte expectedMaxPlayers)
    {
        Room found = rooms.Find(r => r.IsOpen && r.IsVisible && r.PlayerCount < r.MaxPlayers && r.MaxPlayers == expectedMaxPlayers);
        if (found == null)
        {
            Send(b => b.OnPhotonRandomJoinFailed(new object[] { (short)32760, "No match found" }));
            return true;
        }
        Enter(found, false);
        return true;
    }

    /// <summary>The creator is the master client.</summary>
    public static bool CreateRoom(string roomName, RoomOptions roomOptions)
    {
        var created = new Room { MaxPlayers = roomOptions.MaxPlayers };
        rooms.Add(created);
        Enter(created, true);
        return true;
    }

    /// <summary>Back on the master server, which calls OnConnectedToMaster again.</summary>
    public static bool LeaveRoom()
    {
        Leave();
        Send(b => b.OnConnectedToMaster());
        return true;
    }

    /// <summary>The stand-in's own: another player joins the current room.</summary>
    public static void AddOtherPlayer()
    {
        if (room != null)
        {
            room.PlayerCount++;
            Send(b => b.OnPhotonPlayerConnected(new PhotonPlayer()));
        }
    }

    static void Enter(Room joined, bool master)
    {
        room = joined;
        room.PlayerCount++;
        isMasterClient = master;
        Send(b => b.OnJoinedRoom());
    }

    static void Leave()
    {
        if (room != null && --room.PlayerCount == 0)
        {
            rooms.Remove(room);
        }
        room = null;
        isMasterClient = false;
    }

    static void Send(Action<Photon.PunBehaviour> callback)
    {
        if (offlineMode)
        {
            Deliver(callback);
            return;
        }
        handler ??= new GameObject("[PhotonMono]").AddComponent<Handler>();
        pending.Add(callback);
    }

    static void Deliver(Action<Photon.PunBehaviour> callback) =>
        Array.ForEach(UnityEngine.Object.FindObjectsOfType<Photon.PunBehaviour>(), callback);

    class Handler : MonoBehaviour
    {
        void Update()
        {
            var now = pending.ToArray();
            pending.Clear();
            Array.ForEach(now, Deliver);
        }
    }
}

namespace Photon
{
    public class PunBehaviour : MonoBehaviour
    {
        public virtual void OnConnectedToMaster() { }
        public virtual void OnJoinedRoom() { }
        public virtual void OnPhotonRandomJoinFailed(object[] codeAndMsg) { }
        public virtual void OnPhotonPlayerConnected(PhotonPlayer newPlayer) { }
    }
}
