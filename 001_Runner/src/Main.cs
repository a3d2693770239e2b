/*
 * Keeps the first Main as a global Instance and carries three flags that the menu reads on Start
 * to decide whether to open its store right away.
 */
using UnityEngine;

public class Main : MonoBehaviour {
	//Singleton
	static Main _Instance = null;
	public static  Main  Instance{
		get { return _Instance;}
	}

	// avoid to Show two Stores;
	bool _ShowStore;
	bool _ShowStoreAndLifePack;
	bool _ShowStoreAndCoinPack;

	public bool ShowStore{
		get {return _ShowStore;}
		set{_ShowStore = value;}
	}

	public bool ShowStoreAndLifePack{
		get {return _ShowStoreAndLifePack;}
		set{_ShowStoreAndLifePack = value;}
	}

	public bool ShowStoreAndCoinPack{
		get {return _ShowStoreAndCoinPack;}
		set{_ShowStoreAndCoinPack = value;}
	}

	void Awake ()
	{
		// Singleton
		if( _Instance == null )
		{
			_Instance = this;
		}
		else
		{
			// Later copies destroy their whole GameObject, so Instance keeps pointing at the first
			// one.
			Destroy( gameObject ); // prevent duplicates
		}
	}
}
