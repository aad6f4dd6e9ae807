/*
 * Keeps the string key names for stored game data such as coins, unlocked levels and purchases in
 * one place.
 */
using UnityEngine;

public class GameEnum : MonoBehaviour {

	public static string totalCoins = "totalCoins";
	public static string vehiclePurchased = "vehiclePurchased";
	public static string levelUnlocked = "levelUnlocked";
    public static string points = "points";
    
    public static string fbShare_1 = "fbShare";
	public static string latestGunUnlockedIndex = "latestGunUnlockedIndex";
    
}
