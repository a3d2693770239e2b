/*
 * Adapts the store buttons to purchases and language. Start and Update both query MyStore for
 * "unlockall" first and "removeads" second, so only the first bought product in that order takes
 * effect. Start applies the English or Spanish sprites and positions only when neither product is
 * bought. Update repeats the purchase checks every frame so that a purchase made while the screen
 * is open hides the buttons right away. "unlockall" deactivates this whole object, which ends its
 * Update calls, while "removeads" hides only the remove-ads pair.
 */
using UnityEngine;

public class UnlockAllTranslate : MonoBehaviour {

	[SerializeField]
	GameObject _GlowRemoveAds;

	[SerializeField]
	GameObject _RemoveAds;

	[SerializeField]
	Sprite _SpriteRemoveAds_EN;

	[SerializeField]
	Sprite _SpriteRemoveAds_ES;

	[SerializeField]
	Sprite _SpriteRemoveAdsLight_EN;
	
	[SerializeField]
	Sprite _SpriteRemoveAdsLight_ES;

	[SerializeField]
	GameObject _GlowUnlock;
	
	[SerializeField]
	GameObject _Unlock;
	
	[SerializeField]
	Sprite _SpriteUnlock_EN;
	
	[SerializeField]
	Sprite _SpriteUnlock_ES;
	
	[SerializeField]
	Sprite _SpriteUnlockLight_EN;
	
	[SerializeField]
	Sprite _SpriteUnlockLight_ES;

	[SerializeField]
	GameObject _TextAnyPurchase1;

	[SerializeField]
	GameObject _TextAnyPurchase2;

	[SerializeField]
	Sprite _SpriteAnyPurchase_EN;

	[SerializeField]
	Sprite _SpriteAnyPurchase_ES;

	/// <summary>
	/// Editor switches that force a language. _Test_EN is checked first, so English wins when both
	/// are set.
	/// </summary>
	[SerializeField]
	bool _Test_ES;

	[SerializeField]
	bool _Test_EN;

	// Use this for initialization
	void Start ()
	{
		if (MyStore.instance.FindProduct("unlockall").IsBought()) 
		{
			HideUnlockAll();
		}
		else if (MyStore.instance.FindProduct("removeads").IsBought())
		{
			HideRemoveAds();
		}
		else
		{
			CheckLanguage();
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (MyStore.instance.FindProduct("unlockall").IsBought()) 
		{
			HideUnlockAll();
		}
		else if (MyStore.instance.FindProduct("removeads").IsBought())
		{
			HideRemoveAds();
		}
	}

	void CheckLanguage()
	{
		// The app language "en" or _Test_EN gives English. Otherwise "es" or _Test_ES gives
		// Spanish, and anything else also gives English.
		if(IxviRo.GetInstance().GetApplicationLanguaje() == "en" || _Test_EN)
		{
			SetEnglish();
		}
		else if(IxviRo.GetInstance().GetApplicationLanguaje() == "es" || _Test_ES)
		{
			SetSpanish();
		}
		else
		{
			SetEnglish();
		}
	}

	void SetEnglish()
	{
		_GlowRemoveAds.GetComponent<SpriteRenderer>().sprite = _SpriteRemoveAdsLight_EN;
		_RemoveAds.GetComponent<SpriteRenderer>().sprite = _SpriteRemoveAds_EN;

		_GlowUnlock.GetComponent<SpriteRenderer>().sprite = _SpriteUnlockLight_EN;
		_Unlock.GetComponent<SpriteRenderer>().sprite = _SpriteUnlock_EN;

		_TextAnyPurchase1.GetComponent<SpriteRenderer>().sprite = _SpriteAnyPurchase_EN;
		_TextAnyPurchase2.GetComponent<SpriteRenderer>().sprite = _SpriteAnyPurchase_EN;	

		// Local x and y are overwritten and z is kept. The English layout sits 0.01 lower than the
		// Spanish one (-0.83 against -0.82, and 1.48 against 1.49).
		Vector3 nPosGlowRemoveAds = _GlowRemoveAds.transform.localPosition;
		nPosGlowRemoveAds.x = -0.1f;
		nPosGlowRemoveAds.y = -0.83f;
		_GlowRemoveAds.transform.localPosition = nPosGlowRemoveAds;

		Vector3 nPosRemoveAds = _RemoveAds.transform.localPosition;
		nPosRemoveAds.x = -0.1f;
		nPosRemoveAds.y = -0.83f;
		_RemoveAds.transform.localPosition = nPosRemoveAds;

		Vector3 nPosGlowUnlock = _GlowUnlock.transform.localPosition;
		nPosGlowUnlock.x = -0.2f;
		nPosGlowUnlock.y = 1.48f;
		_GlowUnlock.transform.localPosition = nPosGlowUnlock;

		Vector3 nPosUnlock = _Unlock.transform.localPosition;
		nPosUnlock.x = -0.2f;
		nPosUnlock.y = 1.48f;
		_Unlock.transform.localPosition = nPosUnlock;
	}

	void SetSpanish()
	{
		_GlowRemoveAds.GetComponent<SpriteRenderer>().sprite = _SpriteRemoveAdsLight_ES;
		_RemoveAds.GetComponent<SpriteRenderer>().sprite = _SpriteRemoveAds_ES;
		
		_GlowUnlock.GetComponent<SpriteRenderer>().sprite = _SpriteUnlockLight_ES;
		_Unlock.GetComponent<SpriteRenderer>().sprite = _SpriteUnlock_ES;
		
		_TextAnyPurchase1.GetComponent<SpriteRenderer>().sprite = _SpriteAnyPurchase_ES;
		_TextAnyPurchase2.GetComponent<SpriteRenderer>().sprite = _SpriteAnyPurchase_ES;	

		Vector3 nPosGlowRemoveAds = _GlowRemoveAds.transform.localPosition;
		nPosGlowRemoveAds.x = -0.1f;
		nPosGlowRemoveAds.y = -0.82f;
		_GlowRemoveAds.transform.localPosition = nPosGlowRemoveAds;
		
		Vector3 nPosRemoveAds = _RemoveAds.transform.localPosition;
		nPosRemoveAds.x = -0.1f;
		nPosRemoveAds.y = -0.82f;
		_RemoveAds.transform.localPosition = nPosRemoveAds;
		
		Vector3 nPosGlowUnlock = _GlowUnlock.transform.localPosition;
		nPosGlowUnlock.x = -0.2f;
		nPosGlowUnlock.y = 1.49f;
		_GlowUnlock.transform.localPosition = nPosGlowUnlock;
		
		Vector3 nPosUnlock = _Unlock.transform.localPosition;
		nPosUnlock.x = -0.2f;
		nPosUnlock.y = 1.49f;
		_Unlock.transform.localPosition = nPosUnlock;
	}

	void HideUnlockAll()
	{
		// Deactivating this object stops its Update. The two text renderers are cleared explicitly
		// in addition.
		this.gameObject.SetActive(false);
		_TextAnyPurchase1.GetComponent<SpriteRenderer>().sprite = null;
		_TextAnyPurchase2.GetComponent<SpriteRenderer>().sprite = null;
	}

	void HideRemoveAds()
	{
		// This runs on every frame while "removeads" is bought. Repeating it leaves the same
		// state.
		_GlowRemoveAds.SetActive(false);
		_RemoveAds.SetActive(false);

		_TextAnyPurchase1.GetComponent<SpriteRenderer>().sprite = null;
		_TextAnyPurchase2.GetComponent<SpriteRenderer>().sprite = null;
	}

}
