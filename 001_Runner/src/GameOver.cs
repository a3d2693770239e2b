/*
 * Runs the game-over screen. Start picks the language layout, wires the button events and fills
 * the labels with the best score, the coin total from before this run and the lives. Once the
 * popup animator reaches its idle state, FixedUpdate counts the run's meters and coins up on their
 * labels, then counts the coin total up from the old total to the current stock. A finished touch
 * either cuts the intro animation or jumps every label to its final value, and the buttons load
 * other scenes. The shown flags only ever go from false to true, and once one is set FixedUpdate
 * stops running that counter.
 */
using UnityEngine;

public class GameOver : MonoBehaviour {

    //BOTONES DEL SCRIPT DE LA PUNTUACION
    [SerializeField]
    private Button _BtnRetry;
    [SerializeField]
    private Button _BtnMenu;
    [SerializeField]
    private Button _BtnAchievements;
    [SerializeField]
    private Button _BtnStore;
    [SerializeField]
    private Button _BtnLifePack;
    [SerializeField]
    private Button _BtnCoinPack;
    //LUCES DE LOS BOTONES
    [SerializeField]
    private GameObject _LightBtnRetry;
    [SerializeField]
    private GameObject _LightBtnMenu;
    [SerializeField]
    private GameObject _LightBtnAchievements;
    [SerializeField]
    private GameObject _LightBtnStore;
    //LOS TEXTMESH DE LOS PUNTOS
    [SerializeField]
    private TextMesh _TextScore;
    [SerializeField]
    private TextMesh _TextBestScore;
    [SerializeField]
    private TextMesh _TextCoins;
    [SerializeField]
    private TextMesh _TextCoinsTotal;
    [SerializeField]
    private TextMesh _TextLifes;
    //POPUP ANIMATIONS
    [SerializeField]
    private Animator _AnimatorPopup;
    //LABEL DEL GAMEOVER
    [SerializeField]
    private GameObject _LabelsGameOverObject;
    [SerializeField]
    private Sprite _LabelsGameOver_EN;
    [SerializeField]
    private Sprite _LabelsGameOver_ES;
    //TEST PARA LA TRADUCCION
    [SerializeField]
    private bool _Test_ES;
    [SerializeField]
    private bool _Test_EN;
    
    /// <summary>
    /// Set once a counter has finished or been skipped by a tap; FixedUpdate checks them to pick
    /// which counter runs, so the run's coins must finish before the total starts.
    /// </summary>
    private bool _ShowedScore = false;
    private bool _ShowedCoins = false;
    private bool _ShowedTotalCoins = false;
    /// <summary>
    /// Set by ShowPopup; until then a tap made while this object's Animator is still in its
    /// GameOver state cuts that animation instead of skipping the counters.
    /// </summary>
    private bool _PopupShowed = false;
    //VARIABLES PARA LAS ANIMACIONES
    private int _ActualCoinNumber = 0;
    private int _ActualScoreNumber = 0;
    private float _TimerCoin = 0;
    private float _TimerScore = 0;
    private string Language;

	void Start () 
    {
        //ponemos el timeScale a 1 para que todo marche correctamente
        Time.timeScale = 1;
        //SOLO PARA SABER QUE IDIOMA USAMOS
        CheckLanguage();
        //SUSCRIBIR A LOS EVENTOS DE LOS BOTONES PARA CLICK
        _BtnRetry.Click += RetryClick;
        _BtnMenu.Click += MenuClick;
        _BtnAchievements.Click += AchievementsClick;
        _BtnStore.Click += StoreClick;
        _BtnLifePack.Click += LifePackClick;
        _BtnCoinPack.Click += CoinPackClick;
        //SUSCRIBIR LOS EVENTOS DE LOS BOTONES
        _BtnRetry.ClickMove += RetryClickMove;
        _BtnMenu.ClickMove += MenuClickMove;
        _BtnAchievements.ClickMove += AchievementsClickMove;
        _BtnStore.ClickMove += StoreClickMove;
        //HAY QUE CAMBIAR EL VALOR DEL TEXTO
        _TextScore.text = "0 m.";
        _TextCoins.text = "0";       
        //MEJOR PUNTUACION, MONEDAS ANTERIORES Y VIDAS
        if (IxviRo.GetInstance().GetApplicationLanguaje() == "es")
        {
            // This branch reads the application language directly, so the test flags do not change
            // this formatting; with comma grouping, replacing commas with dots turns 1234567 into
            // "1.234.567".
            _TextBestScore.text = PlayerPrefs.GetInt("BestScore").ToString("#,0").Replace(",", ".") + " m.";
            // The stock already includes this run's coins, so subtracting them shows the total
            // from before the run: with a stock of 150 and 30 collected the label reads 120, and
            // it later counts up to 150.
            _TextCoinsTotal.text = (MyStore.instance.FindCurrency("coin").Stock - UserData.GetCoins()).ToString("#,0").Replace(",", ".");
            // Lives use "#,#", which formats 0 as an empty string, so zero and below fall back to
            // plain ToString to show "0".
            if (MyStore.instance.FindCurrency("heart").Stock > 0)
                _TextLifes.text = MyStore.instance.FindCurrency("heart").Stock.ToString("#,#").Replace(",", ".");
            else _TextLifes.text = MyStore.instance.FindCurrency("heart").Stock.ToString();
        }
        else if (IxviRo.GetInstance().GetApplicationLanguaje() == "en")
        {
            _TextBestScore.text = PlayerPrefs.GetInt("BestScore").ToString("#,0") + " m.";
            _TextCoinsTotal.text = (MyStore.instance.FindCurrency("coin").Stock - UserData.GetCoins()).ToString("#,0");
            if (MyStore.instance.FindCurrency("heart").Stock > 0)
                _TextLifes.text = MyStore.instance.FindCurrency("heart").Stock.ToString("#,#");
            else _TextLifes.text = MyStore.instance.FindCurrency("heart").Stock.ToString();
        }
        else
        {
            _TextBestScore.text = PlayerPrefs.GetInt("BestScore").ToString("#,0") + " m.";
            _TextCoinsTotal.text = (MyStore.instance.FindCurrency("coin").Stock - UserData.GetCoins()).ToString("#,0");
            if (MyStore.instance.FindCurrency("heart").Stock > 0)
                _TextLifes.text = MyStore.instance.FindCurrency("heart").Stock.ToString("#,#");
            else _TextLifes.text = MyStore.instance.FindCurrency("heart").Stock.ToString();
        }
	}
	
    
	void Update () 
    {
        //SI ESTAMOS EN CELULAR LE DAMOS AL BOTON HARDWARE DE ATRAS
        if (Input.GetKeyDown(KeyCode.Escape))
            Application.LoadLevel("Menu");

        //AQUI TENDREMOS LA DETECCION DE PANTALLA TACTIL
        foreach (Touch t in Input.touches)
        {
            // Only finished or cancelled touches reach OnPointerUp, one call per touch, so mouse
            // clicks never skip the counters or cut the intro.
            if (t.phase == TouchPhase.Ended)
                OnPointerUp(t.position, t.fingerId);

            else if (t.phase == TouchPhase.Canceled)
                OnPointerUp(t.position, t.fingerId);
        }
	}
    
    /// <summary>
    /// Each counter waits for the popup animator's idle state. The coin branches chain: the run's
    /// coins count first, and only after _ShowedCoins is set, and only if at least one coin was
    /// collected, does the total label count up; with zero coins the Start text already equals the
    /// stock and is left alone.
    /// </summary>
    void FixedUpdate()
    {
        //PARA LA ANIMACION LA TIENE QUE LLAMAR UN FIXEDUPDATE
        if (_AnimatorPopup.GetCurrentAnimatorStateInfo(0).IsName("idle") == true && _ShowedScore == false)//PARA ACTUALIZAR EL NUMERO DE METROS
        CountMetersAnimation(UserData.GetMetters(), 0.0005f, _TextScore);
        //---------------------------------------------------------------
        if (_AnimatorPopup.GetCurrentAnimatorStateInfo(0).IsName("idle") == true && _ShowedCoins == false)//PARA ACTUALIZAR LAS MONEDAS RECOGIDAS
        CountCoinsAnimation(UserData.GetCoins(), 0.0005f, _TextCoins);
        else if (_AnimatorPopup.GetCurrentAnimatorStateInfo(0).IsName("idle") == true && _ShowedCoins == true && _ShowedTotalCoins == false && UserData.GetCoins() > 0)//PARA ACTUALIZAR CUANDO TIENES EL TOTAL DE MONEDAS
        CountCoinsAnimation((int)MyStore.instance.FindCurrency("coin").Stock, 0.0005f, _TextCoinsTotal);
    }


    /// <summary>
    /// Triggers the popup's Show animation and records it, which makes every later tap skip the
    /// counters instead of cutting the intro animation.
    /// </summary>
    public void ShowPopup()
    {
        _AnimatorPopup.SetTrigger("Show");
        _PopupShowed = true;
    }

    //ANIMACIONES STANDADAR PARA COINS
    private void CountCoinsAnimation(int total, float time, TextMesh textLabel)
    {
        // With time 0.0005, below any usual fixed step, one call only adds deltaTime (the fixed
        // step inside FixedUpdate) and pushes the timer past the threshold, so the label is
        // written on every second call. At the default 0.02 s step that is about 25 numbers a
        // second, so counting 0 to 30 takes about 1.2 s.
        if (_ActualCoinNumber <= total)
        {
            if (_TimerCoin >= time)
            {
                if (Language == "es")
                {
                    textLabel.text = _ActualCoinNumber.ToString("#,0").Replace(",", ".");
                }
                else if (Language == "en")
                {
                    textLabel.text = _ActualCoinNumber.ToString("#,0");
                }
                else
                {
                    textLabel.text = _ActualCoinNumber.ToString("#,0");
                }

                _ActualCoinNumber++;
                _TimerCoin = 0;
            }
            else
            {
                _TimerCoin += Time.deltaTime;
            }
        }
        else if (total == UserData.GetCoins() && _ShowedCoins == false)
        {
            _ShowedCoins = true;
            _ActualCoinNumber = (int)(MyStore.instance.FindCurrency("coin").Stock - UserData.GetCoins());
            _TimerCoin = 0;
        }
        else if (total == (int)MyStore.instance.FindCurrency("coin").Stock && _ShowedCoins == true && _ShowedTotalCoins == false)
        {
            _ShowedTotalCoins = true;
            _ActualCoinNumber = 0;
            _TimerCoin = 0;
        }
    }

    //ANIMACION STANDADAR PARA LAS METROS
    private void CountMetersAnimation(int total, float time, TextMesh textLabel)
    {
        // Same timing as the coin count, with its own counter and timer; for 500 m it writes 501
        // values, about 20 s at the default fixed step unless a tap skips it.
        if (_ActualScoreNumber <= total)
        {
            if (_TimerScore >= time)
            {
                if (Language == "es")
                {
                    textLabel.text = _ActualScoreNumber.ToString("#,0").Replace(",", ".") + " m.";
                }
                else if (Language == "en")
                {
                    textLabel.text = _ActualScoreNumber.ToString("#,0") + " m.";
                }
                else
                {
                    textLabel.text = _ActualScoreNumber.ToString("#,0") + " m.";
                }
                _ActualScoreNumber++;
                _TimerScore = 0;
            }
            else
            {
                _TimerScore += Time.deltaTime;
            }
        }
        else if (total == UserData.GetMetters())
        {
            _ShowedScore = true;
            _ActualScoreNumber = 0;
            _TimerScore = 0;
        }
    }

    //PLANTILLA PARA IDIOMAS
    private void CheckLanguage()
    {
        // English is tested first, so _Test_EN wins when both test flags are set, and _Test_ES
        // only applies when the application language is not "en". Any language other than "en" or
        // "es" falls back to English.
        if (IxviRo.GetInstance().GetApplicationLanguaje() == "en" || _Test_EN == true)
        {
            SetEnglish();
            Language = "en";
        }//si el idioma es espaniol.
        else if (IxviRo.GetInstance().GetApplicationLanguaje() == "es" || _Test_ES == true)
        {
            SetSpanish();
            Language = "es";
        }
        else
        {
            SetEnglish();
            Language = "en";
        }
    }

    /// <summary>
    /// Swaps in the Spanish label sprite and moves the label and three text meshes to fixed local x
    /// and y values, keeping z; only x differs from the English layout.
    /// </summary>
    private void SetSpanish()
    {
        _LabelsGameOverObject.GetComponent<SpriteRenderer>().sprite = _LabelsGameOver_ES;
        Vector3 labelPosition = _LabelsGameOverObject.transform.localPosition;
        labelPosition.x = -9f;
        labelPosition.y = 8.64f;
        _LabelsGameOverObject.transform.localPosition = labelPosition;

        Vector3 coinsPosition = _TextCoins.transform.localPosition;
        coinsPosition.x = -9.58f;
        coinsPosition.y = 7.77f;
        _TextCoins.transform.localPosition = coinsPosition;

        Vector3 scorePosition = _TextScore.transform.localPosition;
        scorePosition.x = -9.6f;
        scorePosition.y = 9.99f;
        _TextScore.transform.localPosition = scorePosition;

        Vector3 bestScorePosition = _TextBestScore.transform.localPosition;
        bestScorePosition.x = -11.03f;
        bestScorePosition.y = 8.89f;
        _TextBestScore.transform.localPosition = bestScorePosition;
    }

    /// <summary>
    /// Mirror of SetSpanish with the English sprite and x offsets; both set the same four objects,
    /// so switching language leaves no object in the other layout.
    /// </summary>
    private void SetEnglish()
    {
        _LabelsGameOverObject.GetComponent<SpriteRenderer>().sprite = _LabelsGameOver_EN;
        Vector3 labelPosition = _LabelsGameOverObject.transform.localPosition;
        labelPosition.x = -8.66f;
        labelPosition.y = 8.64f;
        _LabelsGameOverObject.transform.localPosition = labelPosition;

        Vector3 coinsPosition = _TextCoins.transform.localPosition;
        coinsPosition.x = -9.03f;
        coinsPosition.y = 7.77f;
        _TextCoins.transform.localPosition = coinsPosition;

        Vector3 scorePosition = _TextScore.transform.localPosition;
        scorePosition.x = -9.19f;
        scorePosition.y = 9.99f;
        _TextScore.transform.localPosition = scorePosition;

        Vector3 bestScorePosition = _TextBestScore.transform.localPosition;
        bestScorePosition.x = -10.29f;
        bestScorePosition.y = 8.89f;
        _TextBestScore.transform.localPosition = bestScorePosition;
    }




    //FUNCION PARA CLICK 
    private void OnPointerUp(Vector2 position, int fingerId)
    {
        // When the intro on this object's Animator is over or the popup has been shown, setting
        // all three flags stops FixedUpdate from counting, and each label gets its final value.
        // Unlike in Start, the total label here shows the full stock, which is where the count-up
        // would have ended. Otherwise, still in the GameOver state before the popup, the tap fires
        // CutAnim.
        if (GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("GameOver") == false || _PopupShowed == true)
        {
            _ShowedScore = true;
            _ShowedCoins = true;
            _ShowedTotalCoins = true;

            if (Language == "es")
            {
                _TextScore.text = UserData.GetMetters().ToString("#,0").Replace(",", ".") + " m.";
                _TextBestScore.text = PlayerPrefs.GetInt("BestScore").ToString("#,0").Replace(",", ".") + " m.";
                _TextCoins.text = UserData.GetCoins().ToString("#,0").Replace(",", ".");
                _TextCoinsTotal.text = MyStore.instance.FindCurrency("coin").Stock.ToString("#,0").Replace(",", ".");
                // Same zero fallback as in Start, because "#,#" would leave the lives label empty
                // for 0.
                if (MyStore.instance.FindCurrency("heart").Stock > 0)
                    _TextLifes.text = MyStore.instance.FindCurrency("heart").Stock.ToString("#,#").Replace(",", ".");
                else _TextLifes.text = MyStore.instance.FindCurrency("heart").Stock.ToString();
            }
            else if (Language == "en")
            {
                _TextScore.text = UserData.GetMetters().ToString("#,0") + " m.";
                _TextBestScore.text = PlayerPrefs.GetInt("BestScore").ToString("#,0") + " m.";
                _TextCoins.text = UserData.GetCoins().ToString("#,0");
                _TextCoinsTotal.text = MyStore.instance.FindCurrency("coin").Stock.ToString("#,0");
                if (MyStore.instance.FindCurrency("heart").Stock > 0)
                    _TextLifes.text = MyStore.instance.FindCurrency("heart").Stock.ToString("#,#");
                else _TextLifes.text = MyStore.instance.FindCurrency("heart").Stock.ToString();
            }
            else
            {
                _TextScore.text = UserData.GetMetters().ToString("#,0") + " m.";
                _TextBestScore.text = PlayerPrefs.GetInt("BestScore").ToString("#,0") + " m.";
                _TextCoins.text = UserData.GetCoins().ToString("#,0");
                _TextCoinsTotal.text = MyStore.instance.FindCurrency("coin").Stock.ToString("#,0");
                if (MyStore.instance.FindCurrency("heart").Stock > 0)
                    _TextLifes.text = MyStore.instance.FindCurrency("heart").Stock.ToString("#,#");
                else _TextLifes.text = MyStore.instance.FindCurrency("heart").Stock.ToString();
            }
        }
        else if (_PopupShowed == false)
        {
            //PARA PODER COGER LAS MONEDAS ANTES DE QUE SE ACABE LA ANIMACION
            GetComponent<Animator>().SetTrigger("CutAnim");
        }
    }


    //FUNCIONES PARA LAS SUSCRIPCIONES DE CLICKS
    #region clicks

    void RetryClick(Button button, Vector3 pointer)
    {
        SoundManager.Instance.Play("botonsound");

        // Alpha 0 hides the light that RetryClickMove raised, so the button is unlit; LoadLevel
        // completes at the end of the frame, so EnterGame below still runs in this scene.
        Color auxcolor = _LightBtnRetry.GetComponent<SpriteRenderer>().color;
        auxcolor.a = 0;
        _LightBtnRetry.GetComponent<SpriteRenderer>().color = auxcolor;
        Application.LoadLevel("Game");
        IxviRo.GetInstance().EnterGame();
    }

    void MenuClick(Button button, Vector3 pointer)
    {
        SoundManager.Instance.Play("botonsound");
        Color auxcolor = _LightBtnMenu.GetComponent<SpriteRenderer>().color;
        auxcolor.a = 0;
        _LightBtnMenu.GetComponent<SpriteRenderer>().color = auxcolor;
        Application.LoadLevel("Menu");
    }

    void AchievementsClick(Button button, Vector3 pointer)
    {
        SoundManager.Instance.Play("botonsound");
        // The only button that stays in this scene; its light is reset after the achievements
        // call.
        IxviRo.GetInstance().GPShowAchievements();
        Color auxcolor = _LightBtnAchievements.GetComponent<SpriteRenderer>().color;
        auxcolor.a = 0;
        _LightBtnAchievements.GetComponent<SpriteRenderer>().color = auxcolor;
    }

    void StoreClick(Button button, Vector3 pointer)
    {
        SoundManager.Instance.Play("botonsound");

        Color auxcolor = _LightBtnStore.GetComponent<SpriteRenderer>().color;
        auxcolor.a = 0;
        _LightBtnStore.GetComponent<SpriteRenderer>().color = auxcolor;
        //Cargar la escena del menu y la tienda abierta
        Main.Instance.ShowStore = true;
        Application.LoadLevel("Menu");
    }

    void LifePackClick(Button button, Vector3 pointer)
    {
        SoundManager.Instance.Play("botonsound");
        //Cargar la escena del menu y la tienda abierta
        Main.Instance.ShowStoreAndLifePack = true;
        Application.LoadLevel("Menu");
    }

    void CoinPackClick(Button button, Vector3 pointer)
    {
        SoundManager.Instance.Play("botonsound");
        //cargar la escena del menu y la tienda abierta
        Main.Instance.ShowStoreAndCoinPack = true;
        Application.LoadLevel("Menu");
    }





    #endregion

    // FUNCIONES PARA LAS SUSCRIPCIONES DE LUCES
    #region clickMove

    void RetryClickMove(Button button, Vector3 pointer)
    {
        // Each move event on the button adds 0.2 alpha, so five events take the light from 0 to
        // fully lit; the matching Click handler sets it back to 0.
        Color auxcolor = _LightBtnRetry.GetComponent<SpriteRenderer>().color;
        auxcolor.a += 0.2f;
        _LightBtnRetry.GetComponent<SpriteRenderer>().color = auxcolor;
    }

    void MenuClickMove(Button button, Vector3 pointer)
    {
        Color auxcolor = _LightBtnMenu.GetComponent<SpriteRenderer>().color;
        auxcolor.a += 0.2f;
        _LightBtnMenu.GetComponent<SpriteRenderer>().color = auxcolor;
    }

    void AchievementsClickMove(Button button, Vector3 pointer)
    {
        Color auxcolor = _LightBtnAchievements.GetComponent<SpriteRenderer>().color;
        auxcolor.a += 0.2f;
        _LightBtnAchievements.GetComponent<SpriteRenderer>().color = auxcolor;
    }

    void StoreClickMove(Button button, Vector3 pointer)
    {
        Color auxcolor = _LightBtnStore.GetComponent<SpriteRenderer>().color;
        auxcolor.a += 0.2f;
        _LightBtnStore.GetComponent<SpriteRenderer>().color = auxcolor;
    }

    #endregion

    //funciones para el sonido
    void SoundDoor()
    {
        SoundManager.Instance.Play("doorclosesound");
    }

    void PreSoundDoor()
    {
        SoundManager.Instance.Play("predoorclosesound");
    }
    void SoundGameOver()
    {
        SoundManager.Instance.Play("gameovermusic");
    }
}
