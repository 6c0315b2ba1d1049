// Stand-in for Photon PUN, a game server's client, plain and in process with one local client:
// connecting, rooms and their players, custom properties, network instantiation and RPCs by
// method name. Callbacks reach every script that has them on the next frame, as PUN delivers them
// from its own update. PhotonServer is the server's side, for the example and the tests.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public enum PhotonTargets { All, Others }

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute { }

public class RoomOptions
{
	public byte MaxPlayers;
}

public class TypedLobby { }

public class PhotonPlayer
{
	public int ID { get; internal set; }
	public string NickName;
	public Hashtable CustomProperties { get; } = new Hashtable();

	internal PhotonPlayer(int id, string name) { ID = id; NickName = name; }

	/// <summary>Merges the given properties; a null value removes its key.</summary>
	public void SetCustomProperties(Hashtable propertiesToSet, Hashtable expectedValues = null, bool webForward = false)
	{
		Room.Merge(CustomProperties, propertiesToSet);
	}

	public override string ToString() { return NickName + "#" + ID; }
}

/// <summary>PUN's score extension on a player, kept in its "score" property.</summary>
public static class PunPlayerScores
{
	public static void SetScore(this PhotonPlayer player, int newScore)
	{
		player.SetCustomProperties(new Hashtable { { "score", newScore } });
	}

	public static int GetScore(this PhotonPlayer player)
	{
		object score = player.CustomProperties["score"];
		return score is int ? (int)score : 0;
	}
}

public class Room
{
	public string Name { get; internal set; }
	public Hashtable CustomProperties { get; } = new Hashtable();
	public bool IsOpen = true;
	public int MaxPlayers;
	internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
	internal int masterId;
	internal int nextId = 1;

	public int PlayerCount { get { return players.Count; } }

	/// <summary>Open, with a free seat.</summary>
	internal bool HasSeat { get { return IsOpen && (MaxPlayers == 0 || PlayerCount < MaxPlayers); } }

	public void SetCustomProperties(Hashtable propertiesToSet, Hashtable expectedValues = null, bool webForward = false)
	{
		Merge(CustomProperties, propertiesToSet);
	}

	internal static void Merge(Hashtable into, Hashtable from)
	{
		if (from == null) return;
		foreach (var pair in from) {
			if (pair.Value == null) into.Remove(pair.Key);
			else into[pair.Key] = pair.Value;
		}
	}

	internal PhotonPlayer Add(string name)
	{
		var p = new PhotonPlayer(nextId++, name);
		players.Add(p);
		if (players.Count == 1) masterId = p.ID;
		return p;
	}

	/// <summary>Takes a player out; the master's role passes to the lowest id left.</summary>
	internal void Remove(PhotonPlayer p)
	{
		players.Remove(p);
		if (p.ID == masterId && players.Count > 0) masterId = players.Min(x => x.ID);
	}
}

public class PhotonView : MonoBehaviour
{
	public int viewID;

	public void RPC(string methodName, PhotonTargets target, params object[] parameters)
	{
		PhotonServer.sent.Add(viewID + " " + methodName + (parameters == null ? "" : " " + string.Join(" ", parameters)));
		if (target == PhotonTargets.All) Receive(methodName, parameters);
	}

	internal void Receive(string methodName, object[] parameters)
	{
		foreach (MonoBehaviour b in gameObject.GetComponents<MonoBehaviour>()) {
			MethodInfo m = Engine.Find(b.GetType(), methodName);
			if (m != null && m.IsDefined(typeof(PunRPC), false)) m.Invoke(b, m.GetParameters().Length == 0 ? null : parameters);
		}
	}
}

public static class PhotonNetwork
{
	internal static Room current;
	static int lastViewId;
	static bool joining;

	static PhotonNetwork()
	{
		Engine.resets.Add(() => {
			connected = false; current = null; lastViewId = 0; joining = false;
			player = new PhotonPlayer(-1, "");
			PhotonServer.rooms.Clear(); PhotonServer.sent.Clear(); PhotonServer.roomsMade = 0;
		});
	}

	public static bool autoJoinLobby = true;
	public static bool automaticallySyncScene;
	public static bool connected { get; private set; }
	public static PhotonPlayer player { get; private set; } = new PhotonPlayer(-1, "");
	public static Room room { get { return current; } }
	public static bool isMasterClient { get { return current != null && current.masterId == player.ID; } }

	public static PhotonPlayer[] playerList {
		get { return current == null ? new PhotonPlayer[0] : current.players.OrderBy(p => p.ID).ToArray(); }
	}

	public static string playerName {
		get { return player.NickName; }
		set { player.NickName = value; }
	}

	static void Later(Action change, string callback, params object[] args)
	{
		Engine.NextFrame(() => {
			change();
			Engine.SendToAll(callback, args);
		});
	}

	public static bool ConnectUsingSettings(string gameVersion)
	{
		Later(() => connected = true, "OnConnectedToMaster");
		return true;
	}

	public static void Disconnect()
	{
		Later(() => { Leave(); connected = false; }, "OnDisconnectedFromPhoton");
	}

	/// <summary>Begins a join or create when connected, not joining and in no room; else logs why and refuses.</summary>
	static bool BeginJoin(string operation)
	{
		if (connected && current == null && !joining) {
			joining = true;
			return true;
		}
		Debug.LogError(operation + " failed: " + (connected ? "the client is joining or in a room" : "not connected"));
		return false;
	}

	/// <summary>Joins an open room with a free seat, else reports that none was found.</summary>
	public static bool JoinRandomRoom()
	{
		if (!BeginJoin("JoinRandomRoom")) return false;
		Room found = PhotonServer.rooms.FirstOrDefault(r => r.HasSeat);
		if (found == null) {
			Later(() => joining = false, "OnPhotonRandomJoinFailed", (object)new object[] { (short)32760, "No match found" });
		} else {
			Later(() => Enter(found), "OnJoinedRoom");
		}
		return true;
	}

	public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
	{
		if (!BeginJoin("CreateRoom")) return false;
		var created = new Room { Name = roomName ?? "Room" + ++PhotonServer.roomsMade, MaxPlayers = roomOptions == null ? 0 : roomOptions.MaxPlayers };
		PhotonServer.rooms.Add(created);
		Later(() => Enter(created), "OnJoinedRoom");
		return true;
	}

	static void Enter(Room r)
	{
		PhotonPlayer me = r.Add(player.NickName);
		me.CustomProperties.Clear();
		foreach (var pair in player.CustomProperties) me.CustomProperties[pair.Key] = pair.Value;
		player = me;
		current = r;
		joining = false;
	}

	/// <summary>Leaves the room; back on the master server, PUN reports the connection again.</summary>
	public static bool LeaveRoom()
	{
		if (current == null) return false;
		Later(Leave, "OnLeftRoom");
		Later(() => { }, "OnConnectedToMaster");
		return true;
	}

	static void Leave()
	{
		if (current == null) return;
		current.Remove(player);
		if (current.PlayerCount == 0) PhotonServer.rooms.Remove(current);
		current = null;
	}

	public static void LoadLevel(int levelNumber) { SceneManager.LoadScene(levelNumber); }

	public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group)
	{
		return Spawn(prefabName, position, player.ID);
	}

	/// <summary>Instantiates a network prefab whose views the given player owns.</summary>
	internal static GameObject Spawn(string prefabName, Vector3 position, int ownerId)
	{
		GameObject prefab = Resources.Load<GameObject>(prefabName);
		if (prefab == null) {
			Debug.LogError("PhotonNetwork.Instantiate: no prefab named " + prefabName);
			return null;
		}
		GameObject made = UnityEngine.Object.Instantiate(prefab);
		made.transform.position = position;
		foreach (PhotonView view in made.GetComponentsInChildren<PhotonView>()) view.viewID = ownerId * 1000 + ++lastViewId;
		return made;
	}

	public static void Destroy(PhotonView targetView) { UnityEngine.Object.Destroy(targetView.gameObject); }

	public static bool SetPlayerCustomProperties(Hashtable customProperties)
	{
		player.SetCustomProperties(customProperties);
		return true;
	}
}

/// <summary>
/// The game server's side, in process, for the example and the tests: other players join, leave,
/// set properties, open rooms, load a scene as master, set room properties, instantiate network
/// prefabs as master, send RPCs to the local client's views and drop the connection.
/// </summary>
public static class PhotonServer
{
	internal static readonly List<Room> rooms = new List<Room>();
	internal static int roomsMade;

	/// <summary>What the local client sent to the others: "VIEWID METHOD ARGS".</summary>
	public static readonly List<string> sent = new List<string>();

	static Room Local()
	{
		if (PhotonNetwork.current == null) throw new InvalidOperationException("the local player is in no room");
		return PhotonNetwork.current;
	}

	/// <summary>Another player joins the local player's room; a full or closed room seats nobody.</summary>
	public static void Join(string name)
	{
		Room r = Local();
		if (!r.HasSeat) throw new InvalidOperationException("the room is full or closed");
		r.Add(name);
	}

	public static void Leave(string name)
	{
		Room r = Local();
		r.Remove(Player(r, name));
	}

	public static void SetProperty(string name, string key, object value)
	{
		Room r = PhotonNetwork.current ?? rooms.FirstOrDefault(x => x.players.Any(p => p.NickName == name));
		if (r == null) throw new InvalidOperationException("no room has " + name);
		Player(r, name).SetCustomProperties(new Hashtable { { key, value } });
	}

	/// <summary>Another player opens a room of its own, which it holds as master.</summary>
	public static void OpenRoom(string name)
	{
		var r = new Room { Name = name + "'s room", MaxPlayers = 4 };
		r.Add(name);
		rooms.Add(r);
	}

	/// <summary>The master loads a scene; with automaticallySyncScene the local client follows.</summary>
	public static void LoadLevel(int index)
	{
		Local();
		if (PhotonNetwork.automaticallySyncScene) SceneManager.LoadScene(index);
	}

	/// <summary>Another client sets a property of the local player's room, else of the room opened last.</summary>
	public static void SetRoomProperty(string key, object value)
	{
		Room r = PhotonNetwork.current ?? rooms.LastOrDefault();
		if (r == null) throw new InvalidOperationException("there is no room");
		r.SetCustomProperties(new Hashtable { { key, value } });
	}

	/// <summary>The room's master instantiates a network prefab, as on its own client.</summary>
	public static void Spawn(string prefabName, Vector3 position)
	{
		PhotonNetwork.Spawn(prefabName, position, Local().masterId);
	}

	/// <summary>The connection to the local client drops.</summary>
	public static void Drop()
	{
		if (!PhotonNetwork.connected) throw new InvalidOperationException("not connected");
		PhotonNetwork.Disconnect();
	}

	public static void Rpc(int viewId, string method, object[] args)
	{
		PhotonView view = Engine.SceneComponents<PhotonView>().FirstOrDefault(v => v.viewID == viewId);
		if (view == null) throw new InvalidOperationException("no view " + viewId);
		view.Receive(method, args);
	}

	static PhotonPlayer Player(Room r, string name)
	{
		PhotonPlayer p = r.players.FirstOrDefault(x => x.NickName == name && x != PhotonNetwork.player);
		if (p == null) throw new InvalidOperationException("no player " + name);
		return p;
	}
}

namespace Photon
{
	/// <summary>PUN's base for scripts that use the network: photonView and the callbacks.</summary>
	public class PunBehaviour : UnityEngine.MonoBehaviour
	{
		public PhotonView photonView { get { return GetComponent<PhotonView>(); } }
		public virtual void OnConnectedToMaster() { }
		public virtual void OnPhotonRandomJoinFailed(object[] codeAndMsg) { }
		public virtual void OnJoinedRoom() { }
		public virtual void OnLeftRoom() { }
		public virtual void OnDisconnectedFromPhoton() { }
	}
}
