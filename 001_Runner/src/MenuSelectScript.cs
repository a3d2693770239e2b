/*
 * Runs the character selection screen. It shows the coin and heart totals and keeps one character
 * preview and its matching button active, starting from UserData.CharacterSelected. Left and right
 * buttons step the previewed index through 0 to 4 and wrap at both ends. _actualCharacterIndex
 * tracks which preview is shown without changing the stored selection, and setSelectedOnCloseStore
 * puts it back to the stored one. Update rewrites the currency texts whenever they differ from the
 * plain stock value.
 */
using UnityEngine;
using Market;
public class MenuSelectScript : MonoBehaviour {
	[SerializeField]private Button _BtnLeftCharacter;
	[SerializeField]private Button _BtnRightCharacter;
	
	[SerializeField]private GameObject _LightBtnLeftCharacter;
	[SerializeField]private GameObject _LightBtnRightCharacter;
	/// <summary>
	/// Indexed by character index. The click handlers hardcode 0 to 4, so both arrays need at least
	/// five entries in the same order.
	/// </summary>
	[SerializeField]private GameObject[] _CharacterStoreAnims;
	[SerializeField]private GameObject[] _Buttons;
	
	[SerializeField]private TextMesh _TextCoins;
	[SerializeField]private TextMesh _TextHearts;
	/// <summary>
	/// The index currently previewed. The arrow buttons change it, and setSelectedOnCloseStore
	/// resets it to the stored selection.
	/// </summary>
	private int _actualCharacterIndex;
	// Use this for initialization

	void Start () {
		// "#,#" renders 0 as an empty string, and Update then replaces it with "0" on the first
		// frame.
		if(IxviRo.GetInstance().GetApplicationLanguaje() == "es"){
			_TextCoins.text = MyStore.instance.FindCurrency("coin").Stock.ToString("#,#").Replace(",",".");
			_TextHearts.text = MyStore.instance.FindCurrency("heart").Stock.ToString("#,#").Replace(",",".");
		}else if(IxviRo.GetInstance().GetApplicationLanguaje() == "en"){
			_TextCoins.text = MyStore.instance.FindCurrency("coin").Stock.ToString("#,#");
			_TextHearts.text = MyStore.instance.FindCurrency("heart").Stock.ToString("#,#");
		}else{
			_TextCoins.text = MyStore.instance.FindCurrency("coin").Stock.ToString("#,#");
			_TextHearts.text = MyStore.instance.FindCurrency("heart").Stock.ToString("#,#");
		}

		//asocio los eventos de click
		_BtnLeftCharacter.Click += CharacterLeftClick;
		_BtnRightCharacter.Click += CharacterRightClick;
		_BtnLeftCharacter.ClickMove += CharacterLeftClickMove;
		_BtnRightCharacter.ClickMove += CharacterRightClickMove;

		//inicializo el character que esta seleccionado
		foreach(GameObject character in _CharacterStoreAnims){
			// Activates the object stored at the selected index and deactivates the rest.
			if(_CharacterStoreAnims[(int)UserData.CharacterSelected] == character){
				character.SetActive(true);
			}else
				character.SetActive(false);
		}
		_actualCharacterIndex = (int)UserData.CharacterSelected;
		UpdateButtonsCharacter(_actualCharacterIndex);
	}
	
	// Update is called once per frame
	void Update () {
		// The text is compared with the unformatted stock. Values below 1000 match their "#,#"
		// form and are skipped; larger ones, such as "1,234" against "1234", differ and are
		// rewritten every frame.
		if(_TextCoins.text != MyStore.instance.FindCurrency("coin").Stock.ToString()){//cuando cambian chequeo aqui
			if(MyStore.instance.FindCurrency("coin").Stock > 0){
				if(IxviRo.GetInstance().GetApplicationLanguaje() == "es"){
					_TextCoins.text = MyStore.instance.FindCurrency("coin").Stock.ToString("#,#").Replace(",",".");
				}else if(IxviRo.GetInstance().GetApplicationLanguaje() == "en"){
					_TextCoins.text = MyStore.instance.FindCurrency("coin").Stock.ToString("#,#");
				}else{
					_TextCoins.text = MyStore.instance.FindCurrency("coin").Stock.ToString("#,#");
				}
			}else if(MyStore.instance.FindCurrency("coin").Stock == 0){
				_TextCoins.text = MyStore.instance.FindCurrency("coin").Stock.ToString();
			}
		}


		if(_TextHearts.text != MyStore.instance.FindCurrency("heart").Stock.ToString()){//cuando cambian chequeo aqui
			if(MyStore.instance.FindCurrency("heart").Stock > 0){
				if(IxviRo.GetInstance().GetApplicationLanguaje() == "es"){
					_TextHearts.text = MyStore.instance.FindCurrency("heart").Stock.ToString("#,#").Replace(",",".");
				}else if(IxviRo.GetInstance().GetApplicationLanguaje() == "en"){
					_TextHearts.text = MyStore.instance.FindCurrency("heart").Stock.ToString("#,#");
				}else{
					_TextHearts.text = MyStore.instance.FindCurrency("heart").Stock.ToString("#,#");
				}
			}else if(MyStore.instance.FindCurrency("heart").Stock == 0){
				_TextHearts.text = MyStore.instance.FindCurrency("heart").Stock.ToString();
			}
		}

	}

	/// <summary>
	/// Halves the sprite alpha and disables the Button component; EnableButton restores full alpha
	/// and re-enables it.
	/// </summary>
	void DisableButton(Button button){
		Color col = button.gameObject.GetComponent<SpriteRenderer>().color; 
		col.a = 0.5f;
		button.gameObject.GetComponent<SpriteRenderer>().color = col;
		button.enabled = false;
	}

	void EnableButton(Button button){
		Color col = button.gameObject.GetComponent<SpriteRenderer>().color; 
		col.a = 1.0f;
		button.gameObject.GetComponent<SpriteRenderer>().color = col;
		button.enabled = true;
	}


	/// <summary>
	/// Shows only the button at index; an index outside the array leaves every button hidden.
	/// </summary>
	void UpdateButtonsCharacter(int index){
		for(int i = 0; i < _Buttons.Length; i++){
			if(i == index){
				_Buttons[i].SetActive(true);
			}else
				_Buttons[i].SetActive(false);
		}
	}

	//EVENTOS DE CONTROL DE PLAYER
	void CharacterLeftClick(Button button, Vector3 pointer)
	{
		Color aux = _LightBtnLeftCharacter.GetComponent<SpriteRenderer>().color;
		aux.a = 0.0f;
		_LightBtnLeftCharacter.GetComponent<SpriteRenderer>().color = aux;//enciendo y apago la luz de fondo de select character
		if(_actualCharacterIndex > 0){
			// Both branches below do the same thing, so the first step down is always taken: from
			// 3 the preview moves to 2 whatever its ID.
			for(int i = _actualCharacterIndex; i > 0;){
				i--;
				if(UserData.GetCharacterIDbyIndex(i) != "defaultskin"){
					foreach(GameObject character in _CharacterStoreAnims){
						if(_CharacterStoreAnims[i] == character){
							character.SetActive(true);
						}else
							character.SetActive(false);
					}
					UpdateButtonsCharacter(i);
					_actualCharacterIndex = i;
					break;
				}else{
					foreach(GameObject character in _CharacterStoreAnims){
						if(_CharacterStoreAnims[i] == character){
							character.SetActive(true);
						}else
							character.SetActive(false);
					}
					UpdateButtonsCharacter(i);
					_actualCharacterIndex = i;
					break;
				}
					
			}
		}else{
			// At index 0 the left arrow wraps to the last index, 4.
			_actualCharacterIndex = 4;
			foreach(GameObject character in _CharacterStoreAnims){
				if(_CharacterStoreAnims[_actualCharacterIndex] == character){
					character.SetActive(true);
				}else
					character.SetActive(false);
			}
			UpdateButtonsCharacter(_actualCharacterIndex);
		}
	}
	void CharacterRightClick(Button button, Vector3 pointer)
	{
		Color aux = _LightBtnRightCharacter.GetComponent<SpriteRenderer>().color;
		aux.a = 0.0f;
		_LightBtnRightCharacter.GetComponent<SpriteRenderer>().color = aux;//enciendo y apago la luz de fondo de select character
		if(_actualCharacterIndex < 4){
			// Skips indices whose ID is "defaultskin". From 1, with 2 a default skin and 3 not,
			// the preview lands on 3. If every index up to 4 is a default skin, nothing changes.
			for(int i = _actualCharacterIndex; i < 4;){
				i++;
				if(UserData.GetCharacterIDbyIndex(i) != "defaultskin"){
					UpdateButtonsCharacter(i);
					foreach(GameObject character in _CharacterStoreAnims){
						if(_CharacterStoreAnims[i] == character){
							character.SetActive(true);
						}else
							character.SetActive(false);
					}
					_actualCharacterIndex = i;
					break;
				}
				
			}
		}else{
			// At index 4 the right arrow wraps to 0, with no ID check.
			_actualCharacterIndex = 0;
			foreach(GameObject character in _CharacterStoreAnims){
				if(_CharacterStoreAnims[_actualCharacterIndex] == character){
					character.SetActive(true);
				}else
					character.SetActive(false);
			}
			UpdateButtonsCharacter(_actualCharacterIndex);
		}
	}

	void CharacterLeftClickMove(Button button, Vector3 pointer)
	{
		Color aux = _LightBtnLeftCharacter.GetComponent<SpriteRenderer>().color;
		// Each ClickMove event adds 0.2 alpha, and the matching click resets it to 0.
		aux.a += 0.2f;
		_LightBtnLeftCharacter.GetComponent<SpriteRenderer>().color = aux;//enciendo y apago la luz de fondo de select character
	}

	void CharacterRightClickMove(Button button, Vector3 pointer)
	{
		Color aux = _LightBtnRightCharacter.GetComponent<SpriteRenderer>().color;
		aux.a += 0.2f;
		_LightBtnRightCharacter.GetComponent<SpriteRenderer>().color = aux;//enciendo y apago la luz de fondo de select character
	}



	//para cuando volves de la store para dejar al priera seleccionado
	public void setSelectedOnCloseStore(){
		// Discards any arrow-browsing and shows the stored selection again, keeping the preview,
		// button and index in step.
		foreach(GameObject character in _CharacterStoreAnims){
			if(_CharacterStoreAnims[(int)UserData.CharacterSelected] == character){
				character.SetActive(true);
			}else
				character.SetActive(false);
		}
		UpdateButtonsCharacter((int)UserData.CharacterSelected);
		_actualCharacterIndex = (int)UserData.CharacterSelected;
	}


}
