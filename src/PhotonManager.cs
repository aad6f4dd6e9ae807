using UnityEngine;

/// <summary>
/// The match's network calls. The master sends through masterView and the other player through
/// clientView; each call runs on the opponent's side.
/// </summary>
public class PhotonManager : Photon.MonoBehaviour
{
	public void scopeClick()
	{
		photonView.RPC("ScopeClickRPC", PhotonTargets.Others);
	}

	public void playerTimeOut()
	{
		photonView.RPC("PlayerTimeOutRPC", PhotonTargets.Others);
	}

	public void hit(int points, float distance)
	{
		photonView.RPC("HitRPC", PhotonTargets.Others, points, distance);
	}

	public void playerData(int gunIndex)
	{
		photonView.RPC("PlayerDataRPC", PhotonTargets.Others, gunIndex);
	}

	public void levelNumber(int level)
	{
		photonView.RPC("LevelNumberRPC", PhotonTargets.Others, level);
	}

	[PunRPC]
	void ScopeClickRPC()
	{
		GunController._instance.ScopeIn();
	}

	[PunRPC]
	void PlayerTimeOutRPC()
	{
		GameManager._instance.timeOutChangeTurn();
	}

	[PunRPC]
	void HitRPC(int points, float distance)
	{
		GunController._instance.Hit(points, distance);
	}

	[PunRPC]
	void PlayerDataRPC(int gunIndex)
	{
		photonConnectMananger.mee.GotOpponentGun(gunIndex);
	}

	[PunRPC]
	void LevelNumberRPC(int level)
	{
		photonConnectMananger.mee.GotLevel(level);
	}
}
