using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh run of the game for each test: no objects, no saved keys, the scripts' static flags as a
/// new start has them. Input goes through the host's own commands.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly StringWriter output = new StringWriter();

	protected GameTest()
	{
		PhotonNetwork.Disconnect();
		Engine.Reset();
		PlayerPrefs.DeleteAll();
		GameManager.isMultiPlayerAI = GameManager.isMultiPlayer = false;
		GameManager.cameFromStarting = PageHandler.isGameManager = false;
		GameManager.privateRoomName = "";
		GameManager.playerName_2 = "Player_2";
		AS_Bullet.perfectShot = false;
		Scenes.Register();
	}

	public virtual void Dispose()
	{
		Assert.Empty(Engine.Errors);
		PhotonNetwork.Disconnect();
		Engine.Reset();
	}

	/// <summary>Host commands, one a line.</summary>
	protected void Do(params string[] lines)
	{
		foreach (string line in lines) Program.Execute(line, output);
	}

	/// <summary>Frames in real time, for what comes over the network, until done or a time-out fails the test.</summary>
	protected void Until(Func<bool> done, double seconds = 20)
	{
		DateTime end = DateTime.Now.AddSeconds(seconds);
		while (!done())
		{
			Assert.True(DateTime.Now < end, "timed out");
			System.Threading.Thread.Sleep(10);
			Engine.Frame(1f / 30);
		}
	}

	protected static T Find<T>() where T : Component { return Engine.Find<T>(); }

	protected static GameObject Named(string name)
	{
		return Engine.Find("Transform").FindAll(t => t.gameObject.name == name)
			.OrderBy(t => t.gameObject.activeInHierarchy ? 0 : 1).FirstOrDefault()?.gameObject;
	}

	protected static GameManager Game { get { return GameManager._instance; } }

	/// <summary>The menu's pages that show.</summary>
	protected static GameObject[] ShownPages()
	{
		PageHandler p = Find<PageHandler>();
		return new[] { p.menuPage, p.upgradePage, p.levelSelectionPage, p.storePage, p.settingsPages, p.multiplayerPage }.Where(g => g.activeSelf).ToArray();
	}

	/// <summary>From the menu into level n with the first gun, the camera settled.</summary>
	protected void PlayLevel(int level)
	{
		Engine.LoadScene("MainMenu");
		Do("click PageHandler Open_Upgrade", "click Upgrade SelectGun 0", "click PageHandler Open_LevelSelection",
			"click LevelSelection SelectLevel " + level, "click ClearRewards EnableLoading", "wait 5.1");
		Assert.Equal("InGame", Engine.sceneName);
		Do("wait 3.5");
	}

	/// <summary>A press, a drag of dx, dy pixels, and the release that shoots.</summary>
	protected void Shoot(float dx = 0, float dy = 0)
	{
		Do("press 500 300", "move " + (500 + dx) + " " + (300 + dy), "wait 0.5", "release");
	}
}
