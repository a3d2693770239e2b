/*
 * Picks the sarcophagus sprite at start using the selected character, which must be a valid index
 * into _SarcophagusSprites.
 */
using UnityEngine;

public class SarcophagusScript : MonoBehaviour {

	[SerializeField]
	private Sprite[] _SarcophagusSprites;

	// Use this for initialization
	void Start()
	{
		GetComponent<SpriteRenderer>().sprite = _SarcophagusSprites[UserData.GetCharacterSelected()];
	}
}
