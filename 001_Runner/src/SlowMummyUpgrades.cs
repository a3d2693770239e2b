/*
 * Describes a slow-mummy upgrade as a market Product with a time factor, a velocity factor, a
 * probability, an upgrade cost and a max-upgrade flag.
 */
using System;
using Market;

[System.Serializable]
public class SlowMummyUpgrades : Product
{
	[UnityEngine.SerializeField] private float	factorTime;
	[UnityEngine.SerializeField] private float	factorVelocity;
	[UnityEngine.SerializeField] private int	probability;

	[UnityEngine.SerializeField] private int	upgradeCost;
	[UnityEngine.SerializeField] private bool	maxUpgrade;

	/// <summary>
	/// The first five arguments go to Product; the other five are kept only in fields that the
	/// inherited Serialize never writes.
	/// </summary>
	public SlowMummyUpgrades (string id, string inapId, string name, string description,  float quantity,  float factTime,  
		float factVel,  int pblity, int upgrCst, bool maxUp)
		: base (id, inapId, name, description, quantity)
	{
		factorTime = factTime;	
		factorVelocity = factVel;
		probability = pblity;
		upgradeCost = upgrCst;
		maxUpgrade = maxUp;
	}

	public float FactorTime{
		get{ return factorTime; } 
	}

	public float FactorVelocity{
		get{ return factorVelocity; } 
	}

	public int Probability{
		get{ return probability; } 
	}

	public int UpgradeCost{
		get{ return upgradeCost; } 	
	}

	public bool MaxUpgrade{
		get{ return maxUpgrade; } 	
	}
}
