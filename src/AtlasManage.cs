/*
 * Matches the atlas of the UISprite on this object to GameData.languageType and stores a language
 * code in PlayerPrefs under "ExitlanguageType". Start caches the atlas set in the scene, then
 * UpdateAtlas keeps it or loads a localized copy from Resources.
 */
using UnityEngine;

public class AtlasManage : MonoBehaviour 
{
	public UIAtlas atlas;
	// Use this for initialization
	void Start () 
	{
		// The cached base atlas supplies the names for the localized paths. For example, a base
		// atlas "Main" under English loads "EN/Main_EN".
		atlas = transform.GetComponent<UISprite>().atlas;
		UpdateAtlas();
	}
	public void UpdateAtlas()
	{

		switch (GameData.languageType)
		{

            // ChineseJ puts back the starting atlas and records the language preference.
            case LanguageType.ChineseJ:
                PlayerPrefs.SetString("ExitlanguageType", "CH");
                transform.GetComponent<UISprite>().atlas = atlas;
                break;
		case LanguageType.ChineseF:
                PlayerPrefs.SetString("ExitlanguageType", "FT");
			transform.GetComponent<UISprite>().atlas = Resources.Load("FT/"+atlas.name +"_FT", typeof(UIAtlas))as UIAtlas;
			break;
		case LanguageType.English:
                PlayerPrefs.SetString("ExitlanguageType", "EN");
			transform.GetComponent<UISprite>().atlas = Resources.Load("EN/"+atlas.name +"_EN", typeof(UIAtlas))as UIAtlas;
			break;
		// Any other language leaves both the sprite and the stored code unchanged.
		default:
			break;
		}
	}
}
