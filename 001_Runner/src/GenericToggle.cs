/*
 * Swaps this object's SpriteRenderer between two inspector-set sprites according to the boolean
 * state passed in.
 */
using UnityEngine;

public class GenericToggle: MonoBehaviour {
	[SerializeField]
	private Sprite _SpriteON;
	[SerializeField]
	private Sprite _SpriteOFF;
	
	public void SetState(bool Active)
	{
		if(Active)
		{
			GetComponent<SpriteRenderer>().sprite = _SpriteON;
		}
		else
		{
			GetComponent<SpriteRenderer>().sprite = _SpriteOFF;
		}
	}

}
