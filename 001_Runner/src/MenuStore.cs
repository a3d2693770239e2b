/*
 * Runs the in-game store screen. It has four tabs (parachutes, upgrades, coins and lifes), and
 * each tab's container is shown or hidden by firing "FadeIn" and "FadeOut" triggers on its
 * Animator. Start first reads the coin pack amounts from their labels. It then wires the buttons'
 * Click and ClickMove events to handlers and draws prices, levels, progress bars, locks and
 * selection lights from MyStore and UserData. Tab switches share two fields: _LastPressed, which
 * records whose container is showing, and _fading, which blocks a new switch until the delayed
 * fade-in runs. Purchase buttons call MyStore with transaction_Success and transaction_Fail as
 * callbacks, and transaction_Success saves the store and redraws the parts a purchase can change.
 */
using UnityEngine;

/// <summary>
/// Expects every serialized reference to be assigned in the Inspector, because Start and the draw
/// methods use them with no null checks.
/// </summary>
public class MenuStore : MonoBehaviour
{
    /// <summary>
    /// The four tab buttons. Each button's SpriteRenderer sprite also records whether its tab is
    /// open, and the tab handlers compare against the selected sprite to ignore a press on the tab
    /// already shown.
    /// </summary>
    [SerializeField]
    private Button _BtnParachutes;
    [SerializeField]
    private Button _BtnUpgrades;
    [SerializeField]
    private Button _BtnCoins;
    [SerializeField]
    private Button _BtnLifes;
    /// <summary>
    /// Shortcut buttons wired to the same handlers as the life and coin tabs. Those handlers store
    /// the pressed button in _LastPressed, so it can hold one of these buttons instead of the tab
    /// button, and the fade-out checks test for both.
    /// </summary>
    [SerializeField]
    private Button _BtnMoreLifes;
    [SerializeField]
    private Button _BtnMoreCoins;

	/// <summary>
	/// Life pack buttons; pack N buys the fixed product id packlifesN through MyStore.BuyHeartPack.
	/// </summary>
	[SerializeField]		
	private Button _BtnLifesPack1;
	[SerializeField]		
	private Button _BtnLifesPack2;
	[SerializeField]		
	private Button _BtnLifesPack3;
	[SerializeField]		
	private Button _BtnLifesPack4;
	
	/// <summary>
	/// Coin pack buttons; pack N buys the fixed product id packcoinsN through MyStore.BuyCoinPack.
	/// </summary>
	[SerializeField]		
	private Button _BtnCoinsPack1;
	[SerializeField]		
	private Button _BtnCoinsPack2;
	[SerializeField]		
	private Button _BtnCoinsPack3;
	[SerializeField]		
	private Button _BtnCoinsPack4;
	
   	/// <summary>
   	/// Upgrade buy buttons. UpdateButtonsBuyUpgrade deactivates each one once its upgrade reports
   	/// MaxUpgrade.
   	/// </summary>
   	[SerializeField]
    private Button _BtnBuyMagnetUpgrade;
    [SerializeField]
    private Button _BtnBuyMummyUpgrade;
    [SerializeField]
    private Button _BtnBuyParachuteUpgrade;
    [SerializeField]
    private Button _BtnBuySpecialCoinUpgrade;
	
	/// <summary>
	/// The default button only selects. The other parachute buttons start a coin purchase while
	/// their skin is not bought, and select the skin once it is.
	/// </summary>
	[SerializeField]		
	private Button _BtnBuyParachuteSkinDefault;
	[SerializeField]		
	private Button _BtnBuyParachuteSkin1;
	[SerializeField]		
	private Button _BtnBuyParachuteSkin2;
	[SerializeField]		
	private Button _BtnBuyParachuteSkin3;	
	[SerializeField]		
	private Button _BtnBuyParachuteSkin4;
	[SerializeField]		
	private Button _BtnBuyParachuteSkin5;
	
	/// <summary>
	/// Character skin buttons. Each carries a ButtonBuySkinCharacter component that the purchase
	/// handlers and UnlockAllSuccess ask to redraw.
	/// </summary>
	[SerializeField]		
	private Button _BtnBuyCharacterSkinDefault;
	[SerializeField]		
	private Button _BtnBuyCharacterSkin1;
	[SerializeField]		
	private Button _BtnBuyCharacterSkin2;
	[SerializeField]		
	private Button _BtnBuyCharacterSkin3;
	[SerializeField]		
	private Button _BtnBuyCharacterSkin4;
    /// <summary>
    /// The unlock-all and remove-ads buttons, both handed straight to MyStore.
    /// </summary>
    [SerializeField]
    private Button _BtnUnlockAll;
    [SerializeField]
    private Button _BtnRemoveAds;
	/// <summary>
	/// Glow objects behind the pack and upgrade buttons. Their SpriteRenderer alpha rises by 0.2 on
	/// each ClickMove event and drops to 0 when the button's click starts a purchase.
	/// </summary>
	[SerializeField]
    private GameObject _LightBtnCoinsPack1;	
	[SerializeField]
    private GameObject _LightBtnCoinsPack2;
	[SerializeField]
    private GameObject _LightBtnCoinsPack3;
	[SerializeField]
    private GameObject _LightBtnCoinsPack4;
	[SerializeField]
    private GameObject _LightBtnLifesPack1;
	[SerializeField]
    private GameObject _LightBtnLifesPack2;
	[SerializeField]
    private GameObject _LightBtnLifesPack3;
	[SerializeField]
    private GameObject _LightBtnLifesPack4;
	[SerializeField]
    private GameObject _LightBtnBuyMagnetUpgrade;
	[SerializeField]
    private GameObject _LightBtnBuyMummyUpgrade;
	[SerializeField]
    private GameObject _LightBtnBuyParachuteUpgrade;
	[SerializeField]
    private GameObject _LightBtnBuySpecialCoinUpgrade;
	/// <summary>
	/// Idle and selected sprite pairs for the four tabs. Swapping these sprites is the only record
	/// of which tab is highlighted.
	/// </summary>
	[SerializeField]
	private Sprite _SpriteParachutesIdle;
	[SerializeField]
	private Sprite _SpriteParachutesSelected;
	[SerializeField]
	private Sprite _SpriteUpgradesIdle;
	[SerializeField]
	private Sprite _SpriteUpgradesSelected;
	[SerializeField]
	private Sprite _SpriteCoinsIdle;
	[SerializeField]
	private Sprite _SpriteCoinsSelected;
	[SerializeField]
	private Sprite _SpriteLifesIdle;
	[SerializeField]
	private Sprite _SpriteLifesSelected;
    /// <summary>
    /// Level segments for each upgrade. SetProgressBars switches them on from index 0 up to the
    /// current level and never switches any off.
    /// </summary>
    [SerializeField]
    private GameObject[] _ProgressBarParachute;
    [SerializeField]
    private GameObject[] _ProgressBarMagnet;
    [SerializeField]
    private GameObject[] _ProgressBarSpecialCoin;
    [SerializeField]
    private GameObject[] _ProgressBarMummySlow;
	/// <summary>
	/// Lock and chain overlays for the buyable parachutes. Slot i stands for parachute index i+1,
	/// and both arrays need at least as many entries as _LockParachutes.
	/// </summary>
	[SerializeField]
	private GameObject[] _LockParachutes;
	[SerializeField]
	private GameObject[] _LockChainParachutes;
	/// <summary>
	/// Selection lights. Element i is lit when the stored selection value equals i, with no offset,
	/// unlike the lock arrays.
	/// </summary>
	[SerializeField]
	private GameObject[] _LightSelectParachutes;
	[SerializeField]
	private GameObject[] _LightSelectCharacter;
	/// <summary>
	/// Coin icons and price shadows for the upgrades, indexed magnet 0, mummy 1, special coin 2 and
	/// parachute 3, the order SetLabels uses when hiding them at max level.
	/// </summary>
	[SerializeField]
	private GameObject[] _UpgradesCoinIcons;
	[SerializeField]
	private GameObject[] _ShadowsPricePWP;
	/// <summary>
	/// Coin icons and price shadows for parachute skins 1 to 5 at indices 0 to 4.
	/// DeleteParachutePrices touches all five, so each array needs at least five entries.
	/// </summary>
	[SerializeField]
	private GameObject[] _ParachutesCoinIcons;
	[SerializeField]
	private GameObject[] _ShadowsPriceParachutes;
	
    /// <summary>
    /// Level labels: empty at level 0, otherwise the level number followed by "º".
    /// </summary>
    [SerializeField]
    private TextMesh _TextLevelMagnet;
    [SerializeField]
    private TextMesh _TextLevelMummy;
    [SerializeField]
    private TextMesh _TextLevelParachute;
    [SerializeField]
    private TextMesh _TextLevelSpecialCoin;
    [SerializeField]
    private TextMesh _TextCostMagnetUpgrade;
    [SerializeField]
    private TextMesh _TextCostMummyUpgrade;
    [SerializeField]
    private TextMesh _TextCostParachuteUpgrade;
    [SerializeField]
    private TextMesh _TextCostSpecialCoinUpgrade;
	[SerializeField]		
	private TextMesh _TextCoins;
	/// <summary>
	/// Price labels for the skins. A parachute label is cleared once its skin is bought; character
	/// labels are only written while unbought.
	/// </summary>
	[SerializeField]		
	private TextMesh _TextCostParachuteSkin1 = null;
	[SerializeField]		
	private TextMesh _TextCostParachuteSkin2 = null;
	[SerializeField]		
	private TextMesh _TextCostParachuteSkin3 = null;	
	[SerializeField]		
	private TextMesh _TextCostParachuteSkin4 = null;
	[SerializeField]		
	private TextMesh _TextCostParachuteSkin5 = null;
	[SerializeField]		
	private TextMesh _TextCostCharacterSkin1 = null;
	[SerializeField]		
	private TextMesh _TextCostCharacterSkin2 = null;
	[SerializeField]		
	private TextMesh _TextCostCharacterSkin3 = null;
	[SerializeField]		
	private TextMesh _TextCostCharacterSkin4 = null;
	/// <summary>
	/// Coin pack amount labels. Start parses their authored text as a plain integer, so the scene
	/// text must be digits only, such as 10000 and not 10,000.
	/// </summary>
	[SerializeField]
    private TextMesh[] _TextsQuantityCoinPacks;
	/// <summary>
	/// Coin prices set in the Inspector. Each one is both passed to BuyProduct and shown in the
	/// matching price label.
	/// </summary>
	[SerializeField]			
	private int _ParachuteSkin1Cost;
	[SerializeField]			
	private int _ParachuteSkin2Cost;
	[SerializeField]			
	private int _ParachuteSkin3Cost;
	[SerializeField]			
	private int _ParachuteSkin4Cost;
	[SerializeField]			
	private int _ParachuteSkin5Cost;
	[SerializeField]			
	private int _CharacterSkin1Cost;
	[SerializeField]			
	private int _CharacterSkin2Cost;
	[SerializeField]			
	private int _CharacterSkin3Cost;
	[SerializeField]			
	private int _CharacterSkin4Cost;
	
	/// <summary>
	/// Animators of the four tab containers. Every switch fires the "FadeIn" and "FadeOut" triggers
	/// on them, so those names must exist as trigger parameters.
	/// </summary>
	[SerializeField]			
	private Animator _LifeContainerAnimator;
	[SerializeField]			
	private Animator _CoinContainerAnimator;
	[SerializeField]			
	private Animator _ParachuteContainerAnimator;
	[SerializeField]			
	private Animator _UpgradeContainerAnimator;
	/// <summary>
	/// Description labels for the upgrades. SetLabels fills each one from the localized key for the
	/// current level, or writes "max upgrade" once the upgrade is maxed.
	/// </summary>
	[SerializeField]			
	private TextMesh _TextDescriptionPWPMagnet = null;
	[SerializeField]			
	private TextMesh _TextDescriptionPWPMummy = null;
	[SerializeField]			
	private TextMesh _TextDescriptionPWPSpecialCoin = null;
	[SerializeField]			
	private TextMesh _TextDescriptionPWPParachute = null;
	/// <summary>
	/// Localization keys indexed by current upgrade level. While an upgrade is not maxed, its array
	/// needs an entry at index level.
	/// </summary>
	[SerializeField]			
	private string[] _StringKeysPWPMagnet;
	[SerializeField]			
	private string[] _StringKeysPWPMummy;
	[SerializeField]			
	private string[] _StringKeysPWPSpecialCoin;
	[SerializeField]			
	private string[] _StringKeysPWPParachute;
	
	/// <summary>
	/// The button whose container is visible. It starts as the parachute tab in Start, and a switch
	/// overwrites it only when one of its fade-out branches matched.
	/// </summary>
	private GameObject _LastPressed = null;
	/// <summary>
	/// Coin pack amounts parsed once in Start. SetCoinPackLabels formats from these numbers, not
	/// from the label text, so it gives the same result however often it runs.
	/// </summary>
	private int[] _CoinPackPrices;
	/// <summary>
	/// True from the moment a tab switch starts until its delayed fade-in handler runs. While it is
	/// set, every tab press is ignored.
	/// </summary>
	private bool _fading = false;
	
	/// <summary>
	/// Runs before Start. Turning off multi-touch makes Unity's Input report a single touch for the
	/// whole app, not just this screen.
	/// </summary>
	void Awake ()
	{
		Input.multiTouchEnabled=false;
	}

    void Start()
    {
		// Exactly four amounts are read, so _TextsQuantityCoinPacks needs at least four labels.
		// SetCoinPackLabels then indexes this four-slot array for every label, so it can have no
		// more than four either.
		_CoinPackPrices = new int[4];
		for(int i = 0; i < _CoinPackPrices.Length; i++){
			// Must run before SetCoinPackLabels. After formatting, a label such as "10,000"
			// carries a group separator that Convert.ToInt32 rejects with a FormatException.
			_CoinPackPrices[i] = System.Convert.ToInt32(_TextsQuantityCoinPacks[i].text);
		}
		// Formats the pack labels once here; SetLabels, called further down, formats them again
		// from the same numbers.
		SetCoinPackLabels();
        // Each shortcut button is wired to the same handler as its tab, so the handler treats both
        // buttons alike apart from the value stored in _LastPressed.
        _BtnParachutes.Click += new Button.ClickHandler(ParachutesClick);
        _BtnUpgrades.Click += new Button.ClickHandler(UpgradesClick);
        _BtnCoins.Click += new Button.ClickHandler(CoinsClick);
        _BtnLifes.Click += new Button.ClickHandler(LifesClick);
        _BtnMoreCoins.Click += new Button.ClickHandler(CoinsClick);
        _BtnMoreLifes.Click += new Button.ClickHandler(LifesClick);
		
		// Each pack button gets its own handler, and that handler names a fixed product id and a
		// fixed glow object.
		_BtnLifesPack1.Click += new Button.ClickHandler(BuyLifesPack1Click);
		_BtnLifesPack2.Click += new Button.ClickHandler(BuyLifesPack2Click);
		_BtnLifesPack3.Click += new Button.ClickHandler(BuyLifesPack3Click);
		_BtnLifesPack4.Click += new Button.ClickHandler(BuyLifesPack4Click);
		_BtnCoinsPack1.Click += new Button.ClickHandler(BuyCoinsPack1Click);
		_BtnCoinsPack2.Click += new Button.ClickHandler(BuyCoinsPack2Click);
		_BtnCoinsPack3.Click += new Button.ClickHandler(BuyCoinsPack3Click);
		_BtnCoinsPack4.Click += new Button.ClickHandler(BuyCoinsPack4Click);
	
        _BtnBuyMagnetUpgrade.Click += new Button.ClickHandler(BuyMagnetUpgradeClick);
        _BtnBuyMummyUpgrade.Click += new Button.ClickHandler(BuyMummyUpgradeClick);
        _BtnBuyParachuteUpgrade.Click += new Button.ClickHandler(BuyParachuteUpgradeClick);
        _BtnBuySpecialCoinUpgrade.Click += new Button.ClickHandler(BuySpecialCoinUpgradeClick);
        _BtnUnlockAll.Click += new Button.ClickHandler(UnlockAllClick);
        _BtnRemoveAds.Click += new Button.ClickHandler(RemoveAdsClick);
		
		// Skin buttons get only Click handlers; they have no glow to brighten on ClickMove.
		_BtnBuyParachuteSkinDefault.Click += new Button.ClickHandler(BuyParachuteSkinDefaultClick);
		_BtnBuyParachuteSkin1.Click += new Button.ClickHandler(BuyParachuteSkin1Click);
		_BtnBuyParachuteSkin2.Click += new Button.ClickHandler(BuyParachuteSkin2Click);
		_BtnBuyParachuteSkin3.Click += new Button.ClickHandler(BuyParachuteSkin3Click);
		_BtnBuyParachuteSkin4.Click += new Button.ClickHandler(BuyParachuteSkin4Click);
		_BtnBuyParachuteSkin5.Click += new Button.ClickHandler(BuyParachuteSkin5Click);
		
		_BtnBuyCharacterSkinDefault.Click += new Button.ClickHandler(BuyCharacterSkinDefaultClick);
		_BtnBuyCharacterSkin1.Click += new Button.ClickHandler(BuyCharacterSkin1Click);
		_BtnBuyCharacterSkin2.Click += new Button.ClickHandler(BuyCharacterSkin2Click);
		_BtnBuyCharacterSkin3.Click += new Button.ClickHandler(BuyCharacterSkin3Click);
		_BtnBuyCharacterSkin4.Click += new Button.ClickHandler(BuyCharacterSkin4Click);
		
		// ClickMove handlers only brighten the glow of the button being pressed; the purchase
		// itself happens in the Click handlers above.
		_BtnCoinsPack1.ClickMove += new Button.ClickHandler(BuyCoinsPack1ClickMove);
		_BtnCoinsPack2.ClickMove += new Button.ClickHandler(BuyCoinsPack2ClickMove);
		_BtnCoinsPack3.ClickMove += new Button.ClickHandler(BuyCoinsPack3ClickMove);
		_BtnCoinsPack4.ClickMove += new Button.ClickHandler(BuyCoinsPack4ClickMove);
		_BtnLifesPack1.ClickMove += new Button.ClickHandler(BuyLifesPack1ClickMove);
		_BtnLifesPack2.ClickMove += new Button.ClickHandler(BuyLifesPack2ClickMove);
		_BtnLifesPack3.ClickMove += new Button.ClickHandler(BuyLifesPack3ClickMove);
		_BtnLifesPack4.ClickMove += new Button.ClickHandler(BuyLifesPack4ClickMove);
	
        _BtnBuyMagnetUpgrade.ClickMove += new Button.ClickHandler(BuyMagnetUpgradeClickMove);
        _BtnBuyMummyUpgrade.ClickMove += new Button.ClickHandler(BuyMummyUpgradeClickMove);
        _BtnBuyParachuteUpgrade.ClickMove += new Button.ClickHandler(BuyParachuteUpgradeClickMove);
        _BtnBuySpecialCoinUpgrade.ClickMove += new Button.ClickHandler(BuySpecialCoinUpgradeClickMove);
		
        // The store opens on the parachute tab. This highlight, the _LastPressed value and the
        // FadeIn trigger below must agree, or the first switch fades out the wrong container.
        _BtnParachutes.GetComponent<SpriteRenderer>().sprite = _SpriteParachutesSelected;
        _BtnUpgrades.GetComponent<SpriteRenderer>().sprite = _SpriteUpgradesIdle;
        _BtnCoins.GetComponent<SpriteRenderer>().sprite = _SpriteCoinsIdle;
        _BtnLifes.GetComponent<SpriteRenderer>().sprite = _SpriteLifesIdle;

        // Draws all store contents from saved state before the first container fades in.
        this.SetLabels();
		this.SetProgressBars();
		this.SetLockParachutes();
		this.UpdateParachuteSelect();
		this.UpdateCharacterSelect();
        this.UpdateButtonsBuyUpgrade();
        _LastPressed = _BtnParachutes.gameObject;
		_ParachuteContainerAnimator.SetTrigger("FadeIn");
		// Another screen can ask the store to open straight on the life or coin tab. The parachute
		// container has just been told to fade in, so it is faded out again and the target
		// container fades in at once, with no delayed Invoke as in the tab click handlers, so the
		// switch also ends here.
		if(Main.Instance.ShowStoreAndLifePack){
			if(_BtnLifes.GetComponent<SpriteRenderer>().sprite != _SpriteLifesSelected && !_fading){
	            _fading = true;
				_BtnLifes.GetComponent<SpriteRenderer>().sprite = _SpriteLifesSelected;
	            _BtnParachutes.GetComponent<SpriteRenderer>().sprite = _SpriteParachutesIdle;
	            _BtnUpgrades.GetComponent<SpriteRenderer>().sprite = _SpriteUpgradesIdle;
	            _BtnCoins.GetComponent<SpriteRenderer>().sprite = _SpriteCoinsIdle;
				// _LastPressed was set to the parachute button just above, so only this first
				// branch can match when Start reaches here.
				if(_LastPressed.Equals(_BtnParachutes.gameObject)){
					_ParachuteContainerAnimator.SetTrigger("FadeOut");	
					_LastPressed = _BtnLifes.gameObject;
				}
				else if(_LastPressed.Equals(_BtnCoins.gameObject)){
					_CoinContainerAnimator.SetTrigger("FadeOut");	
					_LastPressed = _BtnLifes.gameObject;
				}
				else if(_LastPressed.Equals(_BtnUpgrades.gameObject)){
					_UpgradeContainerAnimator.SetTrigger("FadeOut");	
					_LastPressed = _BtnLifes.gameObject;
				}
				_LifeContainerAnimator.SetTrigger("FadeIn");
				// The lock is set and cleared within the same call, so tab presses are not blocked
				// after this immediate switch.
				_fading = false;
				// The request flag is cleared so it is consumed and not acted on again.
				Main.Instance.ShowStoreAndLifePack = false;
			}
		}
		else if(Main.Instance.ShowStoreAndCoinPack){
			if(_BtnCoins.GetComponent<SpriteRenderer>().sprite != _SpriteCoinsSelected && !_fading){
	            _fading = true;
				_BtnCoins.GetComponent<SpriteRenderer>().sprite = _SpriteCoinsSelected;
	            _BtnLifes.GetComponent<SpriteRenderer>().sprite = _SpriteLifesIdle;
	            _BtnParachutes.GetComponent<SpriteRenderer>().sprite = _SpriteParachutesIdle;
	            _BtnUpgrades.GetComponent<SpriteRenderer>().sprite = _SpriteUpgradesIdle;
				// As in the life branch, only the parachute case can match here, since Start set
				// _LastPressed to the parachute button just before.
				if(_LastPressed.Equals(_BtnParachutes.gameObject)){
					_ParachuteContainerAnimator.SetTrigger("FadeOut");	
					_LastPressed = _BtnCoins.gameObject;
				}
				else if(_LastPressed.Equals(_BtnLifes.gameObject)){
					_LifeContainerAnimator.SetTrigger("FadeOut");	
					_LastPressed = _BtnCoins.gameObject;
				}
				else if(_LastPressed.Equals(_BtnUpgrades.gameObject)){
					_UpgradeContainerAnimator.SetTrigger("FadeOut");	
					_LastPressed = _BtnCoins.gameObject;
				}
				_CoinContainerAnimator.SetTrigger("FadeIn");
				// Cleared in the same call, as in the life branch, because no delayed fade-in is
				// scheduled.
				_fading = false;
				Main.Instance.ShowStoreAndCoinPack = false;
			}
		}
    }

	/// <summary>
	/// Writes each pack label from _CoinPackPrices. The "#,#" format uses the current culture's
	/// group separator, so with a comma separator 10000 becomes "10,000", and the "es" branch turns
	/// that into "10.000". The "en" branch and every other language keep the comma form. An amount
	/// of 0 formats as an empty string under "#,#".
	/// </summary>
	private void SetCoinPackLabels(){
		for(int i = 0; i < _TextsQuantityCoinPacks.Length; i++){
			if(IxviRo.GetInstance().GetApplicationLanguaje() == "es"){
				_TextsQuantityCoinPacks[i].text = _CoinPackPrices[i].ToString("#,#").Replace(",", ".");
			}
			else if(IxviRo.GetInstance().GetApplicationLanguaje() == "en"){
				_TextsQuantityCoinPacks[i].text = _CoinPackPrices[i].ToString("#,#");
			}
			else{
				_TextsQuantityCoinPacks[i].text = _CoinPackPrices[i].ToString("#,#");
			}
		}
	}
	
	/// <summary>
	/// Returns the store to the parachute tab so it opens there next time. The visible container is
	/// found through _LastPressed and faded out, then the parachute container fades in. As in the
	/// tab click handlers, the "more lifes" and "more coins" shortcuts count as their tabs.
	/// </summary>
	public void ResetStoreOnClose(){
		// Puts the tab highlights back to parachutes before fading containers, matching what Start
		// shows on first open.
		_BtnParachutes.GetComponent<SpriteRenderer>().sprite = _SpriteParachutesSelected;
        _BtnUpgrades.GetComponent<SpriteRenderer>().sprite = _SpriteUpgradesIdle;
        _BtnCoins.GetComponent<SpriteRenderer>().sprite = _SpriteCoinsIdle;
        _BtnLifes.GetComponent<SpriteRenderer>().sprite = _SpriteLifesIdle;
		// Upgrades has only one button, so it needs only one check. Lifes and coins have to match
		// their shortcut buttons as well.
		if(_LastPressed.Equals(_BtnUpgrades.gameObject)){
			_UpgradeContainerAnimator.SetTrigger("FadeOut");
			_LastPressed = _BtnParachutes.gameObject;

		}
		else if(_LastPressed.Equals(_BtnLifes.gameObject) || _LastPressed.Equals(_BtnMoreLifes.gameObject)){
			_LifeContainerAnimator.SetTrigger("FadeOut");
			_LastPressed = _BtnParachutes.gameObject;
		}
		else if(_LastPressed.Equals(_BtnCoins.gameObject) || _LastPressed.Equals(_BtnMoreCoins.gameObject)){
			_CoinContainerAnimator.SetTrigger("FadeOut");
			_LastPressed = _BtnParachutes.gameObject;
		}
		// The parachute container always gets FadeIn, even when it was already the visible one and
		// no branch faded anything out.
		_ParachuteContainerAnimator.SetTrigger("FadeIn");
	}
	
	/// <summary>
	/// Shows the lock and chain over each parachute that is not bought and hides them over bought
	/// ones. Slot i asks MyStore about the id UserData gives for parachute index i+1, so slot 0 is
	/// the first buyable skin. The second branch asks IsBought again, not using a plain else.
	/// </summary>
	private void SetLockParachutes(){
		for(int i = 0; i < _LockParachutes.Length; i++){
			if(!MyStore.instance.FindProduct(UserData.GetParachuteIDbyIndex(i+1)).IsBought()){
				_LockParachutes[i].SetActive(true);
				_LockChainParachutes[i].SetActive(true);
			}
			else if(MyStore.instance.FindProduct(UserData.GetParachuteIDbyIndex(i+1)).IsBought()){
				_LockParachutes[i].SetActive(false);
				_LockChainParachutes[i].SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Clears all five parachute skin prices and hides their shadows and coin icons without
	/// checking ownership. UnlockAllSuccess calls it before SetLabels redraws the rest.
	/// </summary>
	private void DeleteParachutePrices(){
		this._TextCostParachuteSkin1.text = string.Empty;
		this._TextCostParachuteSkin2.text = string.Empty;
		this._TextCostParachuteSkin3.text = string.Empty;
		this._TextCostParachuteSkin4.text = string.Empty;
		this._TextCostParachuteSkin5.text = string.Empty;
		this._ShadowsPriceParachutes[0].SetActive(false);
		this._ParachutesCoinIcons[0].SetActive(false);
		this._ShadowsPriceParachutes[1].SetActive(false);
		this._ParachutesCoinIcons[1].SetActive(false);
		this._ShadowsPriceParachutes[2].SetActive(false);
		this._ParachutesCoinIcons[2].SetActive(false);
		this._ShadowsPriceParachutes[3].SetActive(false);
		this._ParachutesCoinIcons[3].SetActive(false);
		this._ShadowsPriceParachutes[4].SetActive(false);
		this._ParachutesCoinIcons[4].SetActive(false);
	}
	
	/// <summary>
	/// Lights only the element whose index equals UserData's parachute selection and darkens the
	/// others. With a selection of 2 and six lights, only element 2 is lit; a selection outside the
	/// array leaves every light off.
	/// </summary>
	private void UpdateParachuteSelect(){
		for(int i = 0; i < _LightSelectParachutes.Length; i++){
			if(UserData.GetParachuteSelected() == i){
				_LightSelectParachutes[i].SetActive(true);
			}
			else{
				_LightSelectParachutes[i].SetActive(false);
			}
		}
	}

	/// <summary>
	/// Applies the same index-equals-selection rule to the character lights, using UserData's
	/// character selection.
	/// </summary>
	private void UpdateCharacterSelect(){
		for(int i = 0; i < _LightSelectCharacter.Length; i++){
			if(UserData.GetCharacterSelected() == i){
				_LightSelectCharacter[i].SetActive(true);
			}
			else{
				_LightSelectCharacter[i].SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Hides each upgrade's buy button once MyStore reports MaxUpgrade for it. Nothing here turns a
	/// button back on, so a hidden button stays hidden for the life of this object.
	/// </summary>
	private void UpdateButtonsBuyUpgrade(){
		if(MyStore.instance.FindMagnetUpgrades().MaxUpgrade){
			this._BtnBuyMagnetUpgrade.gameObject.SetActive(false);
		}
		if(MyStore.instance.FindParachuteUpgrades().MaxUpgrade){
			this._BtnBuyParachuteUpgrade.gameObject.SetActive(false);
		}
		if(MyStore.instance.FindSpecialCoinUpgrades().MaxUpgrade){
			this._BtnBuySpecialCoinUpgrade.gameObject.SetActive(false);
		}
		if(MyStore.instance.FindSlowMummyUpgrades().MaxUpgrade){
			this._BtnBuyMummyUpgrade.gameObject.SetActive(false);
		}
	}

    /// <summary>
    /// For each upgrade, activates segments from index 0 while the index is below the current
    /// level, then stops. For level 3 with five segments, indices 0 to 2 turn on and the loop
    /// breaks at 3. At level 0 none turn on, and a level above the array length lights them all.
    /// Segments already on are never turned off.
    /// </summary>
    private void SetProgressBars()
    {

        for (int i = 0; i < _ProgressBarParachute.Length; i++)
        {
            // The level is queried from MyStore again on every pass of the loop, not read once
            // before it.
            if (i < MyStore.instance.FindParachuteUpgradesLevel())
            {
                _ProgressBarParachute[i].SetActive(true);
            }
            else
            {
                break;
            }
        }

        for (int i = 0; i < _ProgressBarMagnet.Length; i++)
        {
            if (i < MyStore.instance.FindMagnetUpgradesLevel())
            {
                _ProgressBarMagnet[i].SetActive(true);
            }
            else
            {
                break;
            }
        }

        for (int i = 0; i < _ProgressBarSpecialCoin.Length; i++)
        {
            if (i < MyStore.instance.FindSpecialCoinUpgradesLevel())
            {
                _ProgressBarSpecialCoin[i].SetActive(true);
            }
            else
            {
                break;
            }
        }

        for (int i = 0; i < _ProgressBarMummySlow.Length; i++)
        {
            if (i < MyStore.instance.FindSlowMummyUpgradesLevel())
            {
                _ProgressBarMummySlow[i].SetActive(true);
            }
            else
            {
                break;
            }
        }

    }

    /// <summary>
    /// Redraws every price and description: coin pack amounts, upgrade level labels, upgrade
    /// descriptions and costs (or the max state), then parachute and character skin prices. It is
    /// called from Start, on every upgrades tab press, after unlock-all and after every successful
    /// transaction.
    /// </summary>
    private void SetLabels(){
		this.SetCoinPackLabels();
        // Level 0 shows nothing, and any other level shows its number with "º", so level 3 reads
        // "3º".
        if (MyStore.instance.FindMagnetUpgradesLevel() == 0)
        {
            _TextLevelMagnet.text = string.Empty;
        }
        else
        {
            _TextLevelMagnet.text = MyStore.instance.FindMagnetUpgradesLevel().ToString() + "º";
        }

        if (MyStore.instance.FindSlowMummyUpgradesLevel() == 0)
        {
            _TextLevelMummy.text = string.Empty;
        }
        else
        {
            _TextLevelMummy.text = MyStore.instance.FindSlowMummyUpgradesLevel().ToString() + "º";
        }

        if (MyStore.instance.FindSpecialCoinUpgradesLevel() == 0)
        {
            _TextLevelSpecialCoin.text = string.Empty;
        }
        else
        {
            _TextLevelSpecialCoin.text = MyStore.instance.FindSpecialCoinUpgradesLevel().ToString() + "º";
        }

        if (MyStore.instance.FindParachuteUpgradesLevel() == 0)
        {
            _TextLevelParachute.text = string.Empty;
        }
        else
        {
            _TextLevelParachute.text = MyStore.instance.FindParachuteUpgradesLevel().ToString() + "º";
        }
		// While magnet is below max, its description uses the key at the current level, so level 2
		// reads _StringKeysPWPMagnet[2]. Its cost is formatted the same way as the pack amounts,
		// with dots for "es".
		if (!MyStore.instance.FindMagnetUpgrades().MaxUpgrade){
			this._TextDescriptionPWPMagnet.text = IxviRo.GetInstance().GetLanguageValue(_StringKeysPWPMagnet[MyStore.instance.FindMagnetUpgradesLevel()]);
			if(IxviRo.GetInstance().GetApplicationLanguaje() == "es"){
				_TextCostMagnetUpgrade.text = MyStore.instance.FindMagnetUpgrades().UpgradeCost.ToString("#,#").Replace(",", ".");
			}
			else if(IxviRo.GetInstance().GetApplicationLanguaje() == "en"){
				_TextCostMagnetUpgrade.text = MyStore.instance.FindMagnetUpgrades().UpgradeCost.ToString("#,#");
			}
			else{
				_TextCostMagnetUpgrade.text = MyStore.instance.FindMagnetUpgrades().UpgradeCost.ToString("#,#");
			}
		}
		else{
			// At max level the price shadow and coin icon in slot 0 are hidden, and the
			// description is set to the fixed, untranslated text "max upgrade".
			this._ShadowsPricePWP[0].SetActive(false);
			this._UpgradesCoinIcons[0].SetActive(false);
			this._TextDescriptionPWPMagnet.text = "max upgrade";
			_TextCostMagnetUpgrade.text = string.Empty;
		}
		if (!MyStore.instance.FindSlowMummyUpgrades().MaxUpgrade){
			this._TextDescriptionPWPMummy.text = IxviRo.GetInstance().GetLanguageValue(_StringKeysPWPMummy[MyStore.instance.FindSlowMummyUpgradesLevel()]);
			if(IxviRo.GetInstance().GetApplicationLanguaje() == "es"){
				_TextCostMummyUpgrade.text = MyStore.instance.FindSlowMummyUpgrades().UpgradeCost.ToString("#,#").Replace(",", ".");
			}
			else if(IxviRo.GetInstance().GetApplicationLanguaje() == "en"){
				_TextCostMummyUpgrade.text = MyStore.instance.FindSlowMummyUpgrades().UpgradeCost.ToString("#,#");
			}
			else{
				_TextCostMummyUpgrade.text = MyStore.instance.FindSlowMummyUpgrades().UpgradeCost.ToString("#,#");
			}
		}
		else{
			// Mummy uses slot 1 of the shadow and icon arrays.
			this._ShadowsPricePWP[1].SetActive(false);
			this._UpgradesCoinIcons[1].SetActive(false);
			this._TextDescriptionPWPMummy.text = "max upgrade";
			_TextCostMummyUpgrade.text = string.Empty;
		}
		if (!MyStore.instance.FindParachuteUpgrades().MaxUpgrade){
			this._TextDescriptionPWPParachute.text = IxviRo.GetInstance().GetLanguageValue(_StringKeysPWPParachute[MyStore.instance.FindParachuteUpgradesLevel()]);
			if(IxviRo.GetInstance().GetApplicationLanguaje() == "es"){
				_TextCostParachuteUpgrade.text = MyStore.instance.FindParachuteUpgrades().UpgradeCost.ToString("#,#").Replace(",", ".");
			}
			else if(IxviRo.GetInstance().GetApplicationLanguaje() == "en"){
				_TextCostParachuteUpgrade.text = MyStore.instance.FindParachuteUpgrades().UpgradeCost.ToString("#,#");
			}
			else{
				_TextCostParachuteUpgrade.text = MyStore.instance.FindParachuteUpgrades().UpgradeCost.ToString("#,#");
			}
		}
		else{
			// Parachute uses slot 3 and special coin, further down, uses slot 2; the slots do not
			// follow the order these blocks appear in.
			this._ShadowsPricePWP[3].SetActive(false);
			this._UpgradesCoinIcons[3].SetActive(false);
			this._TextDescriptionPWPParachute.text = "max upgrade";
			_TextCostParachuteUpgrade.text = string.Empty;
		}
		if (!MyStore.instance.FindSpecialCoinUpgrades().MaxUpgrade){
			this._TextDescriptionPWPSpecialCoin.text = IxviRo.GetInstance().GetLanguageValue(_StringKeysPWPSpecialCoin[MyStore.instance.FindSpecialCoinUpgradesLevel()]);
			if(IxviRo.GetInstance().GetApplicationLanguaje() == "es"){
				_TextCostSpecialCoinUpgrade.text = MyStore.instance.FindSpecialCoinUpgrades().UpgradeCost.ToString("#,#").Replace(",", ".");
			}
			else if(IxviRo.GetInstance().GetApplicationLanguaje() == "en"){
				_TextCostSpecialCoinUpgrade.text = MyStore.instance.FindSpecialCoinUpgrades().UpgradeCost.ToString("#,#");
			}
			else{
				_TextCostSpecialCoinUpgrade.text = MyStore.instance.FindSpecialCoinUpgrades().UpgradeCost.ToString("#,#");
			}
		}
		else{
			this._ShadowsPricePWP[2].SetActive(false);
			this._UpgradesCoinIcons[2].SetActive(false);
			this._TextDescriptionPWPSpecialCoin.text = "max upgrade";
			_TextCostSpecialCoinUpgrade.text = string.Empty;
		}
		// A bought skin loses its price, shadow and coin icon. An unbought one shows its Inspector
		// cost in the locale's format. The shadow and icon are only ever hidden here and never
		// switched back on.
		if(MyStore.instance.FindProduct("parachuteskin1").IsBought()){
			this._TextCostParachuteSkin1.text = string.Empty;
			this._ShadowsPriceParachutes[0].SetActive(false);
			this._ParachutesCoinIcons[0].SetActive(false);
		}
		else if(IxviRo.GetInstance().GetApplicationLanguaje() == "es"){
			this._TextCostParachuteSkin1.text = _ParachuteSkin1Cost.ToString("#,#").Replace(",", ".");
		}
		else if(IxviRo.GetInstance().GetApplicationLanguaje() == "en"){
			this._TextCostParachuteSkin1.text = _ParachuteSkin1Cost.ToString("#,#");
		}
		else{
			this._TextCostParachuteSkin1.text = _ParachuteSkin1Cost.ToString("#,#");
		}
		
		if(MyStore.instance.FindProduct("parachuteskin2").IsBought()){
			this._TextCostParachuteSkin2.text = string.Empty;
			this._ShadowsPriceParachutes[1].SetActive(false);
			this._ParachutesCoinIcons[1].SetActive(false);
		}		
		else if(IxviRo.GetInstance().GetApplicationLanguaje() == "es"){
			this._TextCostParachuteSkin2.text = _ParachuteSkin2Cost.ToString("#,#").Replace(",", ".");
		}
		else if(IxviRo.GetInstance().GetApplicationLanguaje() == "en"){
			this._TextCostParachuteSkin2.text = _ParachuteSkin2Cost.ToString("#,#");
		}
		else{
			this._TextCostParachuteSkin2.text = _ParachuteSkin2Cost.ToString("#,#");
		}
		
		if(MyStore.instance.FindProduct("parachuteskin3").IsBought()){
			this._TextCostParachuteSkin3.text = string.Empty;
			this._ShadowsPriceParachutes[2].SetActive(false);
			this._ParachutesCoinIcons[2].SetActive(false);
		}
		else if(IxviRo.GetInstance().GetApplicationLanguaje() == "es"){
			this._TextCostParachuteSkin3.text = _ParachuteSkin3Cost.ToString("#,#").Replace(",", ".");
		}
		else if(IxviRo.GetInstance().GetApplicationLanguaje() == "en"){
			this._TextCostParachuteSkin3.text = _ParachuteSkin3Cost.ToString("#,#");
		}
		else{
			this._TextCostParachuteSkin3.text = _ParachuteSkin3Cost.ToString("#,#");
		}
		
		if(MyStore.instance.FindProduct("parachuteskin4").IsBought()){
			this._TextCostParachuteSkin4.text = string.Empty;
			this._ShadowsPriceParachutes[3].SetActive(false);
			this._ParachutesCoinIcons[3].SetActive(false);
		}
		else if(IxviRo.GetInstance().GetApplicationLanguaje() == "es"){
			this._TextCostParachuteSkin4.text = _ParachuteSkin4Cost.ToString("#,#").Replace(",", ".");
		}
		else if(IxviRo.GetInstance().GetApplicationLanguaje() == "en"){
			this._TextCostParachuteSkin4.text = _ParachuteSkin4Cost.ToString("#,#");
		}
		else{
			this._TextCostParachuteSkin4.text = _ParachuteSkin4Cost.ToString("#,#");
		}
		
		if(MyStore.instance.FindProduct("parachuteskin5").IsBought()){
			this._TextCostParachuteSkin5.text = string.Empty;
			this._ShadowsPriceParachutes[4].SetActive(false);
			this._ParachutesCoinIcons[4].SetActive(false);
		}		
		else if(IxviRo.GetInstance().GetApplicationLanguaje() == "es"){
			this._TextCostParachuteSkin5.text = _ParachuteSkin5Cost.ToString("#,#").Replace(",", ".");
		}
		else if(IxviRo.GetInstance().GetApplicationLanguaje() == "en"){
			this._TextCostParachuteSkin5.text = _ParachuteSkin5Cost.ToString("#,#");
		}
		else{
			this._TextCostParachuteSkin5.text = _ParachuteSkin5Cost.ToString("#,#");
		}
		
		// Character skin prices are written only while the skin is unbought. A bought skin's label
		// is left as it was in this method.
		if(!MyStore.instance.FindProduct("characterskin1").IsBought()){
			if(IxviRo.GetInstance().GetApplicationLanguaje() == "es"){
				this._TextCostCharacterSkin1.text = this._CharacterSkin1Cost.ToString("#,#").Replace(",", ".");
			}
			else if(IxviRo.GetInstance().GetApplicationLanguaje() == "en"){
				this._TextCostCharacterSkin1.text = this._CharacterSkin1Cost.ToString("#,#");
			}
			else{
				this._TextCostCharacterSkin1.text = this._CharacterSkin1Cost.ToString("#,#");
			}
		}
		if(!MyStore.instance.FindProduct("characterskin2").IsBought()){
			if(IxviRo.GetInstance().GetApplicationLanguaje() == "es"){
				this._TextCostCharacterSkin2.text = this._CharacterSkin2Cost.ToString("#,#").Replace(",", ".");
			}
			else if(IxviRo.GetInstance().GetApplicationLanguaje() == "en"){
				this._TextCostCharacterSkin2.text = this._CharacterSkin2Cost.ToString("#,#");
			}
			else{
				this._TextCostCharacterSkin2.text = this._CharacterSkin2Cost.ToString("#,#");
			}
		}
		if(!MyStore.instance.FindProduct("characterskin3").IsBought()){
			if(IxviRo.GetInstance().GetApplicationLanguaje() == "es"){
				this._TextCostCharacterSkin3.text = this._CharacterSkin3Cost.ToString("#,#").Replace(",", ".");
			}
			else if(IxviRo.GetInstance().GetApplicationLanguaje() == "en"){
				this._TextCostCharacterSkin3.text = this._CharacterSkin3Cost.ToString("#,#");
			}
			else{
				this._TextCostCharacterSkin3.text = this._CharacterSkin3Cost.ToString("#,#");
			}
		}
		if(!MyStore.instance.FindProduct("characterskin4").IsBought()){
			if(IxviRo.GetInstance().GetApplicationLanguaje() == "es"){
				this._TextCostCharacterSkin4.text = this._CharacterSkin4Cost.ToString("#,#").Replace(",", ".");
			}
			else if(IxviRo.GetInstance().GetApplicationLanguaje() == "en"){
				this._TextCostCharacterSkin4.text = this._CharacterSkin4Cost.ToString("#,#");
			}
			else{
				this._TextCostCharacterSkin4.text = this._CharacterSkin4Cost.ToString("#,#");
			}
		}
    }

    /// <summary>
    /// Passes UnlockAllSuccess to MyStore.UnlockAll as its completion callback. The screen redraws
    /// only when that callback runs.
    /// </summary>
    private void UnlockAllClick(Button button, Vector3 pointer)
    {
        MyStore.instance.UnlockAll(UnlockAllSuccess);
    }

    /// <summary>
    /// After unlocking everything, parachute prices are cleared wholesale, the upgrade labels and
    /// buy buttons are redrawn, and every character skin button redraws its own state.
    /// </summary>
    private void UnlockAllSuccess(Market.ITransaction transaction)
    {
        this.DeleteParachutePrices();
        this.SetProgressBars();
        this.SetLabels();
        this.UpdateButtonsBuyUpgrade();
		this.SetLockParachutes();
		this.UpdateParachuteSelect();
		this.UpdateCharacterSelect();
		this._BtnBuyCharacterSkinDefault.GetComponent<ButtonBuySkinCharacter>().UpdateButtons();
		this._BtnBuyCharacterSkin1.GetComponent<ButtonBuySkinCharacter>().UpdateButtons();
		this._BtnBuyCharacterSkin2.GetComponent<ButtonBuySkinCharacter>().UpdateButtons();
		this._BtnBuyCharacterSkin3.GetComponent<ButtonBuySkinCharacter>().UpdateButtons();
		this._BtnBuyCharacterSkin4.GetComponent<ButtonBuySkinCharacter>().UpdateButtons();
    }
	
    /// <summary>
    /// Passes the request straight to MyStore, with no callback and no redraw here.
    /// </summary>
    private void RemoveAdsClick(Button button, Vector3 pointer)
    {
        MyStore.instance.RemoveAds();
    }

    /// <summary>
    /// Switches to the parachute tab. The sprite check ignores a press when the tab is already
    /// open, and _fading ignores presses while an earlier switch is still pending. The visible
    /// container fades out now, the parachute container fades in 0.7 s later, and _fading is
    /// cleared then.
    /// </summary>
    private void ParachutesClick(Button button, Vector3 pointer)
    {
        if (_BtnParachutes.GetComponent<SpriteRenderer>().sprite != _SpriteParachutesSelected && !_fading)
        {
            _fading = true;
            _BtnParachutes.GetComponent<SpriteRenderer>().sprite = _SpriteParachutesSelected;
            _BtnUpgrades.GetComponent<SpriteRenderer>().sprite = _SpriteUpgradesIdle;
            _BtnCoins.GetComponent<SpriteRenderer>().sprite = _SpriteCoinsIdle;
            _BtnLifes.GetComponent<SpriteRenderer>().sprite = _SpriteLifesIdle;
			
			if(_LastPressed.Equals(_BtnUpgrades.gameObject)){
				_UpgradeContainerAnimator.SetTrigger("FadeOut");
				// _LastPressed changes only inside a matched branch. If none matches, it keeps its
				// old value while the parachute container still fades in.
				_LastPressed = button.gameObject;
			}
			else if(_LastPressed.Equals(_BtnLifes.gameObject) || _LastPressed.Equals(_BtnMoreLifes.gameObject)){
				_LifeContainerAnimator.SetTrigger("FadeOut");
				_LastPressed = button.gameObject;
			}
			else if(_LastPressed.Equals(_BtnCoins.gameObject) || _LastPressed.Equals(_BtnMoreCoins.gameObject)){
				_CoinContainerAnimator.SetTrigger("FadeOut");
				_LastPressed = button.gameObject;
			}
			// Invoke looks the method up by its string name, so renaming StoreParachutesAnimIN
			// without changing this string stops the fade-in and leaves _fading set, which then
			// blocks every later tab press.
			Invoke("StoreParachutesAnimIN", 0.7f);
		}
    }

    /// <summary>
    /// Switches to the upgrades tab under the same sprite and _fading guard as the other tabs, with
    /// the new container fading in 0.7 s after the old one starts fading out.
    /// </summary>
    private void UpgradesClick(Button button, Vector3 pointer)
    {
        if (_BtnUpgrades.GetComponent<SpriteRenderer>().sprite != _SpriteUpgradesSelected && !_fading)
        {
            _fading = true;
            _BtnUpgrades.GetComponent<SpriteRenderer>().sprite = _SpriteUpgradesSelected;
            _BtnCoins.GetComponent<SpriteRenderer>().sprite = _SpriteCoinsIdle;
            _BtnLifes.GetComponent<SpriteRenderer>().sprite = _SpriteLifesIdle;
            _BtnParachutes.GetComponent<SpriteRenderer>().sprite = _SpriteParachutesIdle;
            
            if(_LastPressed.Equals(_BtnParachutes.gameObject)){
				_ParachuteContainerAnimator.SetTrigger("FadeOut");
				_LastPressed = button.gameObject;
			}
			else if(_LastPressed.Equals(_BtnLifes.gameObject) || _LastPressed.Equals(_BtnMoreLifes.gameObject)){
				_LifeContainerAnimator.SetTrigger("FadeOut");
				_LastPressed = button.gameObject;
			}
			else if(_LastPressed.Equals(_BtnCoins.gameObject) || _LastPressed.Equals(_BtnMoreCoins.gameObject)){
				_CoinContainerAnimator.SetTrigger("FadeOut");
				_LastPressed = button.gameObject;
			}
			Invoke("StoreUpgradesAnimIN", 0.7f);
		}
        // These two calls sit outside the guard, so they run on every upgrades press, even on the
        // tab already open or during a fade. That keeps upgrade levels and costs current.
        this.SetLabels();
        this.UpdateButtonsBuyUpgrade();
    }

    /// <summary>
    /// Wired to both the coin tab and its shortcut, so _LastPressed ends up holding whichever of
    /// the two was pressed. The other tab handlers and ResetStoreOnClose check for both buttons for
    /// this reason.
    /// </summary>
    private void CoinsClick(Button button, Vector3 pointer)
    {
        if (_BtnCoins.GetComponent<SpriteRenderer>().sprite != _SpriteCoinsSelected && !_fading)
        {
            _fading = true;
            _BtnCoins.GetComponent<SpriteRenderer>().sprite = _SpriteCoinsSelected;
            _BtnLifes.GetComponent<SpriteRenderer>().sprite = _SpriteLifesIdle;
            _BtnParachutes.GetComponent<SpriteRenderer>().sprite = _SpriteParachutesIdle;
            _BtnUpgrades.GetComponent<SpriteRenderer>().sprite = _SpriteUpgradesIdle;
            
            if(_LastPressed.Equals(_BtnParachutes.gameObject)){
				_ParachuteContainerAnimator.SetTrigger("FadeOut");
				_LastPressed = button.gameObject;
			}
			else if(_LastPressed.Equals(_BtnLifes.gameObject) || _LastPressed.Equals(_BtnMoreLifes.gameObject)){
				_LifeContainerAnimator.SetTrigger("FadeOut");
				_LastPressed = button.gameObject;
			}
			else if(_LastPressed.Equals(_BtnUpgrades.gameObject)){
				_UpgradeContainerAnimator.SetTrigger("FadeOut");
				_LastPressed = button.gameObject;
			}
			// Fades the coin container in after 0.7 s via StoreCoinAnimIN, which also clears
			// _fading; the method name string must match.
			Invoke("StoreCoinAnimIN", 0.7f);
		}
    }

    /// <summary>
    /// Switches to the life tab. It is wired to both the life tab and its shortcut, so _LastPressed
    /// can hold either one.
    /// </summary>
    private void LifesClick(Button button, Vector3 pointer)
    {
       if (_BtnLifes.GetComponent<SpriteRenderer>().sprite != _SpriteLifesSelected && !_fading)
        {
            _fading = true;
            _BtnLifes.GetComponent<SpriteRenderer>().sprite = _SpriteLifesSelected;
            _BtnParachutes.GetComponent<SpriteRenderer>().sprite = _SpriteParachutesIdle;
            _BtnUpgrades.GetComponent<SpriteRenderer>().sprite = _SpriteUpgradesIdle;
            _BtnCoins.GetComponent<SpriteRenderer>().sprite = _SpriteCoinsIdle;
			if(_LastPressed.Equals(_BtnParachutes.gameObject)){
				_ParachuteContainerAnimator.SetTrigger("FadeOut");
				_LastPressed = button.gameObject;
			}
			else if(_LastPressed.Equals(_BtnCoins.gameObject) || _LastPressed.Equals(_BtnMoreCoins.gameObject)){
				_CoinContainerAnimator.SetTrigger("FadeOut");
				_LastPressed = button.gameObject;
			}
			else if(_LastPressed.Equals(_BtnUpgrades.gameObject)){
				_UpgradeContainerAnimator.SetTrigger("FadeOut");
				_LastPressed = button.gameObject;
			}
			// Fades the life container in after 0.7 s via StoreHeartAnimIN, which also clears
			// _fading.
			Invoke("StoreHeartAnimIN", 0.7f);
		}
    }
	
    /// <summary>
    /// Starts buying packlifes1 and then drops the pack's glow alpha to 0, undoing the brightening
    /// from ClickMove. Color is a struct, so a copy is edited and assigned back to the renderer.
    /// Pack buttons 2 to 4 repeat this with their own id and glow.
    /// </summary>
    private void BuyLifesPack1Click(Button button, Vector3 pointer)
    {
        MyStore.instance.BuyHeartPack("packlifes1", new Market.TransactionHandler(transaction_Success), new Market.TransactionHandler(transaction_Fail));
		Color _tempColor = _LightBtnLifesPack1.GetComponent<SpriteRenderer>().color;
		_tempColor.a = 0f;
		this._LightBtnLifesPack1.GetComponent<SpriteRenderer>().color = _tempColor;
    }

    private void BuyLifesPack2Click(Button button, Vector3 pointer)
    {
        MyStore.instance.BuyHeartPack("packlifes2", new Market.TransactionHandler(transaction_Success), new Market.TransactionHandler(transaction_Fail));
		Color _tempColor = _LightBtnLifesPack2.GetComponent<SpriteRenderer>().color;
		_tempColor.a = 0f;
		this._LightBtnLifesPack2.GetComponent<SpriteRenderer>().color = _tempColor;
    }

    private void BuyLifesPack3Click(Button button, Vector3 pointer)
    {
        MyStore.instance.BuyHeartPack("packlifes3", new Market.TransactionHandler(transaction_Success), new Market.TransactionHandler(transaction_Fail));
		Color _tempColor = _LightBtnLifesPack3.GetComponent<SpriteRenderer>().color;
		_tempColor.a = 0f;
		this._LightBtnLifesPack3.GetComponent<SpriteRenderer>().color = _tempColor;
    }

    private void BuyLifesPack4Click(Button button, Vector3 pointer)
    {
        MyStore.instance.BuyHeartPack("packlifes4", new Market.TransactionHandler(transaction_Success), new Market.TransactionHandler(transaction_Fail));
		Color _tempColor = _LightBtnLifesPack4.GetComponent<SpriteRenderer>().color;
		_tempColor.a = 0f;
		this._LightBtnLifesPack4.GetComponent<SpriteRenderer>().color = _tempColor;
    }
	
    /// <summary>
    /// Starts buying packcoins1 and resets its glow in the same way. The coin amount labels are not
    /// reparsed afterwards; they come from _CoinPackPrices read once in Start.
    /// </summary>
    private void BuyCoinsPack1Click(Button button, Vector3 pointer)
    {
        MyStore.instance.BuyCoinPack("packcoins1", new Market.TransactionHandler(transaction_Success), new Market.TransactionHandler(transaction_Fail));
		Color _tempColor = _LightBtnCoinsPack1.GetComponent<SpriteRenderer>().color;
		_tempColor.a = 0f;
		this._LightBtnCoinsPack1.GetComponent<SpriteRenderer>().color = _tempColor;
    }

    private void BuyCoinsPack2Click(Button button, Vector3 pointer)
    {
        MyStore.instance.BuyCoinPack("packcoins2", new Market.TransactionHandler(transaction_Success), new Market.TransactionHandler(transaction_Fail));
		Color _tempColor = _LightBtnCoinsPack2.GetComponent<SpriteRenderer>().color;
		_tempColor.a = 0f;
		this._LightBtnCoinsPack2.GetComponent<SpriteRenderer>().color = _tempColor;
    }

    private void BuyCoinsPack3Click(Button button, Vector3 pointer)
    {
        MyStore.instance.BuyCoinPack("packcoins3", new Market.TransactionHandler(transaction_Success), new Market.TransactionHandler(transaction_Fail));
		Color _tempColor = _LightBtnCoinsPack3.GetComponent<SpriteRenderer>().color;
		_tempColor.a = 0f;
		this._LightBtnCoinsPack3.GetComponent<SpriteRenderer>().color = _tempColor;
    }

    private void BuyCoinsPack4Click(Button button, Vector3 pointer)
    {
        MyStore.instance.BuyCoinPack("packcoins4", new Market.TransactionHandler(transaction_Success), new Market.TransactionHandler(transaction_Fail));
		Color _tempColor = _LightBtnCoinsPack4.GetComponent<SpriteRenderer>().color;
		_tempColor.a = 0f;
		this._LightBtnCoinsPack4.GetComponent<SpriteRenderer>().color = _tempColor;
    }
	
    /// <summary>
    /// Buys the next magnet level for coins. The product id comes from FindMagnetUpgradesToBuy and
    /// the price from FindMagnetUpgrades().UpgradeCost. At max level the click does nothing and the
    /// glow keeps its alpha.
    /// </summary>
    private void BuyMagnetUpgradeClick(Button button, Vector3 pointer)
    {
		if (!MyStore.instance.FindMagnetUpgrades().MaxUpgrade){
       		MyStore.instance.BuyProduct(new Market.TransactionHandler(transaction_Success), new Market.TransactionHandler(transaction_Fail), MyStore.instance.FindMagnetUpgradesToBuy().Id, "coin",
              MyStore.instance.FindMagnetUpgrades().UpgradeCost);
			Color _tempColor = _LightBtnBuyMagnetUpgrade.GetComponent<SpriteRenderer>().color;
			_tempColor.a = 0f;
			this._LightBtnBuyMagnetUpgrade.GetComponent<SpriteRenderer>().color = _tempColor;
		}
    }

    /// <summary>
    /// Buys the next slow-mummy level for coins, using the same id and cost lookups as the magnet
    /// upgrade.
    /// </summary>
    private void BuyMummyUpgradeClick(Button button, Vector3 pointer)
    {
		if (!MyStore.instance.FindSlowMummyUpgrades().MaxUpgrade){
	       	MyStore.instance.BuyProduct(new Market.TransactionHandler(transaction_Success), new Market.TransactionHandler(transaction_Fail), MyStore.instance.FindSlowMummyUpgradesToBuy().Id, "coin",
	              MyStore.instance.FindSlowMummyUpgrades().UpgradeCost);
			Color _tempColor = _LightBtnBuyMummyUpgrade.GetComponent<SpriteRenderer>().color;
			_tempColor.a = 0f;
			this._LightBtnBuyMummyUpgrade.GetComponent<SpriteRenderer>().color = _tempColor;
		}
    }
	
    /// <summary>
    /// Buys the next parachute upgrade level for coins. Its buy button is hidden by
    /// UpdateButtonsBuyUpgrade after the purchase that reaches max.
    /// </summary>
    private void BuyParachuteUpgradeClick(Button button, Vector3 pointer)
    {
		if (!MyStore.instance.FindParachuteUpgrades().MaxUpgrade){
	       	MyStore.instance.BuyProduct(new Market.TransactionHandler(transaction_Success), new Market.TransactionHandler(transaction_Fail), MyStore.instance.FindParachuteUpgradesToBuy().Id, "coin",
	              MyStore.instance.FindParachuteUpgrades().UpgradeCost);
			Color _tempColor = _LightBtnBuyParachuteUpgrade.GetComponent<SpriteRenderer>().color;
			_tempColor.a = 0f;
			this._LightBtnBuyParachuteUpgrade.GetComponent<SpriteRenderer>().color = _tempColor;
		}
    }


    /// <summary>
    /// Buys the next special coin level for coins. The glow is reset only when a purchase is
    /// actually attempted.
    /// </summary>
    private void BuySpecialCoinUpgradeClick(Button button, Vector3 pointer)
    {
		if (!MyStore.instance.FindSpecialCoinUpgrades().MaxUpgrade){
		  	MyStore.instance.BuyProduct(new Market.TransactionHandler(transaction_Success), new Market.TransactionHandler(transaction_Fail), MyStore.instance.FindSpecialCoinUpgradesToBuy().Id, "coin",
		          MyStore.instance.FindSpecialCoinUpgrades().UpgradeCost);
			Color _tempColor = _LightBtnBuySpecialCoinUpgrade.GetComponent<SpriteRenderer>().color;
			_tempColor.a = 0f;
			this._LightBtnBuySpecialCoinUpgrade.GetComponent<SpriteRenderer>().color = _tempColor;
		}
    }

	/// <summary>
	/// The default parachute needs no purchase and is always selectable. The enum is stored as an
	/// int under "ParachuteSelected", so any code that reads the selection back must use the same
	/// key.
	/// </summary>
	private void BuyParachuteSkinDefaultClick(Button button, Vector3 pointer)
    {
		UserData.ParachuteSelected = ParachuteSelected.SkinDefault;
		PlayerPrefs.SetInt("ParachuteSelected", (int)UserData.ParachuteSelected);
		this.UpdateParachuteSelect();
    }
	
	/// <summary>
	/// An unbought skin starts a coin purchase at the Inspector cost, and the selection is left
	/// alone until transaction_Success sets it. A bought skin is selected and saved immediately.
	/// </summary>
	private void BuyParachuteSkin1Click(Button button, Vector3 pointer)
    {
		if(!MyStore.instance.FindProduct("parachuteskin1").IsBought()){
       		MyStore.instance.BuyProduct(new Market.TransactionHandler(transaction_Success), new Market.TransactionHandler(transaction_Fail), MyStore.instance.FindProduct("parachuteskin1").Id, "coin",
              _ParachuteSkin1Cost);
		}
		else{
			UserData.ParachuteSelected = ParachuteSelected.Skin1;
			PlayerPrefs.SetInt("ParachuteSelected", (int)UserData.ParachuteSelected);
			this.UpdateParachuteSelect();
		}
    }
	
    private void BuyParachuteSkin2Click(Button button, Vector3 pointer)
    {
		if(!MyStore.instance.FindProduct("parachuteskin2").IsBought()){
	       	MyStore.instance.BuyProduct(new Market.TransactionHandler(transaction_Success), new Market.TransactionHandler(transaction_Fail), MyStore.instance.FindProduct("parachuteskin2").Id, "coin",
	              _ParachuteSkin2Cost);
		}
		else{
			UserData.ParachuteSelected = ParachuteSelected.Skin2;
			PlayerPrefs.SetInt("ParachuteSelected", (int)UserData.ParachuteSelected);
			this.UpdateParachuteSelect();
		}
    }
	
    private void BuyParachuteSkin3Click(Button button, Vector3 pointer)
    {
		if(!MyStore.instance.FindProduct("parachuteskin3").IsBought()){
	       	MyStore.instance.BuyProduct(new Market.TransactionHandler(transaction_Success), new Market.TransactionHandler(transaction_Fail), MyStore.instance.FindProduct("parachuteskin3").Id, "coin",
	              _ParachuteSkin3Cost);
		}
		else{
			UserData.ParachuteSelected = ParachuteSelected.Skin3;
			PlayerPrefs.SetInt("ParachuteSelected", (int)UserData.ParachuteSelected);
			this.UpdateParachuteSelect();
		}
    }

    private void BuyParachuteSkin4Click(Button button, Vector3 pointer)
    {
		if(!MyStore.instance.FindProduct("parachuteskin4").IsBought()){
	       	MyStore.instance.BuyProduct(new Market.TransactionHandler(transaction_Success), new Market.TransactionHandler(transaction_Fail), MyStore.instance.FindProduct("parachuteskin4").Id, "coin",
	              _ParachuteSkin4Cost);
		}
		else{
			UserData.ParachuteSelected = ParachuteSelected.Skin4;
			PlayerPrefs.SetInt("ParachuteSelected", (int)UserData.ParachuteSelected);
			this.UpdateParachuteSelect();
		}
    }

    private void BuyParachuteSkin5Click(Button button, Vector3 pointer)
    {
		if(!MyStore.instance.FindProduct("parachuteskin5").IsBought()){
	       	MyStore.instance.BuyProduct(new Market.TransactionHandler(transaction_Success), new Market.TransactionHandler(transaction_Fail), MyStore.instance.FindProduct("parachuteskin5").Id, "coin",
	              _ParachuteSkin5Cost);
		}
		else{
			UserData.ParachuteSelected = ParachuteSelected.Skin5;
			PlayerPrefs.SetInt("ParachuteSelected", (int)UserData.ParachuteSelected);
			this.UpdateParachuteSelect();
		}
    }
	
	/// <summary>
	/// The default character needs no purchase. Its selection is saved as an int under
	/// "CharacterSelected".
	/// </summary>
	private void BuyCharacterSkinDefaultClick(Button button, Vector3 pointer)
    {
		UserData.CharacterSelected = CharacterSelected.SkinDefault;
		PlayerPrefs.SetInt("CharacterSelected", (int)UserData.CharacterSelected);
		this.UpdateCharacterSelect();
    }
	
	/// <summary>
	/// Same buy-or-select split as the parachute skins, for character skin 1.
	/// </summary>
	private void BuyCharacterSkin1Click(Button button, Vector3 pointer)
    {
		if(!MyStore.instance.FindProduct("characterskin1").IsBought()){
       		MyStore.instance.BuyProduct(new Market.TransactionHandler(transaction_Success), new Market.TransactionHandler(transaction_Fail), MyStore.instance.FindProduct("characterskin1").Id, "coin",
              _CharacterSkin1Cost);
			// UpdateButtons runs as soon as BuyProduct returns. transaction_Success does not call
			// it for character skins; only UnlockAllSuccess and these handlers do.
			button.gameObject.GetComponent<ButtonBuySkinCharacter>().UpdateButtons();
		}
		else{
			UserData.CharacterSelected = CharacterSelected.Skin1;
			PlayerPrefs.SetInt("CharacterSelected", (int)UserData.CharacterSelected);
			this.UpdateCharacterSelect();
		}
    }
	
    /// <summary>
    /// Buy-or-select for character skin 2, stored under the same "CharacterSelected" key.
    /// </summary>
    private void BuyCharacterSkin2Click(Button button, Vector3 pointer)
    {
		if(!MyStore.instance.FindProduct("characterskin2").IsBought()){
	       	MyStore.instance.BuyProduct(new Market.TransactionHandler(transaction_Success), new Market.TransactionHandler(transaction_Fail), MyStore.instance.FindProduct("characterskin2").Id, "coin",
	              _CharacterSkin2Cost);
			button.gameObject.GetComponent<ButtonBuySkinCharacter>().UpdateButtons();
		}
		else{
			UserData.CharacterSelected = CharacterSelected.Skin2;
			PlayerPrefs.SetInt("CharacterSelected", (int)UserData.CharacterSelected);
			this.UpdateCharacterSelect();
		}
    }
	
    /// <summary>
    /// Buy-or-select for character skin 3.
    /// </summary>
    private void BuyCharacterSkin3Click(Button button, Vector3 pointer)
    {
		if(!MyStore.instance.FindProduct("characterskin3").IsBought()){
       		MyStore.instance.BuyProduct(new Market.TransactionHandler(transaction_Success), new Market.TransactionHandler(transaction_Fail), MyStore.instance.FindProduct("characterskin3").Id, "coin",
              _CharacterSkin3Cost);
			button.gameObject.GetComponent<ButtonBuySkinCharacter>().UpdateButtons();
		}
		else{
			UserData.CharacterSelected = CharacterSelected.Skin3;
			PlayerPrefs.SetInt("CharacterSelected", (int)UserData.CharacterSelected);
			this.UpdateCharacterSelect();
		}
    }

    /// <summary>
    /// Buy-or-select for character skin 4.
    /// </summary>
    private void BuyCharacterSkin4Click(Button button, Vector3 pointer)
    {
		if(!MyStore.instance.FindProduct("characterskin4").IsBought()){
       		MyStore.instance.BuyProduct(new Market.TransactionHandler(transaction_Success), new Market.TransactionHandler(transaction_Fail), MyStore.instance.FindProduct("characterskin4").Id, "coin",
              _CharacterSkin4Cost);
			button.gameObject.GetComponent<ButtonBuySkinCharacter>().UpdateButtons();
		}
		else{
			UserData.CharacterSelected = CharacterSelected.Skin4;
			PlayerPrefs.SetInt("CharacterSelected", (int)UserData.CharacterSelected);
			this.UpdateCharacterSelect();
		}
    }
	
    /// <summary>
    /// Each ClickMove event on the pack adds 0.2 to its glow alpha, so five events take it from 0
    /// to 1.0. The matching click handler sets it back to 0. The other pack and upgrade move
    /// handlers follow the same rule.
    /// </summary>
    private void BuyCoinsPack1ClickMove(Button button, Vector3 pointer)
    {
		Color _tempColor = _LightBtnCoinsPack1.GetComponent<SpriteRenderer>().color;
		_tempColor.a += 0.2f;
		this._LightBtnCoinsPack1.GetComponent<SpriteRenderer>().color = _tempColor;
    }
    private void BuyCoinsPack2ClickMove(Button button, Vector3 pointer)
    {
		Color _tempColor = this._LightBtnCoinsPack2.GetComponent<SpriteRenderer>().color;
		_tempColor.a += 0.2f;
		this._LightBtnCoinsPack2.GetComponent<SpriteRenderer>().color = _tempColor;
    }

    private void BuyCoinsPack3ClickMove(Button button, Vector3 pointer)
    {
		Color _tempColor = this._LightBtnCoinsPack3.GetComponent<SpriteRenderer>().color;
		_tempColor.a += 0.2f;
		this._LightBtnCoinsPack3.GetComponent<SpriteRenderer>().color = _tempColor;
    }

    private void BuyCoinsPack4ClickMove(Button button, Vector3 pointer)
    {
		Color _tempColor = this._LightBtnCoinsPack4.GetComponent<SpriteRenderer>().color;
		_tempColor.a += 0.2f;
		this._LightBtnCoinsPack4.GetComponent<SpriteRenderer>().color = _tempColor;
    }
	
	private void BuyLifesPack1ClickMove(Button button, Vector3 pointer)
    {
		Color _tempColor = this._LightBtnLifesPack1.GetComponent<SpriteRenderer>().color;
		_tempColor.a += 0.2f;
		this._LightBtnLifesPack1.GetComponent<SpriteRenderer>().color = _tempColor;
    }
    private void BuyLifesPack2ClickMove(Button button, Vector3 pointer)
    {
		Color _tempColor = this._LightBtnLifesPack2.GetComponent<SpriteRenderer>().color;
		_tempColor.a += 0.2f;
		this._LightBtnLifesPack2.GetComponent<SpriteRenderer>().color = _tempColor;
    }

    private void BuyLifesPack3ClickMove(Button button, Vector3 pointer)
    {
		Color _tempColor = this._LightBtnLifesPack3.GetComponent<SpriteRenderer>().color;
		_tempColor.a += 0.2f;
		this._LightBtnLifesPack3.GetComponent<SpriteRenderer>().color = _tempColor;
    }

    private void BuyLifesPack4ClickMove(Button button, Vector3 pointer)
    {
		Color _tempColor = this._LightBtnLifesPack4.GetComponent<SpriteRenderer>().color;
		_tempColor.a += 0.2f;
		this._LightBtnLifesPack4.GetComponent<SpriteRenderer>().color = _tempColor;
    }
	
    /// <summary>
    /// Brightens the magnet upgrade glow by 0.2 per move event. It still runs at max level, where
    /// the click no longer resets the glow.
    /// </summary>
    private void BuyMagnetUpgradeClickMove(Button button, Vector3 pointer)
    {
		Color _tempColor = this._LightBtnBuyMagnetUpgrade.GetComponent<SpriteRenderer>().color;
		_tempColor.a += 0.2f;
		this._LightBtnBuyMagnetUpgrade.GetComponent<SpriteRenderer>().color = _tempColor;
    }
	
    private void BuyMummyUpgradeClickMove(Button button, Vector3 pointer)
    {
		Color _tempColor = this._LightBtnBuyMummyUpgrade.GetComponent<SpriteRenderer>().color;
		_tempColor.a += 0.2f;
		this._LightBtnBuyMummyUpgrade.GetComponent<SpriteRenderer>().color = _tempColor;
    }

    private void BuyParachuteUpgradeClickMove(Button button, Vector3 pointer)
    {
		Color _tempColor = this._LightBtnBuyParachuteUpgrade.GetComponent<SpriteRenderer>().color;
		_tempColor.a += 0.2f;
		this._LightBtnBuyParachuteUpgrade.GetComponent<SpriteRenderer>().color = _tempColor;
    }

    private void BuySpecialCoinUpgradeClickMove(Button button, Vector3 pointer)
    {
		Color _tempColor = this._LightBtnBuySpecialCoinUpgrade.GetComponent<SpriteRenderer>().color;
		_tempColor.a += 0.2f;
		this._LightBtnBuySpecialCoinUpgrade.GetComponent<SpriteRenderer>().color = _tempColor;
	}
	
	/// <summary>
	/// Runs 0.7 s after CoinsClick. Firing FadeIn and clearing _fading here ends the switch and
	/// lets the next tab press through.
	/// </summary>
	private void StoreCoinAnimIN(){
		this._CoinContainerAnimator.SetTrigger("FadeIn");
		_fading = false;
	}
	
	/// <summary>
	/// Runs 0.7 s after LifesClick and ends that switch the same way.
	/// </summary>
	private void StoreHeartAnimIN(){
		this._LifeContainerAnimator.SetTrigger("FadeIn");
		_fading = false;
	}
	
	/// <summary>
	/// Runs 0.7 s after ParachutesClick and ends that switch the same way.
	/// </summary>
	private void StoreParachutesAnimIN(){
		this._ParachuteContainerAnimator.SetTrigger("FadeIn");
		_fading = false;
	}
	
	/// <summary>
	/// Runs 0.7 s after UpgradesClick and ends that switch the same way.
	/// </summary>
	private void StoreUpgradesAnimIN(){
		this._UpgradeContainerAnimator.SetTrigger("FadeIn");
		_fading = false;
	}
	
    /// <summary>
    /// Has no body, so a failed purchase leaves the screen unchanged. The pressed button's glow was
    /// already set to 0 by its click.
    /// </summary>
    private void transaction_Fail(Market.ITransaction transaction)
    {
    }

    /// <summary>
    /// Handles every successful purchase started on this screen. It saves MyStore, then branches on
    /// the product's runtime type: skins play a sound, update both selections and redraw locks and
    /// lights, while upgrades play a sound and refill the progress bars. Labels and upgrade buy
    /// buttons are redrawn in every case.
    /// </summary>
    private void transaction_Success(Market.ITransaction transaction)
    {
        MyStore.instance.Save();
        // A transaction with no product skips straight to the label and buy-button refresh below.
        if (transaction.Product != null)
        {
            // This is an exact type comparison, so a subclass of Market.Product does not enter
            // this branch. The upgrade types are matched one by one further down.
            if (transaction.Product.GetType() == typeof(Market.Product))
            {
				SoundManager.Instance.Play("purchasesound");
				// The one product id is looked up as both a parachute index and a character index.
				// Both results are stored in UserData and written to PlayerPrefs.
				UserData.ParachuteSelected = UserData.GetParachuteIndexbyID(transaction.Product.Id);
				PlayerPrefs.SetInt("ParachuteSelected", (int)UserData.ParachuteSelected);
				UserData.CharacterSelected = UserData.GetCharacterIndexbyID(transaction.Product.Id);
				PlayerPrefs.SetInt("CharacterSelected", (int)UserData.CharacterSelected);
				// Maps each parachute skin id to its button and animation name: skin 1 uses
				// "PurchaseParachuteAnim", and skin n above 1 adds a space and n-1. An id matching
				// none of these plays no animation.
				if(transaction.Product.Id == "parachuteskin1"){
					_BtnBuyParachuteSkin1.gameObject.GetComponent<PurchaseButtonParachuteScript>().StartAnimPurchase("PurchaseParachuteAnim");
				}
				else if(transaction.Product.Id == "parachuteskin2"){
					_BtnBuyParachuteSkin2.gameObject.GetComponent<PurchaseButtonParachuteScript>().StartAnimPurchase("PurchaseParachuteAnim 1");
				}
				else if(transaction.Product.Id == "parachuteskin3"){
					_BtnBuyParachuteSkin3.gameObject.GetComponent<PurchaseButtonParachuteScript>().StartAnimPurchase("PurchaseParachuteAnim 2");
				}
				else if(transaction.Product.Id == "parachuteskin4"){
					_BtnBuyParachuteSkin4.gameObject.GetComponent<PurchaseButtonParachuteScript>().StartAnimPurchase("PurchaseParachuteAnim 3");
				}
				else if(transaction.Product.Id == "parachuteskin5"){
					_BtnBuyParachuteSkin5.gameObject.GetComponent<PurchaseButtonParachuteScript>().StartAnimPurchase("PurchaseParachuteAnim 4");
				}
				// Redraws the locks and both sets of selection lights so they match the selections
				// just stored.
				this.SetLockParachutes();
				this.UpdateParachuteSelect();
				this.UpdateCharacterSelect();
            }
            else if ((transaction.Product.GetType() == typeof(MagnetUpgrades)) || (transaction.Product.GetType() == typeof(ParachuteUpgrades)) 
                || (transaction.Product.GetType() == typeof(SpecialCoinUpgrades)) || (transaction.Product.GetType() == typeof(SlowMummyUpgrades)))
            {
				SoundManager.Instance.Play("purchasesound");
                this.SetProgressBars();
            }
        }
        // Runs for every successful transaction, including packs, which match neither branch
        // above, so prices, levels, descriptions and max-level buttons stay current.
        this.SetLabels();
        this.UpdateButtonsBuyUpgrade();
    }
}
