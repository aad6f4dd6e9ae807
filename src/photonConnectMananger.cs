/*
 * Runs the match handshake. joinRoom connects, and OnConnectedToMaster then joins the named room
 * or a random one, creating a room when joining fails. Once two players are in the room, each side
 * records both names and its own gun, then sends that gun to the opponent. When the master gets
 * the opponent's gun, it opens a level and sends its number; the client opens that level when the
 * number arrives. Both sides then finish in Ready, which sets the start flags.
 */
using UnityEngine;

/// <summary>
/// Brings two players into one room over Photon, exchanges their names and guns, and opens the
/// same level on both sides. The master plays turn 0.
/// </summary>
public class photonConnectMananger : MonoBehaviour
{
	public static photonConnectMananger mee;

	void Awake()
	{
		mee = this;
	}

	public void joinRoom()
	{
		PhotonNetwork.playerName = AvatarSelection.instance.playerName.text;
		PhotonNetwork.ConnectUsingSettings("1.0");
	}

	void OnConnectedToMaster()
	{
		GameManager._instance.multiplayerLoadingTxt.text = "Joining a room...";
		if (GameManager.privateRoomName != "")
			PhotonNetwork.JoinRoom(GameManager.privateRoomName);
		else
			PhotonNetwork.JoinRandomRoom();
	}

	void OnFailedToConnectToPhoton()
	{
		GameManager._instance.multiplayerLoadingTxt.text = "Could not connect to server";
	}

	void OnPhotonJoinRoomFailed()
	{
		PhotonNetwork.CreateRoom(GameManager.privateRoomName);
	}

	void OnPhotonRandomJoinFailed()
	{
		PhotonNetwork.CreateRoom(null);
	}

	void OnJoinedRoom()
	{
		GameManager._instance.multiplayerLoadingTxt.text = "Waiting for an opponent...";
		// The second player to join finds both players already present here. The first player
		// instead starts from OnPhotonPlayerConnected, so StartMatch runs once on each side.
		if (PhotonNetwork.playerList.Length == 2)
			StartMatch();
	}

	void OnPhotonPlayerConnected(PhotonPlayer player)
	{
		StartMatch();
	}

	void OnPhotonPlayerDisconnected(PhotonPlayer player)
	{
		GameManager gm = GameManager._instance;
		if (gm.isGameOver)
			return;
		gm.isOpponentPlayerLeft = true;
		gm.isGameOver = true;
		// A match an opponent leaves is won by the player who stayed. The isGameOver check keeps a
		// departure after the end from changing the result.
		gm.finalWinner = gm.myPlayerID;
		gm.onePlayerLeftShowLevelComplete();
	}

	PhotonManager MyView()
	{
		return PhotonNetwork.isMasterClient ? GameManager._instance.masterView : GameManager._instance.clientView;
	}

	void StartMatch()
	{
		GameManager gm = GameManager._instance;
		gm.multiplayerLoadingTxt.text = "Exchanging player data...";
		gm.myPlayerID = PhotonNetwork.isMasterClient ? 0 : 1;
		foreach (PhotonPlayer p in PhotonNetwork.playerList)
		{
			if (p.IsMasterClient)
				GameManager.playerName_1 = p.NickName;
			else
				GameManager.playerName_2 = p.NickName;
		}
		// A player who never stored a gun sends gun 0.
		int myGun = PlayerPrefs.GetInt("SelectedGun", 0);
		if (gm.myPlayerID == 0)
			gm.player1GunIndex = myGun;
		else
			gm.player2GunIndex = myGun;
		MyView().playerData(myGun);
	}

	public void GotOpponentGun(int gunIndex)
	{
		GameManager gm = GameManager._instance;
		if (gm.myPlayerID == 0)
			gm.player2GunIndex = gunIndex;
		else
			gm.player1GunIndex = gunIndex;
		gm.gotPlayerData = true;
		if (PhotonNetwork.isMasterClient)
		{
			gm.openLevel();
			MyView().levelNumber(gm.multiplayerLvlNo);
			Ready();
		}
	}

	public void GotLevel(int level)
	{
		// The client shows the level object at the master's index before openLevel runs.
		GameManager._instance.multiPlayerLevels[level].SetActive(true);
		GameManager._instance.openLevel();
		Ready();
	}

	void Ready()
	{
		GameManager gm = GameManager._instance;
		gm.multiPlayerLoadingImg.SetActive(false);
		gm.isMultiPlayerLvlSelected = true;
		gm.canStartMultiplayerGame = true;
	}
}
