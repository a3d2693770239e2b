/*
 * Describes a parachute upgrade as a market Product with an improvement factor, an upgrade cost
 * and a max-upgrade flag, read-only after construction.
 */
using System;
using Market;

[System.Serializable]
public class ParachuteUpgrades : Product
{
	[UnityEngine.SerializeField] private float	improveFactor;

	[UnityEngine.SerializeField] private int	upgradeCost;
	[UnityEngine.SerializeField] private bool	maxUpgrade;

	/// <summary>
	/// The inherited string map stores none of the three added values.
	/// </summary>
	public ParachuteUpgrades (string id, string inapId, string name, string description,  float quantity,  float impFactor,  int upgrCst, bool maxUp)
		: base (id, inapId, name, description, quantity)
	{ 

		improveFactor = impFactor;
		upgradeCost = upgrCst;
		maxUpgrade = maxUp;
	}

	public float ImproveFactor{
		get{ return improveFactor; } 
	}

	public int UpgradeCost{
		get{ return upgradeCost; } 	
	}

	public bool MaxUpgrade{
		get{ return maxUpgrade; } 	
	}
}
