/*
 * Clears the sprite at start unless the selected character index is 1.
 */
using UnityEngine;

public class GlassesScript : MonoBehaviour {
    
	// Use this for initialization
	void Start () {
        if (UserData.GetCharacterSelected() != 1)
        {
            GetComponent<SpriteRenderer>().sprite = null;
        }
	}
}
