/*
 * Describes a magnet upgrade as a market Product carrying a duration, a probability, a range, an
 * upgrade cost and a max-upgrade flag, all read-only after construction or inspector editing.
 */
using System;
using Market;

[System.Serializable]
public class MagnetUpgrades : Product
{
	[UnityEngine.SerializeField] private float duringTime;
	[UnityEngine.SerializeField] private int	probability;
	[UnityEngine.SerializeField] private float	range;

	[UnityEngine.SerializeField] private int	upgradeCost;
	[UnityEngine.SerializeField] private bool	maxUpgrade;

	/// <summary>
	/// The first five parameters go to Product; the inherited Serialize and Deserialize carry only
	/// those, never the five magnet values.
	/// </summary>
	public MagnetUpgrades (string id, string inapId, string name, string description,  float quantity, float dTime, int pblity, float rge, int upgrCst, bool maxUp) 
		: base (id, inapId, name, description, quantity)
	{
		duringTime = dTime;
		probability = pblity;
		range = rge;
		upgradeCost = upgrCst;
		maxUpgrade = maxUp;

	}

	public float DuringTime{
		get{ return duringTime; } 

	}

	public int Probability{
		get{ return probability; } 

	}

	public float Range{
		get{ return range; } 
	}

	public int UpgradeCost{
		get{ return upgradeCost; } 	
	}

	public bool MaxUpgrade{
		get{ return maxUpgrade; } 	
	}
}
