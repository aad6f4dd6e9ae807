// Plain stand-in for the ad service: no ad network. An ad that would show is logged, and a reward
// video reports itself as watched.
using System;
using UnityEngine;

public class AdManager : MonoBehaviour
{
	public enum PageType { InGame, LC, PreLF }

	public static AdManager instance;

	void Awake()
	{
		if (instance && instance != this)
		{
			Destroy(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	public void RunActions(PageType page, int level, int extra)
	{
		Debug.Log("AdManager: an ad would show (" + page + ", level " + level + ")");
	}

	public void ShowRewardVideoWithCallback(Action<bool> callback)
	{
		Debug.Log("AdManager: reward video watched");
		callback(true);
	}
}
