// Stand-in for Photon networking (PUN), a game server with its client library that is not
// rebuilt here. It is one client in one process: no server, no other players; what is raised for
// all comes straight back to this process's listeners. Only the members the game calls are here.
namespace Photon
{
    /// <summary>Base of the game's networked behaviours.</summary>
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
    }
}

namespace ExitGames.Client.Photon
{
    public class Hashtable : System.Collections.Generic.Dictionary<object, object>
    {
        /// <summary>Takes every entry of the other table, replacing those with the same key.</summary>
        public void Merge(Hashtable other)
        {
            foreach (var pair in other)
            {
                this[pair.Key] = pair.Value;
            }
        }
    }
}

public delegate void EventCallback(byte eventCode, object content, int senderId);

public static class PhotonNetwork
{
    /// <summary>The local player; this process is also the master client.</summary>
    public static PhotonPlayer player = new PhotonPlayer(1, true);

    public static Room room = new Room();

    public static bool connected;

    public static PhotonPlayer masterClient
    {
        get { return player; }
    }

    public static bool isMasterClient
    {
        get { return masterClient == player; }
    }

    public static event EventCallback OnEventCall;

    public static bool RaiseEvent(byte eventCode, object eventContent, bool sendReliable)
    {
        if (!connected)
        {
            return false;
        }

        OnEventCall?.Invoke(eventCode, eventContent, player.ID);
        return true;
    }
}

public class PhotonPlayer
{
    public readonly int ID;
    public readonly bool IsLocal;
    public readonly ExitGames.Client.Photon.Hashtable CustomProperties = new ExitGames.Client.Photon.Hashtable();

    public PhotonPlayer(int id, bool isLocal)
    {
        ID = id;
        IsLocal = isLocal;
    }

    public void SetCustomProperties(ExitGames.Client.Photon.Hashtable propertiesToSet)
    {
        CustomProperties.Merge(propertiesToSet);
    }
}

public class Room
{
    public readonly ExitGames.Client.Photon.Hashtable CustomProperties = new ExitGames.Client.Photon.Hashtable();

    public void SetCustomProperties(ExitGames.Client.Photon.Hashtable propertiesToSet)
    {
        CustomProperties.Merge(propertiesToSet);
    }
}

/// <summary>Marks a method that other clients may call.</summary>
[System.AttributeUsage(System.AttributeTargets.Method)]
public class PunRPC : System.Attribute
{
}

/// <summary>Who sent a network message.</summary>
public struct PhotonMessageInfo
{
    public PhotonPlayer sender;

    public PhotonMessageInfo(PhotonPlayer sender)
    {
        this.sender = sender;
    }
}
