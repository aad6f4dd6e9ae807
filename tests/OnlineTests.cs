/*
 * Plays an online match against a scripted opponent. A PhotonRelay is built with port 0 and its
 * Port is passed to the game through PHOTON_PORT. A TcpClient then speaks the relay's protocol of
 * tab-separated lines. A background thread queues every line the opponent receives, and Heard runs
 * game frames until a wanted line arrives. Dispose closes the socket and stops the relay before
 * the base checks for errors.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// An online match through the relay on a free port; the opponent is played over the relay's socket.
/// </summary>
public class OnlineTests : GameTest
{
	readonly PhotonRelay relay = new PhotonRelay(0);
	TcpClient opponent;
	StreamWriter writer;
	readonly ConcurrentQueue<string> heard = new ConcurrentQueue<string>();

	public OnlineTests()
	{
		relay.Start();
		Environment.SetEnvironmentVariable("PHOTON_PORT", relay.Port.ToString());
	}

	void Connect(string name, string join)
	{
		opponent = new TcpClient("127.0.0.1", relay.Port);
		writer = new StreamWriter(opponent.GetStream()) { AutoFlush = true };
		StreamReader reader = new StreamReader(opponent.GetStream());
		// Reading blocks, so it runs on a background thread; the IOException at close ends it, and
		// the ConcurrentQueue lets the test thread drain lines while the reader still adds them.
		new Thread(() => { try { for (string l; (l = reader.ReadLine()) != null;) heard.Enqueue(l); } catch (IOException) { } }) { IsBackground = true }.Start();
		Send("NAME", name);
		Send(join.Split(' '));
		Heard("JOINED");
	}

	void Send(params string[] fields) { writer.WriteLine(string.Join("\t", fields)); }

	/// <summary>Runs frames until the opponent has heard a line starting so; returns its fields.</summary>
	string[] Heard(string start)
	{
		string line = null;
		// Lines that do not match are dropped during the search, so a test must ask for lines in
		// the order the game sends them or it loses the earlier ones.
		Until(() => { while (heard.TryDequeue(out string l)) if (l.StartsWith(start)) { line = l; return true; } return false; });
		return line.Split('\t');
	}

	void GoOnline()
	{
		Engine.LoadScene("MainMenu");
		Do("click PageHandler Open_MultiPlayer", "click AvatarSelection SubmitName Ann", "click MultiPlayer PlayOnline");
	}

	[Fact]
	public void AnOnlineMatchJoinsExchangesPlaysAndEndsWhenTheOpponentLeaves()
	{
		GoOnline();
		Until(() => Game.multiplayerLoadingTxt.text == "Waiting for an opponent...");
		Connect("Bob", "RANDOM");
		// An RPC line holds RPC, the sender's number, the call name, then typed arguments such as
		// i0 for an int or f0.5 for a float. The game sends as 1 here, first in the room, and as 2
		// in the invited room below.
		Assert.Equal("i0", Heard("RPC\t1\tPlayerDataRPC")[3]);
		Send("RPC", "2", "PlayerDataRPC", "i2");
		string level = Heard("RPC\t1\tLevelNumberRPC")[3];
		Assert.True(Game.canStartMultiplayerGame);
		Assert.False(Game.multiPlayerLoadingImg.activeSelf);
		Assert.True(Game.multiPlayerLevels[int.Parse(level.Substring(1))].activeSelf);
		Assert.Equal(0, Game.myPlayerID);
		Assert.Equal(2, Game.player2GunIndex);
		Assert.Equal("Bob", Game.player2Name.text);
		Assert.Equal("YOUR TURN", Game.turnDetailsTxt.text);

		// The scope press is announced before the shot, whose HitRPC carries 12 points.
		Do("wait 2.5", "press 500 300");
		Heard("RPC\t1\tScopeClickRPC");
		Do("move 501 301", "release");
		Assert.Equal("i12", Heard("RPC\t1\tHitRPC")[3]);
		Assert.Equal(12f, Game.MyScore);
		Do("wait 1.1");
		Assert.Equal(1, Game.PlayerTurnID);
		Assert.Equal("Opponent TURN", Game.turnDetailsTxt.text);

		Do("wait 2.5", "press 500 300", "release");
		// On the opponent's turn a local press opens no scope and a local shot scores nothing;
		// only the opponent's ScopeClickRPC and HitRPC move the game.
		Assert.False(GunController._instance.scope.activeSelf);
		Send("RPC", "2", "ScopeClickRPC");
		Until(() => GunController._instance.scope.activeSelf);
		GunController._instance.Shot();
		Assert.Equal(0f, Game.AIScore);
		Send("RPC", "2", "HitRPC", "i7", "f0.5");
		Until(() => Game.AIScore == 7);
		Do("wait 1.1");
		Assert.Equal(0, Game.PlayerTurnID);

		// Each side's 20-second clock runs out in turn, and each time-out still spends a bullet,
		// so set 1 closes at 12 to 7 for the player.
		Do("wait 23");
		Heard("RPC\t1\tPlayerTimeOutRPC");
		Assert.Equal(1, Game.PlayerTurnID);
		Assert.Equal(3, Game.BulletCount);
		Do("wait 19");
		Send("RPC", "2", "PlayerTimeOutRPC");
		Until(() => Game.PlayerTurnID == 0);
		Assert.Equal(4, Game.BulletCount);
		Assert.True(Game.MyPlayerSet1WinImg.activeSelf);

		// Closing the socket counts as the opponent leaving, which ends the match in the player's
		// favour.
		opponent.Close();
		Until(() => Game.isOpponentPlayerLeft);
		Do("wait 5");
		Assert.True(Game.isGameOver);
		Assert.Equal(0, Game.finalWinner);
		MultiPlayerLevelComplete result = Find<MultiPlayerLevelComplete>();
		Assert.True(result.opponentLefttxt.activeSelf);
		Assert.True(result.winImg_1.activeSelf);
	}

	[Fact]
	public void TheSecondPlayerOpensTheLevelTheMasterSendsInTheInvitersRoom()
	{
		Connect("Bob", "CREATE room7");
		Engine.LoadScene("MainMenu");
		Do("click NotificationPop OpenFrndRequestPop Bob room7 fb7", "click NotificationPop yesClick");
		Assert.Equal("i0", Heard("RPC\t2\tPlayerDataRPC")[3]);
		Send("RPC", "1", "PlayerDataRPC", "i1");
		Send("RPC", "1", "LevelNumberRPC", "i2");
		Until(() => Game.canStartMultiplayerGame);
		Assert.Equal(1, Game.myPlayerID);
		Assert.True(Game.multiPlayerLevels[2].activeSelf);
		Assert.Equal(1, Game.player1GunIndex);
		Assert.Equal("Bob", GameManager.playerName_1);
		Assert.Equal("Opponent TURN", Game.turnDetailsTxt.text);
	}

	public override void Dispose()
	{
		opponent?.Close();
		relay.Stop();
		base.Dispose();
	}
}
