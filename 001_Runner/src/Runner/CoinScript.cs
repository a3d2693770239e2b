using UnityEngine;

namespace Runner
{
	/// <summary>
	/// Coin that can be pulled by the magnet, flies to the coin indicator when collected, and pays
	/// out a value scaled by upgrades.
	/// </summary>
	public class CoinScript : MonoBehaviour
	{
		//se indica si la moneda es especial (suma 5 de valor) o no
		[SerializeField]
		private bool specialCoin = false;

		[SerializeField]
		private GameObject _Brightness;
		[SerializeField]
		private GameObject _BrightnessSpecial;
		
		[SerializeField]
		private int value;

		public int Value { set { this.value = value; } }

		[SerializeField]
		private float velocityToCharacter;
		[SerializeField]
		private float velocityToIndicator;

		// referencias al sprite y a la posicion para desactivarlo
		private SpriteRenderer sprite;

		// sprites diferntes para la moneda especial y normal
		[SerializeField]
		private Sprite normalCoinSprite;
		[SerializeField]
		private Sprite specialCoinSprite;

		// bool para indicar si debe atraer la moneda
		bool imanted = false;
		bool collected = false;
		bool effect;

		// Use this for initialization
		void Start()
		{
			if (!specialCoin)
			{
				sprite = transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>();
				sprite.sprite = normalCoinSprite;

				// Zero from the inspector or spawner means a normal coin is worth 1.
				if (value == 0)
				{
					value = 1;
				}
			}
			else if (specialCoin)
			{
				sprite = GetComponent<SpriteRenderer>();
				sprite.sprite = specialCoinSprite;				

				// Coloca el valor de la moneda, dependiendo del upgrade
				value=MyStore.instance.FindSpecialCoinUpgrades().Reward;
			}
		}      

		// Update is called once per frame
		void Update()
		{	

			// Once within magnet range, imanted stays true until collected even if the magnet
			// ends.
			if (Game.Instance.character.IsMagnet && Vector3.Distance(Game.Instance.CharacterBody.gameObject.transform.position, transform.position) <= MyStore.instance.FindMagnetUpgrades().Range)
			{
				imanted = true;
			}

			if (imanted)
			{
				transform.position = Vector3.MoveTowards(transform.position, Game.Instance.CharacterBody.gameObject.transform.position, velocityToCharacter * 2 * Time.deltaTime);
			}

			// Normal coins fly to the indicator and are destroyed only on reaching its exact
			// position; special coins are removed by endEffect instead.
			if (collected && !specialCoin)
			{
				transform.position = Vector3.MoveTowards(transform.position, Game.Instance.CoinIndicator.transform.position, velocityToIndicator * 3 * Time.deltaTime);

				if (Game.Instance.CoinIndicator.transform.position == transform.position)
				{
					DeleteCoin();
				}
			}
			// Flag set in the trigger so Invoke runs once; endEffect ends the effect and destroys
			// the coin 1.5 s later.
			if(effect){
				Invoke("endEffect", 1.5f);
				effect=false;
			}
		}
		
		void OnTriggerEnter2D(Collider2D coll)
		{
			// collected blocks double payout from a second trigger entry while the coin flies
			// away.
			if (coll.gameObject.transform.parent != null && coll.gameObject.transform.parent.name == "Indy" && !collected)
			{

				if (specialCoin)
				{
					SoundManager.Instance.Play("pwpsound");
					Game.Instance.ActiveEffect("Coin");
					Instantiate(_BrightnessSpecial, new Vector3(transform.position.x+1.0f, transform.position.y, _BrightnessSpecial.transform.position.z), Quaternion.identity);
					Invoke("DeactiveRender", 0.1f);
					// Special coin stays in place, so its collider is turned off to avoid
					// retriggering.
					collider2D.enabled = false;
					effect = true;
				} else {
					SoundManager.Instance.Play("coinsound");
					Instantiate(_Brightness, this.transform.position, Quaternion.identity);
					// Parented to the indicator so it follows it while moving there.
					transform.parent = Game.Instance.CoinIndicator.transform;
				}

				// No coins are credited during the tutorial.
				if(!UserData.GetTutorialState()){
					// se revisa si el protagonista tiene el paracaidas activo y se revisa el nivel del upgrade
					// entrega el doble de monedas si tiene magnetismo
					if (Game.Instance.character.ParachuteActive)
					{
						// si el parachute no está en su últmo nivel, entrega doble oro
						if (!MyStore.instance.FindParachuteUpgrades().MaxUpgrade)
						{
							if (!MyStore.instance.FindMagnetUpgrades().MaxUpgrade)
							{
								Game.Instance.character.CollectCoin(value);
							}
							else if (Game.Instance.character.IsMagnet)
							{
								Game.Instance.character.CollectCoin(value * 2);
							}
							else
							{
								Game.Instance.character.CollectCoin(value);
							}
						}

						// si el parachute está al máximo nivel, entrega 4x oro
						else if (!MyStore.instance.FindMagnetUpgrades().MaxUpgrade)
						{
							Game.Instance.character.CollectCoin(value * 2);
						}
						else if (Game.Instance.character.IsMagnet)
						{
							Game.Instance.character.CollectCoin(value * 4);
						}
						else
						{
							Game.Instance.character.CollectCoin(value * 2);
						}
					}

					// si el parachute no está activo
					else if (!MyStore.instance.FindMagnetUpgrades().MaxUpgrade)
					{
						Game.Instance.character.CollectCoin(value);
					}
					else if (Game.Instance.character.IsMagnet)
					{
						Game.Instance.character.CollectCoin(value * 2);
					}
					else
					{
						Game.Instance.character.CollectCoin(value);
					}
				}

				imanted = false;
				collected = true;
			}
		}

		void endEffect(){
			Game.Instance.DeactiveEffect("Coin");
			Destroy(gameObject);
		}

		void DeactiveRender()
		{
			sprite.enabled = false;
		}

		void DeleteCoin()
		{
			Destroy(this.gameObject);
		}
	}
}
