/*
 * Every _TimeToLaunchSparks seconds it rolls a one-in-three chance to spawn a spark at its own
 * position, choosing among three prefabs with equal odds.
 */
using UnityEngine;

public class SparkScript : MonoBehaviour {

	[SerializeField]
	private GameObject _SparkPrefab1;
	[SerializeField]
	private GameObject _SparkPrefab2;
	[SerializeField]
	private GameObject _SparkPrefab3;

	[SerializeField]
	private float _TimeToLaunchSparks;

	private float _TimerSpark;
	
	// Update is called once per frame
	void Update () {
		LaunchSparks();
	}	

	void LaunchSparks(){
		if(_TimerSpark >= _TimeToLaunchSparks){
			TrySpawn();
			_TimerSpark= 0;
		} else{
			_TimerSpark+= Time.deltaTime;
		}

	}

	void TrySpawn () {
		// Random.Range with integers excludes the maximum, so this yields 0 to 2, and only 1
		// spawns a spark.
		int random = Random.Range(0,3);		
		if( random == 1 ) {
			GameObject spark = PickSpark();
			if(spark != null) {
				Instantiate(spark, transform.position, Quaternion.identity);
			}
		}
	}

	GameObject PickSpark(){
		// Values 0 to 8 split three apiece between the prefabs, so every roll picks one; the null
		// check only matters when a prefab is unassigned.
		int random = Random.Range(0,9);
		GameObject sparkPrefab = null; 
		if( random == 0 || random == 3 || random == 7 ){
			sparkPrefab = _SparkPrefab1;
		} else if( random == 1 || random == 2 || random == 5 ){
			sparkPrefab = _SparkPrefab2;
		} else if( random == 4 || random == 6 || random == 8 ){
			sparkPrefab = _SparkPrefab3;
		}
		return sparkPrefab;
	}
}
