/*
 * A breakable box. When a child of an object named "Indy" enters the trigger, it fires the
 * "Destroy" animator trigger and plays the break sound. Exit changes nothing.
 */
using UnityEngine;

public class WoodBoxScript : MonoBehaviour 
{
	
	void OnTriggerEnter2D (Collider2D cReference) 
	{
		if(cReference.gameObject.transform.parent!=null)
		{
			if(cReference.gameObject.transform.parent.name == "Indy")
			{
				GetComponent<Animator>().SetTrigger("Destroy");
				SoundManager.Instance.Play("destroyboxbarrelsound");
			}
		}
	}
	
	void OnTriggerExit2D (Collider2D cReference) 
	{
		if(cReference.gameObject.transform.parent!=null)
		{
			if(cReference.gameObject.transform.parent.name == "Indy")
			{						
			}
		}
	}
}
