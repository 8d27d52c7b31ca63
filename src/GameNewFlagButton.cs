/*
 * Shows a "new" marker until HideNewFlag stores a PlayerPrefs key for that name; only the key's
 * presence matters.
 */
using UnityEngine;

public class GameNewFlagButton : MonoBehaviour 
{
	public GameObject			newFlag;

	private const string		playPrefKeyPrefix = "NewFlag_";


	private void Start()
	{
	}

	public void InitFlag(string pTargetString)
	{
		if (newFlag == null || string.IsNullOrEmpty(pTargetString))
		{
			return;
		}

		// For "Dog", the key "NewFlag_Dog" hides the marker; zero scale hides it without
		// deactivating.
		bool	showFlag			= !PlayerPrefs.HasKey(playPrefKeyPrefix + pTargetString);
		newFlag.transform.localScale= showFlag ? Vector3.one : Vector3.zero;
	}

	public void HideNewFlag(string pTargetString)
	{
		if (newFlag == null || string.IsNullOrEmpty(pTargetString))
		{
			return;
		}

		PlayerPrefs.SetInt(playPrefKeyPrefix + pTargetString, 0);

		newFlag.transform.localScale= Vector3.zero;
	}
}
