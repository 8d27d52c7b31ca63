/*
 * Swaps the UITexture on this object for a per-language image once, at Start. It maps six
 * languages to resource names from the inspector and loads the one for the plugin's current
 * language. The original scale is restored afterwards.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameNGUIMultiLanguageController : MonoBehaviour 
{
	public string	targetEnResName;
	public string	targetChsResName;
	public string	targetChtResName;
	public string	targetJapResName;
	public string	targetKorResName;
	public string	targetRusResName;

	private Dictionary<GameLanguage, string>	selfResData;

	private UITexture							selfUITexture;
	private Vector3								selfRecordScale;


	private void Start()
	{
		// Recorded before MakePixelPerfect resizes the widget, so the authored scale can be put
		// back afterwards.
		selfRecordScale								= transform.localScale;

		selfResData									= new Dictionary<GameLanguage, string>();
		selfResData.Add(GameLanguage.English, targetEnResName);
		selfResData.Add(GameLanguage.ChineseSimplified, targetChsResName);
		selfResData.Add(GameLanguage.ChineseTraditional, targetChtResName);
		selfResData.Add(GameLanguage.Japanese, targetJapResName);
		selfResData.Add(GameLanguage.Korean, targetKorResName);
		selfResData.Add(GameLanguage.Russia, targetRusResName);

		selfUITexture								= transform.GetComponent<UITexture>();

		SetTargetLangeuageRes();
	}

	private void SetTargetLangeuageRes()
	{
		GameLanguage	targetLang					= GamePluginManager.ShareManager.Language;

		// A language outside the six keeps whatever texture was already set.
		if (!selfResData.ContainsKey(targetLang))
		{
			return;
		}

		string			targetResName = selfResData[targetLang];
		selfUITexture.mainTexture					= Resources.Load(targetResName, typeof(Texture2D)) as Texture;
		selfUITexture.MakePixelPerfect();
		// MakePixelPerfect sets size from the texture; restoring the scale keeps placement as
		// authored.
		transform.localScale						= selfRecordScale;
	}
}
