// Stand-in for Photon PUN classic (game server): offline mode played for real (a local room with the local player, callbacks sent by message name, RPCs run on the local views); online connecting is not rebuilt.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ExitGames.Client.Photon;
using UnityEngine;

namespace ExitGames.Client.Photon
{
    // Missing keys read as null.
    public class Hashtable : Dictionary<object, object>
    {
        public new object this[object key]
        {
            get { object v; return TryGetValue(key, out v) ? v : null; }
            set { base[key] = value; }
        }
    }
}

namespace Photon
{
    public class PunBehaviour : UnityEngine.MonoBehaviour
    {
        public PhotonView photonView
        {
            get { return GetComponent<PhotonView>(); }
        }

        public virtual void OnJoinedLobby() { }
        public virtual void OnJoinedRoom() { }
        public virtual void OnPhotonCreateRoomFailed(object[] codeAndMsg) { }
        public virtual void OnPhotonJoinRoomFailed(object[] codeAndMsg) { }
        public virtual void OnPhotonRandomJoinFailed(object[] codeAndMsg) { }
    }
}

/// <summary>
/// Only two targets exist here; PUN classic also has MasterClient and the buffered and via-server
/// variants.
/// </summary>
public enum PhotonTargets { All, Others }

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute
{
}

/// <summary>
/// PhotonStream has no members here, unlike PUN's stream, which carries isWriting, SendNext and
/// ReceiveNext for view serialization.
/// </summary>
public class PhotonStream
{
}

/// <summary>
/// PhotonMessageInfo is empty here; in PUN it carries the sender, the timestamp and the photonView
/// of the call.
/// </summary>
public class PhotonMessageInfo
{
}

public class TypedLobby
{
    public string Name;
    public LobbyType Type;
    public static readonly TypedLobby Default = new TypedLobby();
}

public class RoomOptions
{
    public byte MaxPlayers;
    public Hashtable CustomRoomProperties;
    public string[] CustomRoomPropertiesForLobby;
}

public class Room
{
    public string Name { get; private set; }
    public Hashtable CustomProperties { get; private set; }
    public Hashtable customProperties { get { return CustomProperties; } }
    public bool IsOpen { get; set; }
    public bool IsVisible { get; set; }
    public int MaxPlayers { get; set; }

    internal Room(string name, Hashtable properties, int maxPlayers)
    {
        Name = name;
        CustomProperties = new Hashtable();
        if (properties != null)
            foreach (KeyValuePair<object, object> kv in properties) CustomProperties[kv.Key] = kv.Value;
        IsOpen = true;
        IsVisible = true;
        MaxPlayers = maxPlayers;
    }
}

public class PhotonPlayer
{
    public bool IsLocal { get; private set; }
    public int ID { get; internal set; }
    public string NickName { get; set; }
    public Hashtable CustomProperties { get; private set; }

    public PhotonPlayer(bool isLocal, int actorID, string name)
    {
        IsLocal = isLocal;
        ID = actorID;
        NickName = name;
        CustomProperties = new Hashtable();
    }
}

public class PhotonView : UnityEngine.MonoBehaviour
{
    public int viewID;

    // Offline there are no other players: All runs the [PunRPC] method on this view's object now, Others reaches nobody.
    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        if (target != PhotonTargets.All) return;
        foreach (UnityEngine.MonoBehaviour mb in GetComponents<UnityEngine.MonoBehaviour>())
        {
            MethodInfo m = PhotonNetwork.FindMethod(mb.GetType(), methodName);
            // A name with no [PunRPC] method on this object is skipped without a word here, where
            // PUN logs an error.
            if (m != null && m.IsDefined(typeof(PunRPC), true)) m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, parameters, null);
        }
    }
}

public static class SceneManagerHelper
{
    public static string ActiveSceneName
    {
        get { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name; }
    }

    public static int ActiveSceneBuildIndex
    {
        get { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex; }
    }
}

public static class PhotonNetwork
{
    private static bool offline;
    private static Room offlineRoom;

    public static readonly PhotonPlayer player = new PhotonPlayer(true, -1, string.Empty);
    public static float BackgroundTimeout = 60f;

    // No Photon server is reachable here: online it never connects; offline it counts as connected.
    public static bool connected { get { return offline; } }
    public static bool insideLobby { get { return false; } }
    public static Room room { get { return offlineRoom; } }
    public static bool inRoom { get { return offlineRoom != null; } }
    public static bool isMasterClient { get { return offline; } }

    public static PhotonPlayer[] playerList
    {
        get { return offlineRoom != null ? new[] { player } : new PhotonPlayer[0]; }
    }

    public static bool offlineMode
    {
        get { return offline; }
        set
        {
            if (value == offline) return;
            offline = value;
            offlineRoom = null;
            player.ID = -1;
            if (value) SendMonoMessage("OnConnectedToMaster");
        }
    }

    public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        if (!offline) return false;
        if (offlineRoom != null)
        {
            SendMonoMessage("OnPhotonCreateRoomFailed", (object)new object[] { (short)32766, "Already in a room" });
            return false;
        }
        RoomOptions o = roomOptions ?? new RoomOptions();
        EnterRoom(roomName, o.CustomRoomProperties, o.MaxPlayers, true);
        return true;
    }

    public static bool JoinRandomRoom(Hashtable expectedCustomRoomProperties, byte expectedMaxPlayers, MatchmakingMode matchingType, TypedLobby typedLobby, string sqlLobbyFilter, string[] expectedUsers = null)
    {
        if (!offline) return false;
        if (offlineRoom != null)
        {
            SendMonoMessage("OnPhotonRandomJoinFailed", (object)new object[] { (short)32760, "Already in a room" });
            return false;
        }
        EnterRoom(null, expectedCustomRoomProperties, expectedMaxPlayers, false);
        return true;
    }

    public static bool JoinRoom(string roomName)
    {
        if (!offline) return false;
        if (offlineRoom != null)
        {
            SendMonoMessage("OnPhotonJoinRoomFailed", (object)new object[] { (short)32758, "Already in a room" });
            return false;
        }
        EnterRoom(roomName, null, 0, false);
        return true;
    }

    public static bool LeaveRoom(bool becomeInactive = true)
    {
        if (offlineRoom == null) return false;
        offlineRoom = null;
        player.ID = -1;
        SendMonoMessage("OnLeftRoom");
        return true;
    }

    public static void Disconnect()
    {
        if (!offline) return;
        offlineMode = false;
        SendMonoMessage("OnDisconnectedFromPhoton");
    }

    // The offline room holds only the local player, who is its master client.
    private static void EnterRoom(string name, Hashtable properties, int maxPlayers, bool created)
    {
        offlineRoom = new Room(string.IsNullOrEmpty(name) ? Guid.NewGuid().ToString() : name, properties, maxPlayers);
        player.ID = 1;
        if (created) SendMonoMessage("OnCreatedRoom");
        SendMonoMessage("OnJoinedRoom");
    }

    // Calls the named message on every active MonoBehaviour that has it, as the engine's SendMessage does.
    private static void SendMonoMessage(string methodName, params object[] args)
    {
        foreach (UnityEngine.MonoBehaviour mb in UnityEngine.Object.FindObjectsOfType<UnityEngine.MonoBehaviour>().ToList())
        {
            if (!mb) continue;
            MethodInfo m = FindMethod(mb.GetType(), methodName);
            if (m == null || m.GetParameters().Length != args.Length) continue;
            try { m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, null); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }

    // The most derived declaration wins, so methods that hide a base one are the ones called.
    internal static MethodInfo FindMethod(Type type, string name)
    {
        for (Type t = type; t != null && t != typeof(UnityEngine.MonoBehaviour); t = t.BaseType)
        {
            MethodInfo m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name);
            if (m != null) return m;
        }
        return null;
    }
}
