/*
 * Shows the run's distance and coins on TextMesh labels and handles the pause button. The metters
 * and coins properties keep their values only as label text, formatting on set and parsing back on
 * get. Update replays the coin label's animation on each text change, and it shows both counters
 * again, hidden during the tutorial, once neither tutorial nor pause is on.
 */
using UnityEngine;


namespace Runner.GUI
{
    public class HUD : MonoBehaviour
    {
        //SOLO TE DEJO 2 TEXTOS
        [SerializeField]
        private Button m_pause;
        [SerializeField]
        private TextMesh m_metters;
        [SerializeField]
        private TextMesh m_coins;
        private int coinsCharge = 0;
        //ESTA ES LA LUZ DEL BOTON
        [SerializeField]
        private GameObject _LightBtnPause;
        
        #region Properties

        /// <summary>
        /// Starts at "0", so an initial coin text of "0" does not trigger the animation.
        /// </summary>
        private string lastValue = "0";
        public Collider2D btnpausecollider
        {
            get
            {
                return m_pause.gameObject.collider2D;
            }
        }


        public int metters
        {
            // Order matters: " m." is removed before the dots, otherwise "12.345 m." would lose
            // the dot in " m." and leave " m", which int.Parse rejects.
            get
            {
                // The setter adds " m." and separators, which are taken out before parsing.
                return int.Parse(m_metters.text.Replace(" m.", "").Replace(",", "").Replace(".", ""));
            }
            set
            {
                // With comma grouping, 12345 becomes "12.345 m." in Spanish and "12,345 m."
                // otherwise; "#,0" keeps a single 0 for zero.
                if (IxviRo.GetInstance().GetApplicationLanguaje() == "es")
                {
                    m_metters.text = value.ToString("#,0").Replace(",", ".") + " m.";
                }
                else if (IxviRo.GetInstance().GetApplicationLanguaje() == "en")
                {
                    m_metters.text = value.ToString("#,0") + " m.";
                }
                else
                {
                    m_metters.text = value.ToString("#,0") + " m.";
                }
            }
        }

        public int coins
        {
            get
            {
                // The separators the setter writes are taken out before parsing.
                return int.Parse(m_coins.text.Replace(",", "").Replace(".", ""));
            }
            set
            {
                // Values of zero or below use plain ToString because "#,#" formats 0 as an empty
                // string, which the getter's int.Parse could not read; positive values are
                // grouped, e.g. 1234 becomes "1.234" in Spanish.
                if (value > 0)
                {
                    if (IxviRo.GetInstance().GetApplicationLanguaje() == "es")
                    {
                        m_coins.text = value.ToString("#,#").Replace(",", ".");
                    }
                    else if (IxviRo.GetInstance().GetApplicationLanguaje() == "en")
                    {
                        m_coins.text = value.ToString("#,#");
                    }
                    else
                    {
                        m_coins.text = value.ToString("#,#");
                    }
                }
                else
                    m_coins.text = value.ToString();
                
            }
        }

        #endregion Properties
        //LA SUSCRIPCION AL CLICK DE LOS BOTONES
        private void Start()
        {
            m_pause.ClickDown += PauseClick;
            m_pause.ClickMove += PauseClickMove;

            if (UserData.GetTutorialState())
            {
                m_metters.gameObject.SetActive(false);
                m_coins.gameObject.SetActive(false);
            }
        }
        
        private void Update()
        {
            // Any text change, from either setter or elsewhere, replays the label's legacy
            // Animation once, and the new text is recorded so it plays once per change.
            if (lastValue != m_coins.text)
            {
                m_coins.animation.Play();
                lastValue = m_coins.text;
            }

            if (!UserData.GetTutorialState() && !UserData.GetPauseState() && !m_metters.gameObject.activeSelf)
            {
                m_metters.gameObject.SetActive(true);
                m_coins.gameObject.SetActive(true);
            }
        }

        #region Buttons

        //METODO CUANDO HACEMOS CLICK
        private void PauseClick(Button button, Vector3 pointer)
        {
            Color auxcolor = _LightBtnPause.GetComponent<SpriteRenderer>().color;
            auxcolor.a = 0;
            _LightBtnPause.GetComponent<SpriteRenderer>().color = auxcolor;
           // The pointer is tested in every camera's world space; the Find check stops another
           // press from loading a second Pause scene while an active object named "Pause" already
           // exists.
           foreach (Camera camera in Camera.allCameras)
            {
                Vector3 p = camera.ScreenToWorldPoint(pointer);
                Collider2D collider = Physics2D.OverlapPoint(p);

                if (collider == button.gameObject.collider2D && GameObject.Find("Pause") == null)
                {
                    SoundManager.Instance.Play("botonsound");
                    // The pause flag is set first, which also keeps Update from turning the
                    // counters back on if HideHUD hides them.
                    UserData.SetPauseState(true);
                    Application.LoadLevelAdditive("Pause");
                    IxviRo.GetInstance().ExitGame();
                    Game.Instance.HideHUD();
                }
            }
        }
        //METODO CUANDO HACEMOS CLICK EL CLICK
        private void PauseClickMove(Button button, Vector3 pointer)
        {
            foreach (Camera camera in Camera.allCameras)
            {
                Vector3 p = camera.ScreenToWorldPoint(pointer);
                Collider2D collider = Physics2D.OverlapPoint(p);

                // Each camera that hits the button raises the highlight alpha by 0.2, so with one
                // camera five move events take it from 0 to 1; PauseClick resets it to 0.
                if (collider == button.gameObject.collider2D)
                {
                    Color auxcolor = _LightBtnPause.GetComponent<SpriteRenderer>().color;
                    auxcolor.a += 0.2f;
                    _LightBtnPause.GetComponent<SpriteRenderer>().color = auxcolor;
                }
            }
        }

        #endregion Buttons

        public void DisablePauseButton()
        {
            m_pause.gameObject.SetActive(false);
        }
        public void EnablePauseButton()
        {
            m_pause.gameObject.SetActive(true);
        }
    }
}
