/*
 * A magnet power-up. When an object on layer 8 enters, it plays the pickup sound and sets IsMagnet
 * on the Character of that object's parent. It then spawns a glow, starts the "Magnet" effect and
 * destroys its own parent.
 */
using UnityEngine;
using Runner;


namespace Runner
{
	public class MagnetScript : MonoBehaviour 
	{
		[SerializeField]
		private GameObject _Brightness;
	
		void OnTriggerEnter2D (Collider2D cReference) 
		{
			if(cReference.gameObject.layer == 8)
			{
				SoundManager.Instance.Play("pwpsound");
				cReference.gameObject.transform.parent.gameObject.GetComponent<Runner.Character>().IsMagnet = true;
				Instantiate(_Brightness,new Vector3(transform.position.x + 1,transform.position.y,_Brightness.transform.position.z),Quaternion.identity);
				Runner.Game.Instance.ActiveEffect("Magnet");
				Destroy(transform.parent.gameObject);
			}
		}
	}
}
