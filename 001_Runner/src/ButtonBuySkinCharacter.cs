using UnityEngine;

/// <summary>
/// Sets a character look's buttons from the GameObject name: Skin1 is always unlocked, and SkinN is
/// unlocked only when the product "characterskin" plus (N-1) is bought.
/// </summary>
public class ButtonBuySkinCharacter : MonoBehaviour {

    //Botones unlock y lock
    [SerializeField]
    private GameObject _BtnUnlock;
    [SerializeField]
    private GameObject _BtnLock;
    //Objeto del animselecteditem
    [SerializeField]
    private GameObject _AnimSelector;
	// Use this for initialization
	void Start () {
        // Runs once at start; call UpdateButtons again after a purchase so the buttons follow the
        // store.
        UpdateButtons();
	}

    //actualiza los botones
    public void UpdateButtons()
    {
        //si es la primera skin siempre poner los unlock
        if (this.gameObject.name == "Skin1")
        {
            // Skin1 never calls Light or Dark, so its selector keeps whatever tint it already has.
            _BtnUnlock.SetActive(true);
            _BtnLock.SetActive(false);
        }//si es la segunda skin
        else if (this.gameObject.name == "Skin2")
        {
            //comprobar si la skin esta comprada
            if (MyStore.instance.FindProduct("characterskin1").IsBought())
            {//si esta comprada poner unlock y color normal(light)
                _BtnUnlock.SetActive(true);
                _BtnLock.SetActive(false);
                // Light and Dark change only RGB, so the alpha of each sprite is kept.
                Light();
            }//si no esta comprada oscurecer botones unlock y lock y poner el color oscuro(dark)
            else
            {
                Dark();
                _BtnUnlock.SetActive(false);
                _BtnLock.SetActive(true);
            }
        }//si es la tercera
        else if (this.gameObject.name == "Skin3")
        {
            //si la skin anterior esta comprada poner botones unlock y luz
            if (MyStore.instance.FindProduct("characterskin2").IsBought())
            {
                Light();
                _BtnUnlock.SetActive(true);
                _BtnLock.SetActive(false);
            }//si no esta comprada oscurecer color y poner boton lock y desactivar unlock
            else
            {
                Dark();
                _BtnUnlock.SetActive(false);
                _BtnLock.SetActive(true);
            }
        }
        else if (this.gameObject.name == "Skin4")
        {
            if (MyStore.instance.FindProduct("characterskin3").IsBought())
            {
                Light();
                _BtnUnlock.SetActive(true);
                _BtnLock.SetActive(false);
            }
            else
            {
                Dark();
                _BtnUnlock.SetActive(false);
                _BtnLock.SetActive(true);
            }
        }
        else if (this.gameObject.name == "Skin5")
        {
            if (MyStore.instance.FindProduct("characterskin4").IsBought())
            {
                Light();
                _BtnUnlock.SetActive(true);
                _BtnLock.SetActive(false);
            }
            else
            {
                Dark();
                _BtnUnlock.SetActive(false);
                _BtnLock.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Tints every child of the selector to grey 0.5; each child must have a SpriteRenderer or
    /// GetComponent returns null here.
    /// </summary>
    private void Dark()
    {
        //recorremos todas las fleches y la x
        for (int i = 0; i < _AnimSelector.transform.childCount; i++)
        {
            Color auxdark = _AnimSelector.transform.GetChild(i).gameObject.GetComponent<SpriteRenderer>().color;
            auxdark.r = 0.5f;
            auxdark.g = 0.5f;
            auxdark.b = 0.5f;
            _AnimSelector.transform.GetChild(i).gameObject.GetComponent<SpriteRenderer>().color = auxdark;
        }
    }

    /// <summary>
    /// Puts every selector child back to white, undoing Dark.
    /// </summary>
    private void Light()
    {
        //recorremos todas las fleches y la x
        for (int i = 0; i < _AnimSelector.transform.childCount; i++)
        {
            Color auxlight = _AnimSelector.transform.GetChild(i).gameObject.GetComponent<SpriteRenderer>().color;
            auxlight.r = 1f;
            auxlight.g = 1f;
            auxlight.b = 1f;
            _AnimSelector.transform.GetChild(i).gameObject.GetComponent<SpriteRenderer>().color = auxlight;
        }
    }
}
