/// <summary>
/// Keeps the game's shared session state in static fields, including the tutorial step, selected
/// parachute and character skins, run counters and pause and tutorial flags. The state lasts as
/// long as the process and has no persistence in this class. It also converts skin indices to store
/// product IDs and back. The selected-skin readers check MyStore ownership, so a selected skin that
/// has not been bought reads as index 0 (the default). Example: ParachuteSelected is Skin3 and
/// "parachuteskin3" is not bought, so GetParachuteSelected returns 0.
/// </summary>
public static class UserData  {
	private static TutorialStep tutorialstep;
	private static ParachuteSelected parachuteSelected;
	private static CharacterSelected characterSelected;
	private static int metters;
	private static int jumps;
	private static int pwps;
	private static int coins;
	private static bool pauseState;
	private static bool showingTutorial;
	private static int mettersAnimationState;
	private static int jumpsTotal;
	private static int mettersTotal;
	private static int pwpUse;

	public static TutorialStep TutorialStep 
	{
		get {
			return tutorialstep;
		}
		
		set {
			tutorialstep = value;
		}
	}

	public static ParachuteSelected ParachuteSelected 
	{
		get {
			return parachuteSelected;
		}
		
		set {
			parachuteSelected = value;
		}
	}
	

	public static CharacterSelected CharacterSelected 
	{
		get {
			return characterSelected;
		}
		set {
			characterSelected = value;
		}
	}


	public static void SetMetters(int m)
	{
		metters = m;
	}

	public static int GetMetters()
	{
		return metters;
	}

	public static void SetJumps(int j)
	{
		jumps = j;
	}
	
	public static int GetJumps()
	{
		return jumps;
	}

	public static void SetPwps(int p)
	{
		pwps = p;
	}
	
	public static int GetPwps()
	{
		return pwps;
	}

	public static void SetCoins(int c)
	{
		coins = c;
	}
	
	public static int GetCoins()
	{
		return coins;
	}

	public static void SetPauseState(bool s)
	{
		pauseState = s;
	}

	public static bool GetPauseState()
	{
		return pauseState;
	}

	public static void SetMettersAnimationState(int s)
	{
		mettersAnimationState = s;
	}

	public static int GetMettersAnimationState()
	{
		return mettersAnimationState;
	}

	public static void SetTutorialState(bool pState)
	{
		showingTutorial = pState;
	}

	public static bool GetTutorialState()
	{
		return showingTutorial;
	}

	public static void SetJumpsTotal(int pJumps)
	{
		jumpsTotal = pJumps;
	}

	public static int GetJumpsTotal()
	{
		return jumpsTotal;
	}

	public static void SetMettersTotal(int pMettersTotal)
	{
		mettersTotal = pMettersTotal;
	}

	public static int GetMettersTotal()
	{
		return mettersTotal;
	}

	public static void SetPWPUse(int PWPUse)
	{
		pwpUse = PWPUse;
	}

	public static int GetPWPUse()
	{
		return pwpUse;
	}

	/// <summary>
	/// Indices 1–5 map to "parachuteskin1"–"parachuteskin5". Index 0, negative indices and indices
	/// above 5 all return "defaultskin".
	/// </summary>
	public static string GetParachuteIDbyIndex(int pIndex)
	{
		if(pIndex == 0)
		{
			return "defaultskin";
		}
		else if(pIndex == 1)
		{
			return "parachuteskin1";
		}
		else if(pIndex == 2)
		{
			return "parachuteskin2";
		}
		else if(pIndex == 3)
		{
			return "parachuteskin3";
		}
		else if(pIndex == 4)
		{
			return "parachuteskin4";
		}
		else if(pIndex == 5)
		{
			return "parachuteskin5";
		}
		else
		{
			return "defaultskin";
		}
	}

	public static string GetCharacterIDbyIndex(int pIndex)
	{
		if(pIndex == 0)
		{
			return "defaultskin";
		}
		else if(pIndex == 1)
		{
			return "characterskin1";
		}
		else if(pIndex == 2)
		{
			return "characterskin2";
		}
		else if(pIndex == 3)
		{
			return "characterskin3";
		}
		else if(pIndex == 4)
		{
			return "characterskin4";
		}
		else if(pIndex == 5)
		{
			return "characterskin5";
		}
		else
		{
			return "defaultskin";
		}
	}

	/// <summary>
	/// This is the reverse of GetParachuteIDbyIndex. An unrecognised ID returns the current owned
	/// selection rather than a fixed value.
	/// </summary>
	public static ParachuteSelected GetParachuteIndexbyID(string pId)
	{
		if(pId == "defaultskin")
		{
			return ParachuteSelected.SkinDefault;
		}
		else if(pId == "parachuteskin1")
		{
			return ParachuteSelected.Skin1;
		}
		else if(pId == "parachuteskin2")
		{
			return ParachuteSelected.Skin2;
		}
		else if(pId == "parachuteskin3")
		{
			return ParachuteSelected.Skin3;
		}
		else if(pId == "parachuteskin4")
		{
			return ParachuteSelected.Skin4;
		}
		else if(pId == "parachuteskin5")
		{
			return ParachuteSelected.Skin5;
		}
		else
		{
			// The cast turns the 0–5 result of GetParachuteSelected into the enum, which assumes
			// the enum's underlying values line up with those integers.
			return (ParachuteSelected)GetParachuteSelected();
		}
	}

	/// <summary>
	/// Only "defaultskin" and "characterskin1"–"characterskin4" are matched. Any other ID,
	/// "characterskin5" included, falls back to the current owned selection.
	/// </summary>
	public static CharacterSelected GetCharacterIndexbyID(string pId)
	{
		if(pId == "defaultskin")
		{
			return CharacterSelected.SkinDefault;
		}
		else if(pId == "characterskin1")
		{
			return CharacterSelected.Skin1;
		}
		else if(pId == "characterskin2")
		{
			return CharacterSelected.Skin2;
		}
		else if(pId == "characterskin3")
		{
			return CharacterSelected.Skin3;
		}
		else if(pId == "characterskin4")
		{
			return CharacterSelected.Skin4;
		}
		else
		{
			return (CharacterSelected)GetCharacterSelected();
		}
	}

	/// <summary>
	/// Returns the index of the selected parachute only if its product is bought. Both the default
	/// selection and an unowned selection give 0.
	/// </summary>
	public static int GetParachuteSelected()
	{
		if (ParachuteSelected == ParachuteSelected.SkinDefault)
		{
			return 0;
		}
		else
		{
			// Each branch needs the enum value and the purchase of the matching product ID, so
			// ownership is re-queried from MyStore on every call.
			if (ParachuteSelected == ParachuteSelected.Skin1 && MyStore.instance.FindProduct("parachuteskin1").IsBought())
			{
				return 1;
			}
			else if (ParachuteSelected == ParachuteSelected.Skin2 && MyStore.instance.FindProduct("parachuteskin2").IsBought())
			{
				return 2;
			}
			else if (ParachuteSelected == ParachuteSelected.Skin3 && MyStore.instance.FindProduct("parachuteskin3").IsBought())
			{
				return 3;
			}
			else if (ParachuteSelected == ParachuteSelected.Skin4 && MyStore.instance.FindProduct("parachuteskin4").IsBought())
			{
				return 4;
			}
			else if (ParachuteSelected == ParachuteSelected.Skin5 && MyStore.instance.FindProduct("parachuteskin5").IsBought())
			{
				return 5;
			}
			else
			{
				return 0;
			}
		}
	}

	/// <summary>
	/// Same rule as GetParachuteSelected, but only Skin1–Skin4 are checked, so any other selection
	/// returns 0.
	/// </summary>
	public static int GetCharacterSelected()
	{
		if (CharacterSelected == CharacterSelected.SkinDefault)
		{
			return 0;
		}
		else
		{
			if (CharacterSelected == CharacterSelected.Skin1 && MyStore.instance.FindProduct("characterskin1").IsBought())
			{
				return 1;
			}
			else if (CharacterSelected == CharacterSelected.Skin2 && MyStore.instance.FindProduct("characterskin2").IsBought())
			{
				return 2;
			}
			else if (CharacterSelected == CharacterSelected.Skin3 && MyStore.instance.FindProduct("characterskin3").IsBought())
			{
				return 3;
			}
			else if (CharacterSelected == CharacterSelected.Skin4 && MyStore.instance.FindProduct("characterskin4").IsBought())
			{
				return 4;
			}
			else
			{
				return 0;
			}
		}
	}
}
