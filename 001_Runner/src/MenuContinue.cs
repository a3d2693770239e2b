/*
 * Shows the offer to revive after a run ends and charges hearts for it. Start picks the label
 * sprite and position by language, subscribes the button handlers and fills in the cost and
 * heart-stock texts. The cost doubles with each revive already used. Continue buys the "revive"
 * product with hearts through the store, and the purchase callbacks report the outcome to
 * Runner.Game. Exit and Escape report no continue and destroy the menu at once.
 */
using UnityEngine;
using Market;
public class MenuContinue : MonoBehaviour {
	[SerializeField]private Button _BtnContinue;
	[SerializeField]private Button _BtnExit;

	/// <summary>
	/// Highlight sprites: each ClickMove event raises their alpha by 0.2 and a click resets it to
	/// 0, so the glow builds with repeated ClickMove events.
	/// </summary>
	[SerializeField]private GameObject _LightBtnContinue;
	[SerializeField]private GameObject _LightBtnExit;
	[SerializeField]private GameObject _LabelContinueObject;
	[SerializeField]private Sprite _LabelContinue_EN;
	[SerializeField]private Sprite _LabelContinue_ES;
	[SerializeField]private TextMesh _HeartsNeeded;
	[SerializeField]private TextMesh _HeartsHave;

	/// <summary>
	/// Test flags force a label language; they affect only the label, not the number formatting
	/// below. The English branch is tested first, so _Test_EN wins even when the reported language
	/// is "es".
	/// </summary>
	[SerializeField]private bool _Test_ES;
	[SerializeField]private bool _Test_EN;



	// Use this for initialization
	void Start () {
		//add label continue
		if(IxviRo.GetInstance().GetApplicationLanguaje() == "en" || _Test_EN){
			_LabelContinueObject.GetComponent<SpriteRenderer>().sprite = _LabelContinue_EN;
			Vector3 auxPos = _LabelContinueObject.transform.localPosition;
			// Each language sprite gets its own x offset (-1.69 for English, -1.45 for Spanish) at
			// the same height; any other language keeps the prefab's sprite and position.
			auxPos.x = -1.69f;
			auxPos.y = 0.41f;
			_LabelContinueObject.transform.localPosition = auxPos;
		}else if(IxviRo.GetInstance().GetApplicationLanguaje() == "es" || _Test_ES){
			_LabelContinueObject.GetComponent<SpriteRenderer>().sprite = _LabelContinue_ES;
			Vector3 auxPos = _LabelContinueObject.transform.localPosition;
			auxPos.x = -1.45f;
			auxPos.y = 0.41f;
			_LabelContinueObject.transform.localPosition = auxPos;
		}

		//add buttons event click
		_BtnContinue.Click += ContinueClick;
		_BtnExit.Click += ExitClick;
		_BtnContinue.ClickMove += ContinueClickMove;
		_BtnExit.ClickMove += ExitClickMove;

		//add text cost hearts
		if(IxviRo.GetInstance().GetApplicationLanguaje() == "es"){
			// Spanish display swaps the group separator to a dot, e.g. 1234 shows as "1.234". The
			// hearts held use "#,0", so 0 shows as "0".
			_HeartsNeeded.text = CalculateCostOfContinue().ToString("#,#").Replace(",",".");
			_HeartsHave.text = MyStore.instance.FindCurrency("heart").Stock.ToString("#,0").Replace(",",".");
		}else if(IxviRo.GetInstance().GetApplicationLanguaje() == "en"){
			// The cost is at least 1 (2^0 with no revives), so "#,#" never renders it as the empty
			// string it would give for 0.
			_HeartsNeeded.text = CalculateCostOfContinue().ToString("#,#");
			_HeartsHave.text = MyStore.instance.FindCurrency("heart").Stock.ToString("#,0");
		}else{
			_HeartsNeeded.text = CalculateCostOfContinue().ToString("#,#");
			_HeartsHave.text = MyStore.instance.FindCurrency("heart").Stock.ToString("#,0");
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Escape takes the same path as the Exit button: report no continue, then remove the menu.
		if (Input.GetKeyDown (KeyCode.Escape)) 
		{	//cierro menu continue
			Runner.Game.Instance.Continue (false);
			DestroyImmediate (gameObject);
		}
	}

	void LateUpdate(){
	}
	
	private int CalculateCostOfContinue()
	{
		// 2 raised to the revive count and truncated to int: 0 revives cost 1 heart, 3 revives
		// cost 8.
		return (int) Mathf.Pow(2,Runner.Game.Instance.TimesRevived);
	}
	
	private void ContinueClick(Button button, Vector3 pointer)
	{
		SoundManager.Instance.Play ("botonsound");
		Color col = _LightBtnContinue.gameObject.GetComponent<SpriteRenderer>().color; 
		col.a = 0;
		_LightBtnContinue.gameObject.GetComponent<SpriteRenderer>().color = col;
		// The price is recomputed at click time with the same formula shown in Start, and the
		// result arrives through the two callbacks rather than a return value.
		MyStore.instance.BuyProduct(transaction_Success, transaction_Fail, MyStore.instance.FindProduct("revive").Id,MyStore.instance.FindCurrency("heart").Id , CalculateCostOfContinue());
	}

	private void ExitClick(Button button, Vector3 pointer)
	{
		SoundManager.Instance.Play ("botonsound");
		Color col = _LightBtnExit.gameObject.GetComponent<SpriteRenderer>().color; 
		col.a = 0;
		_LightBtnExit.gameObject.GetComponent<SpriteRenderer>().color = col;
		Runner.Game.Instance.Continue (false);	//cierro menu continue
		DestroyImmediate (gameObject);
	}

	private void ContinueClickMove(Button button, Vector3 pointer)
	{
		Color col = _LightBtnContinue.gameObject.GetComponent<SpriteRenderer>().color; 
		col.a += 0.2f;
		_LightBtnContinue.gameObject.GetComponent<SpriteRenderer>().color = col;
	}
	
	private void ExitClickMove(Button button, Vector3 pointer)
	{
		Color col = _LightBtnExit.gameObject.GetComponent<SpriteRenderer>().color; 
		col.a += 0.2f;
		_LightBtnExit.gameObject.GetComponent<SpriteRenderer>().color = col;
	}

	private void transaction_Fail (ITransaction transaction)
	{
		// A failed purchase reports no continue but leaves the menu in place, unlike the success
		// and exit paths.
		Runner.Game.Instance.Continue (false);
	}

	private void transaction_Success (ITransaction transaction)
	{
		Runner.Game.Instance.Continue (true);
		// Save runs after the game is told to continue and before the menu destroys itself.
		MyStore.instance.Save ();
		DestroyImmediate (gameObject);
	}
}
