/*
 * Picks the sign's text sprite once at start from the application language: Spanish gets the ES
 * sprite, and English or any other language gets the EN sprite.
 */
using UnityEngine;

public class SignBestLanguage : MonoBehaviour {

	[SerializeField]
	private SpriteRenderer _TextSign;
	[SerializeField]
	private Sprite _TextSign_EN;
	[SerializeField]
	private Sprite _TextSign_ES;

	// Use this for initialization
	void Start () {
		if( IxviRo.GetInstance().GetApplicationLanguaje() == "en" ){
			_TextSign.sprite = _TextSign_EN;
		}else if( IxviRo.GetInstance().GetApplicationLanguaje() == "es"){
			_TextSign.sprite = _TextSign_ES;
		}else{
			_TextSign.sprite = _TextSign_EN;
		}
	}
}
