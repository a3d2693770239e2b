/*
 * While this object touches an object named "Ground" in the caught state, it spawns collision
 * smoke through Game at most once per 0.05 seconds of contact.
 */
using UnityEngine;
using Runner;

public class ClashSmokeSpawner : MonoBehaviour {

	/// <summary>
	/// Starting at the threshold makes the first qualifying contact spawn smoke at once.
	/// </summary>
	private float timeSinceSpawn = 0.05f;

	void OnCollisionStay2D(Collision2D cInfo) {
		if (cInfo.collider.gameObject.name == "Ground" && Game.Instance.Catched) {
			if (timeSinceSpawn >= 0.05f)
			{
				Game.Instance.SpawnSmokeCollision();
				timeSinceSpawn = 0f;
			}
			else
			{
				timeSinceSpawn += Time.deltaTime;
			}
		}
	}
}
