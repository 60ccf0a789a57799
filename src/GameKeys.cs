/*
 * Holds the shared PlayerPrefs key names, plus the app name used in share messages. Renaming a key
 * leaves any data saved under the old name unread.
 */
using UnityEngine;

public class GameKeys : MonoBehaviour
{
	public static string kPrefAppName = "CHERRYROD";
	public static string kPrefDimondScore = "DimondScore";
	public static string kPrefCurrentPlayerIndex = "CurrentPlayerIndex";
	public static string kprefCharacterLockStatus = "CharacterLockStatus";
	public static string kprefCharacterAmountStatus = "CharacterAmountStatus";
	public static string kPrefRemovedAds = "RemovedAds";
	public static string kPrefIsSoundOn = "IsSoundOn";
	public static string kPrefIsFirstTime = "IsFirstTime";
}
