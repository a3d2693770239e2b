/*
 * Keeps a TextMesh label's text, character size and local x position matched to the application
 * language, setting them at start and again whenever Update sees the language change.
 */
using UnityEngine;

public class LabelSettingsTranslate : MonoBehaviour {

	[SerializeField]
	private TextMesh _Label;
	[SerializeField]
	private string _LanguageKey;
	
	[SerializeField]
	private float _FontSize_ES;
	[SerializeField]
	private float _FontSize_EN;
	[SerializeField]
	private Vector2 _FontPosition_ES;
	[SerializeField]
	private Vector2 _FontPosition_EN;
	
	private string _ActualLanguage;
	
	// Use this for initialization
	void Start () {
  		
		SetupLabels();
		
  		// Cached after the first setup so Update only reruns SetupLabels when the language differs
  		// from this value.
  		_ActualLanguage = IxviRo.GetInstance().GetApplicationLanguaje();
	}
	
	// Update is called once per frame
	void Update () {
		if( IxviRo.GetInstance().GetApplicationLanguaje() != _ActualLanguage ){
			_ActualLanguage = IxviRo.GetInstance().GetApplicationLanguaje();
			SetupLabels();
		}
	}
	
	private void SetupLabels(){
		_Label.text = IxviRo.GetInstance().GetLanguageValue(_LanguageKey) ;
	
	// Only "es" gets the Spanish size and position; "en" and any other language use the English
	// settings.
	if( IxviRo.GetInstance().GetApplicationLanguaje() == "es"){
			_Label.characterSize = _FontSize_ES;
			// A zero position vector means the label stays where it is; only the x component is
			// applied, and the y of the setting is unused.
			if( _FontPosition_ES != Vector2.zero){
				Vector3 pos = new Vector3(_FontPosition_ES.x, _Label.gameObject.transform.localPosition.y, _Label.gameObject.transform.localPosition.z	);
				_Label.gameObject.transform.localPosition = pos;
			}
		}else if( IxviRo.GetInstance().GetApplicationLanguaje() == "en"){
			_Label.characterSize = _FontSize_EN;
			if( _FontPosition_EN != Vector2.zero){
				Vector3 pos = new Vector3(_FontPosition_EN.x, _Label.gameObject.transform.localPosition.y, _Label.gameObject.transform.localPosition.z	);
				_Label.gameObject.transform.localPosition = pos;
			}
		} else {
			_Label.characterSize = _FontSize_EN;
			if( _FontPosition_EN != Vector2.zero){
				Vector3 pos = new Vector3(_FontPosition_EN.x, _Label.gameObject.transform.localPosition.y, _Label.gameObject.transform.localPosition.z	);
				_Label.gameObject.transform.localPosition = pos;
			}
		}
	}
}
