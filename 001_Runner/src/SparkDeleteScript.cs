/*
 * Removal helpers: Delete destroys the parent object if there is one, otherwise this object;
 * Deactive disables the whole root hierarchy.
 */
using UnityEngine;

public class SparkDeleteScript : MonoBehaviour {
	
	public void Delete () {
		if( transform.parent != null ){
			Destroy(transform.parent.gameObject);
		}else {
			Destroy(gameObject);
		}
	}

	public void Deactive(){
		transform.root.gameObject.SetActive(false);
	}
}
