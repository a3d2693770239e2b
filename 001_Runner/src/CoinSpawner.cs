/*
 * Lays out a row of coin prefabs once at start. Each coin is placed by offsetting from the coin
 * spawned before it, so lastSpawnPosition carries state from one Spawn call to the next. The
 * chosen pattern method supplies each step's offset. Spawn adds that offset, keeps the spawner's
 * z, optionally sets the coin's value and parents the coin to the spawner.
 */
using UnityEngine;

public class CoinSpawner : MonoBehaviour {

	[SerializeField]
	private GameObject _CoinPrefab;
	[SerializeField]
	private int _Quantity;
	[SerializeField]
	private int _EachCoinValue;
	[SerializeField]
	private Vector2 _BetweenDistance;
	[SerializeField]
	private bool _LineSpawn;
	[SerializeField]
	private bool _DiagonalSpawn;
	[SerializeField]
	private bool _ArcSpawn;

	/// <summary>
	/// Starts at the spawner's own position; each new coin is placed relative to this value and
	/// then replaces it.
	/// </summary>
	private Vector3 lastSpawnPosition;

	// Use this for initialization
	void Start () {
		lastSpawnPosition = transform.position;

		if( _CoinPrefab == null){
			Debug.LogError("CoinPrefab no asignado a CoinSpawner !");
		}

		// Warns when line and diagonal are both set; when several are set, line wins over diagonal
		// over arc.
		if( _LineSpawn && _DiagonalSpawn ){
			Debug.LogError("LineSpawn y DiagonalSpawn seleccionados a la vez");
		}
		if( _LineSpawn ){
			LineSpawn();
 		}else if (_DiagonalSpawn){
			DiagonalSpawn();
		}else if (_ArcSpawn){
			ArcSpawn();
		}
	}
	
	void LineSpawn () {
		for(int i=0; i < _Quantity; i++){
			if( i == 0 ){
				Spawn(Vector2.zero, false); //el primero no se le sumá distacia
			 } else {
				Spawn(new Vector2( _BetweenDistance.x, 0), false);
			}
		}
	}

	void DiagonalSpawn(){
		for(int i=0; i < _Quantity; i++){
			if( i == 0 ){
				Spawn(Vector2.zero, false); //el primero no se le sumá distacia
			 } else {
				Spawn(_BetweenDistance, false);
			}
		}
	}

	void ArcSpawn(){
		// Example with _Quantity 4 and _BetweenDistance (1,1) starting at (0,0): coins land at
		// (0,0) and (1,1). At i = 2, which equals the middle, a flat step gives (2,1), then a
		// falling step gives (3,0). With an odd count no index equals the middle, so the arc has
		// no flat step.
		float middle = _Quantity / 2.0f;
		for(int i=0; i < _Quantity; i++){
			if( i < middle ){
				if( i == 0 ){
					Spawn(Vector2.zero, false); //el primero no se le sumá distacia
				 } else {
					Spawn(_BetweenDistance, false);
				}
			} else if( i == middle){
				Spawn(new Vector2( _BetweenDistance.x , 0), false);
			} else {
			 	Spawn(_BetweenDistance, true);
			}
		
		}
	}

	private void Spawn(Vector2 distance, bool endOfArc){
		float distanceNewCoinY = 0;
		if( endOfArc ){
			distanceNewCoinY = (distance.y*-1);
		} else{
			distanceNewCoinY = distance.y;
		}
		Vector3 newPoint = new Vector3(lastSpawnPosition.x + distance.x, lastSpawnPosition.y + distanceNewCoinY, transform.position.z);
		GameObject coin = Instantiate(_CoinPrefab, newPoint, Quaternion.identity) as GameObject;
		// A zero or negative _EachCoinValue leaves the prefab's own coin value untouched.
		if(_EachCoinValue>0){
			coin.GetComponentInChildren<Runner.CoinScript>().Value = _EachCoinValue;
		}
		coin.transform.parent = this.gameObject.transform;
		lastSpawnPosition = newPoint;
	}
}
