/*
 * Lava trigger: when a child of the object named "Indy" enters, it spawns a bubble effect one unit
 * above the character and hands itself to Game.Instance.Catch, doing nothing if there is no Game
 * instance.
 */
using UnityEngine;

namespace Runner
{
	public class LavaScript : MonoBehaviour
	{
		[SerializeField]
		private GameObject _BlupBigPrefab;

		private void OnTriggerEnter2D(Collider2D cReference)
		{
			if(cReference.gameObject.transform.parent != null && cReference.gameObject.transform.parent.name == "Indy"){
				Catch();
			}
		}

		private void Catch()
		{
			//efecto de burbuja cuando cae a la lava
			if (Game.Instance != null){
				Instantiate(_BlupBigPrefab, new Vector3(Game.Instance.character.transform.position.x, Game.Instance.character.transform.position.y + 1f, Game.Instance.character.transform.position.z), Quaternion.identity);
				Game.Instance.Catch(this);
			}
		}
	}
}
