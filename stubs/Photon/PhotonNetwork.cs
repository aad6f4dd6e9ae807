// Replacement for the Photon PUN 1 client, only the names the game calls. It talks to PhotonRelay
// over TCP; callbacks go by name to every active behaviour, on the main thread, pumped each frame
// by a hidden object kept across scenes.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;

public enum PhotonTargets { All, Others }

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute { }

public class PhotonPlayer
{
	public string NickName;
	public int ID;
	public bool IsMasterClient { get { return ID == PhotonNetwork.masterId; } }
}

public class PhotonView : UnityEngine.MonoBehaviour
{
	public int viewID;

	public void RPC(string method, PhotonTargets target, params object[] args)
	{
		List<string> fields = new List<string> { "RPC", viewID + "", method };
		fields.AddRange(args.Select(PhotonNetwork.Encode));
		PhotonNetwork.Send(fields.ToArray());
		if (target == PhotonTargets.All) gameObject.Deliver(method, args);
	}
}

namespace Photon
{
	public class MonoBehaviour : UnityEngine.MonoBehaviour
	{
		public PhotonView photonView { get { return GetComponent<PhotonView>(); } }
	}
}

public class ConnectAndJoinRandom : UnityEngine.MonoBehaviour
{
	public static bool isDummyPlayer = false;
}

public static class PhotonNetwork
{
	static readonly ConcurrentQueue<string[]> inbox = new ConcurrentQueue<string[]>();
	static TcpClient client;
	static StreamWriter writer;
	static List<PhotonPlayer> players = new List<PhotonPlayer>();
	static int myId;
	internal static int masterId;

	public static string playerName = "";
	public static bool isMasterClient { get { return players.Count > 0 && masterId == myId; } }
	public static PhotonPlayer[] playerList { get { return players.ToArray(); } }
	public static PhotonPlayer[] otherPlayers { get { return players.Where(p => p.ID != myId).ToArray(); } }

	/// <summary>Connects to the relay at 127.0.0.1 on PHOTON_PORT; the answer comes as a callback.</summary>
	public static void ConnectUsingSettings(string version)
	{
		Disconnect();
		if (!UnityEngine.Object.FindObjectOfType(typeof(PhotonPump)))
		{
			GameObject pump = new GameObject("PhotonPump");
			pump.AddComponent<PhotonPump>();
			UnityEngine.Object.DontDestroyOnLoad(pump);
		}
		TcpClient c = new TcpClient();
		client = c;
		// Unlike PUN, which reads its server settings and uses the version string to keep players
		// apart, this ignores version and always connects to the local relay.
		c.ConnectAsync("127.0.0.1", PhotonRelay.PortFromEnvironment()).ContinueWith(t =>
		{
			if (t.IsFaulted || c != client) { inbox.Enqueue(new[] { "FAILED" }); return; }
			writer = new StreamWriter(c.GetStream()) { AutoFlush = true };
			Send("NAME", playerName);
			inbox.Enqueue(new[] { "CONNECTED" });
			new Thread(() => Read(c)) { IsBackground = true }.Start();
		});
	}

	static void Read(TcpClient c)
	{
		try
		{
			StreamReader reader = new StreamReader(c.GetStream());
			string line;
			while ((line = reader.ReadLine()) != null) inbox.Enqueue(line.Split('\t'));
		}
		catch (IOException) { }
		catch (ObjectDisposedException) { }
	}

	public static void JoinRandomRoom() { Send("RANDOM"); }
	public static void JoinRoom(string name) { Send("JOIN", name); }
	public static void CreateRoom(string name) { Send("CREATE", name ?? ""); }

	/// <summary>
	/// Unlike PUN, which calls OnDisconnectedFromPhoton, dropping the connection here sends no
	/// callback.
	/// </summary>
	public static void Disconnect()
	{
		if (client != null) client.Close();
		client = null;
		writer = null;
		players = new List<PhotonPlayer>();
		while (inbox.TryDequeue(out _)) { }
	}

	internal static void Send(params string[] fields)
	{
		try { if (writer != null) lock (writer) writer.WriteLine(string.Join("\t", fields)); }
		catch (IOException) { }
		catch (ObjectDisposedException) { }
	}

	internal static string Encode(object arg)
	{
		switch (arg)
		{
			case int i: return "i" + i;
			case float f: return "f" + f.ToString("R", CultureInfo.InvariantCulture);
			case bool b: return "b" + b;
			// PUN serialises types such as Vector3 itself. Here any type but int, float and bool
			// reaches the other side as a string.
			default: return "s" + Convert.ToString(arg).Replace("\t", " ").Replace("\n", " ");
		}
	}

	static object Decode(string field)
	{
		string v = field.Substring(1);
		switch (field[0])
		{
			case 'i': return int.Parse(v, CultureInfo.InvariantCulture);
			case 'f': return float.Parse(v, CultureInfo.InvariantCulture);
			case 'b': return bool.Parse(v);
			default: return v;
		}
	}

	static PhotonPlayer Player(int id) { return players.FirstOrDefault(p => p.ID == id); }

	internal static void Pump()
	{
		while (inbox.TryDequeue(out string[] f))
		{
			switch (f[0])
			{
				case "CONNECTED": Engine.Broadcast("OnConnectedToMaster"); break;
				case "FAILED": Engine.Broadcast("OnFailedToConnectToPhoton"); break;
				case "FAIL":
					Engine.Broadcast(f[1] == "RANDOM" ? "OnPhotonRandomJoinFailed" : f[1] == "JOIN" ? "OnPhotonJoinRoomFailed" : "OnPhotonCreateRoomFailed");
					break;
				case "JOINED":
					myId = int.Parse(f[2]);
					masterId = int.Parse(f[3]);
					players = new List<PhotonPlayer>();
					for (int i = 4; i + 1 < f.Length; i += 2) players.Add(new PhotonPlayer { ID = int.Parse(f[i]), NickName = f[i + 1] });
					Engine.Broadcast("OnJoinedRoom");
					break;
				case "ENTER":
					PhotonPlayer entered = new PhotonPlayer { ID = int.Parse(f[1]), NickName = f[2] };
					players.Add(entered);
					Engine.Broadcast("OnPhotonPlayerConnected", entered);
					break;
				case "LEAVE":
					PhotonPlayer left = Player(int.Parse(f[1]));
					players.Remove(left);
					masterId = int.Parse(f[2]);
					Engine.Broadcast("OnPhotonPlayerDisconnected", left);
					break;
				case "RPC":
					object[] args = f.Skip(3).Select(Decode).ToArray();
					foreach (Component c in Engine.Find("PhotonView"))
						if (((PhotonView)c).viewID == int.Parse(f[1])) c.gameObject.Deliver(f[2], args);
					break;
			}
		}
	}
}

/// <summary>Hands the relay's messages to the scripts on the main thread, once a frame.</summary>
public class PhotonPump : UnityEngine.MonoBehaviour
{
	void Update() { PhotonNetwork.Pump(); }
}
