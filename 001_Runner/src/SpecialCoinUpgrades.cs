/*
 * Describes a special-coin upgrade as a market Product with a reward, a probability, an upgrade
 * cost and a max-upgrade flag, read-only after construction.
 */
using System;
using Market;

[System.Serializable]

public class SpecialCoinUpgrades : Product
{

	[UnityEngine.SerializeField] private int	reward;
	[UnityEngine.SerializeField] private int	probability;

	[UnityEngine.SerializeField] private int	upgradeCost;
	[UnityEngine.SerializeField] private bool	maxUpgrade;

	/// <summary>
	/// The descprition parameter is passed on as the Product description.
	/// </summary>
	public SpecialCoinUpgrades (string id, string inapId, string name, string descprition,  float quantity, int rwd,
		int pbility, int upgrCst, bool maxUp)
		: base (id, inapId, name, descprition, quantity) 
	{
		reward = rwd;
		probability = pbility;
		upgradeCost = upgrCst;
		maxUpgrade = maxUp;
	}

	public int Reward{
		get{ return reward; } 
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
