using UnityEngine;

/// <summary>
/// The upgrade page, where the player picks one of the guns bought.
/// </summary>
public class Upgrade : MonoBehaviour
{
	public static Upgrade _instance;
	public int gunIndex;

	void Awake()
	{
		_instance = this;
	}

	/// <summary>
	/// Only a gun with '1' at its index in the purchase record can be chosen.
	/// </summary>
	public void SelectGun(int index)
	{
		string purchased = PlayerPrefs.GetString(GameEnum.vehiclePurchased);
		if (index < 0 || index >= purchased.Length || purchased[index] != '1')
		{
			Debug.Log("Gun " + index + " is not bought");
			return;
		}
		gunIndex = index;
		Debug.Log("Gun selected: " + gunIndex);
	}
}
