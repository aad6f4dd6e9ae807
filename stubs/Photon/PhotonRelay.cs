// Stand-in for the Photon server: a small TCP relay on 127.0.0.1. Rooms hold at most two players;
// the first in a room is its master. It forwards each RPC to the other player and tells a player
// when the other enters or leaves (a closed connection leaves). Lines of tab-separated fields.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

public class PhotonRelay
{
	class Peer { public int id; public string nick = ""; public StreamWriter writer; public Room room; }
	class Room { public string name; public readonly List<Peer> players = new List<Peer>(); }

	readonly TcpListener listener;
	readonly Dictionary<string, Room> rooms = new Dictionary<string, Room>();
	int ids, roomCount;

	public PhotonRelay(int port) { listener = new TcpListener(IPAddress.Loopback, port); }

	public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

	/// <summary>The port in PHOTON_PORT, or 5055.</summary>
	public static int PortFromEnvironment()
	{
		return int.TryParse(Environment.GetEnvironmentVariable("PHOTON_PORT"), out int port) ? port : 5055;
	}

	public void Start()
	{
		listener.Start();
		new Thread(() =>
		{
			try { while (true) { TcpClient c = listener.AcceptTcpClient(); new Thread(() => Serve(c)) { IsBackground = true }.Start(); } }
			catch (SocketException) { }
			catch (ObjectDisposedException) { }
		}) { IsBackground = true }.Start();
	}

	public void Stop() { listener.Stop(); }

	void Serve(TcpClient client)
	{
		Peer me;
		lock (rooms) me = new Peer { id = ++ids, writer = new StreamWriter(client.GetStream()) { AutoFlush = true } };
		try
		{
			StreamReader reader = new StreamReader(client.GetStream());
			string line;
			while ((line = reader.ReadLine()) != null)
				lock (rooms) Handle(me, line.Split('\t'));
		}
		catch (IOException) { }
		lock (rooms) Leave(me);
		client.Close();
	}

	void Handle(Peer me, string[] f)
	{
		switch (f[0])
		{
			case "NAME": me.nick = f[1]; break;
			case "JOIN":
				if (rooms.TryGetValue(f[1], out Room named) && named.players.Count < 2) Enter(me, named);
				else Send(me, "FAIL", "JOIN");
				break;
			case "RANDOM":
				Room open = rooms.Values.FirstOrDefault(r => r.players.Count < 2);
				if (open != null) Enter(me, open);
				else Send(me, "FAIL", "RANDOM");
				break;
			case "CREATE":
				string name = f.Length > 1 && f[1] != "" ? f[1] : "Room" + ++roomCount;
				if (rooms.ContainsKey(name)) { Send(me, "FAIL", "CREATE"); break; }
				rooms[name] = new Room { name = name };
				Enter(me, rooms[name]);
				break;
			case "RPC":
				foreach (Peer other in Others(me)) Send(other, f);
				break;
		}
	}

	IEnumerable<Peer> Others(Peer me) { return me.room == null ? new Peer[0] : me.room.players.Where(p => p != me).ToArray(); }

	void Enter(Peer me, Room room)
	{
		Leave(me);
		room.players.Add(me);
		me.room = room;
		List<string> joined = new List<string> { "JOINED", room.name, me.id + "", room.players[0].id + "" };
		foreach (Peer p in room.players) { joined.Add(p.id + ""); joined.Add(p.nick); }
		Send(me, joined.ToArray());
		foreach (Peer other in Others(me)) Send(other, "ENTER", me.id + "", me.nick);
	}

	void Leave(Peer me)
	{
		Room room = me.room;
		if (room == null) return;
		room.players.Remove(me);
		me.room = null;
		if (room.players.Count == 0) { rooms.Remove(room.name); return; }
		foreach (Peer other in room.players) Send(other, "LEAVE", me.id + "", room.players[0].id + "");
	}

	static void Send(Peer to, params string[] fields)
	{
		try { to.writer.WriteLine(string.Join("\t", fields)); }
		catch (IOException) { }
		catch (ObjectDisposedException) { }
	}
}
