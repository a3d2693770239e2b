/*
 * When a module starts, every special object in it is hidden, and then a coin flip decides whether
 * one of them is shown. On a win, the draw is weighted by the store's magnet, slow-mummy and
 * special-coin upgrade Probability values, matched to objects by name.
 */
using System;
using UnityEngine;

public class ModuleScript : MonoBehaviour {


	[SerializeField]
	private GameObject[] SpecialObjects;

	// Use this for initialization
	void Start () {
		// Everything starts hidden, so losing the coin flip leaves the module with no special
		// object.
		for (int i =0; i< SpecialObjects.Length; i++) {
			SpecialObjects[i].SetActive(false);
		}


		if(SpecialObjects.Length>0)
		{
			// Each draw reseeds from the current millisecond, a value from 0 to 999.
			UnityEngine.Random.seed = DateTime.Now.Millisecond;
			// Range with integers excludes the upper bound, so this gives 0 or 1.
			int zeroOrOne = UnityEngine.Random.Range(0,2);
			if(zeroOrOne==1)
			{
				UnityEngine.Random.seed = DateTime.Now.Millisecond;
				// Draws a number from 0 up to but not including the sum of the weights. For
				// example, weights 2, 3 and 5 give 0–1 for the magnet, 2–4 for the slow mummy and
				// 5–9 for the special coin.
				int powerUpDraw = UnityEngine.Random.Range(0,MyStore.instance.FindMagnetUpgrades().Probability + MyStore.instance.FindSlowMummyUpgrades().Probability + MyStore.instance.FindSpecialCoinUpgrades().Probability);
				for(int i = 0;i<SpecialObjects.Length;i++)
				{
					// The three weights stay the same through the whole loop; when they are all 0,
					// one uniform random object is picked instead.
					if(MyStore.instance.FindMagnetUpgrades().Probability >0 
					   || MyStore.instance.FindSlowMummyUpgrades().Probability >0
					   || MyStore.instance.FindSpecialCoinUpgrades().Probability >0){
						// Objects with any other name are skipped here, so if no object carries
						// the drawn power-up's name, nothing is activated.
						if(SpecialObjects[i].name=="PWPMagnet")
						{
							if(powerUpDraw>=0 && powerUpDraw < MyStore.instance.FindMagnetUpgrades().Probability)
							{
								SpecialObjects[i].SetActive(true);
								break;
							}
						}else if(SpecialObjects[i].name=="PWPSlowMummy")
						{
							if(powerUpDraw>=MyStore.instance.FindMagnetUpgrades().Probability 
							   && powerUpDraw < MyStore.instance.FindSlowMummyUpgrades().Probability +MyStore.instance.FindMagnetUpgrades().Probability)
							{
								SpecialObjects[i].SetActive(true);
								break;
							}
						}else if(SpecialObjects[i].name=="PWPSpecialCoin")
						{
							if(powerUpDraw>=MyStore.instance.FindMagnetUpgrades().Probability + MyStore.instance.FindSlowMummyUpgrades().Probability  
							   && powerUpDraw < MyStore.instance.FindSlowMummyUpgrades().Probability +MyStore.instance.FindMagnetUpgrades().Probability +	MyStore.instance.FindSpecialCoinUpgrades().Probability)
							{
								SpecialObjects[i].SetActive(true);
								break;
							}
						}
					}else{
						UnityEngine.Random.seed = DateTime.Now.Millisecond;
						// Picks an index from 0 to Length−1; the inner loop just activates that
						// one index.
						int realChoice = UnityEngine.Random.Range(0,SpecialObjects.Length);
						for(int j = 0;j<SpecialObjects.Length;j++)
						{
							
							if(j==realChoice)
							{
								SpecialObjects[j].SetActive(true);
								break;
							}	
						}
						// Ends the outer loop after the uniform pick, so at most one object is
						// ever shown.
						break;
					}
					
				}
				
			}
		}
	}
	

}
