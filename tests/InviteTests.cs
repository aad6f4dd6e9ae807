/*
 * Drives the friend pop-up through host click commands. An info pop given true hides itself after
 * about two seconds and shows no close button, while one given false stays up with its close
 * button. A later pop is not hidden by an earlier pop's timer. An invitation is then declined or
 * accepted, and accepting loads InGame as a multiplayer game in the named room.
 */
using UnityEngine;
using Xunit;

public class InviteTests : GameTest
{
	[Fact]
	public void InvitePopUpsShowCloseAndAccept()
	{
		// Port 1 makes the accepted invitation fail to connect, which is the outcome the last line
		// waits for.
		System.Environment.SetEnvironmentVariable("PHOTON_PORT", "1");
		Engine.LoadScene("MainMenu");
		NotificationPop pop = Find<NotificationPop>();
		Assert.False(pop.gameObject.activeSelf);

		Do("click NotificationPop OpenFrndInfoPop Hello true");
		Assert.True(pop.gameObject.activeSelf);
		Assert.Equal("Hello", pop.infoDescTxt.text);
		Assert.False(pop.closeBtn.activeSelf);
		Do("wait 2.1");
		Assert.False(pop.gameObject.activeSelf);

		Do("click NotificationPop OpenFrndInfoPop Hello true", "click NotificationPop Close", "click NotificationPop OpenFrndInfoPop Again false", "wait 2.1");
		Assert.True(pop.gameObject.activeSelf);
		Assert.True(pop.closeBtn.activeSelf);
		Do("click NotificationPop OpenFrndInfoPop Hello true", "wait 1", "click NotificationPop OpenFrndInfoPop Stay false", "wait 1.5");
		Assert.True(pop.gameObject.activeSelf);
		Do("click NotificationPop OpenFrndInfoPop Hello true", "wait 1", "click NotificationPop OpenFrndRequestPop Bob room7 fb7", "wait 1.5");
		Assert.True(pop.FrndRequestPop.activeSelf && pop.gameObject.activeSelf);

		Do("click NotificationPop OpenFrndRequestPop Bob room7 fb7");
		Assert.Equal("Bob invited to play", pop.reqDescTxt.text);
		Assert.True(pop.FrndRequestPop.activeSelf);
		Do("click NotificationPop noClick");
		Assert.False(pop.gameObject.activeSelf);

		Do("click NotificationPop OpenFrndRequestPop Bob room7 fb7", "click NotificationPop yesClick", "wait 0.5");
		Assert.Equal("InGame", Engine.sceneName);
		Assert.True(GameManager.isMultiPlayer);
		Assert.Equal("room7", GameManager.privateRoomName);
		Until(() => Game.multiplayerLoadingTxt.text == "Could not connect to server");
	}
}
