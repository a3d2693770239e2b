/*
 * Destroys its own GameObject once it is more than 100 units from Game.Instance.character.
 */
using UnityEngine;
using Runner;

public class DistanceDelete : MonoBehaviour
{
    void Update()
    {
		if( Vector3.Distance(this.transform.position, Game.Instance.character.transform.position) > 100.0f)
		{
			Destroy(this.gameObject);
		}
    }
}
