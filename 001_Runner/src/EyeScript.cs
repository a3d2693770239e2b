/*
 * Picks the eye sprite once at start from the selected character index: 0, 1 and 2 each get their
 * own serialized sprite, and any other index clears the sprite so no eye is drawn.
 */
using UnityEngine;

public class EyeScript : MonoBehaviour {

    [SerializeField]
    private Sprite _SpriteEyeIndy;
    [SerializeField]
    private Sprite _SpriteEyeBlonde;
    [SerializeField]
    private Sprite _SpriteEyeRedHead;
	// Use this for initialization
	void Start () {
        if (UserData.GetCharacterSelected() == 0)
        {
            GetComponent<SpriteRenderer>().sprite = _SpriteEyeIndy;
        }
        else if (UserData.GetCharacterSelected() == 1)
        {
            GetComponent<SpriteRenderer>().sprite = _SpriteEyeBlonde;
        }
        else if (UserData.GetCharacterSelected() == 2)
        {
            GetComponent<SpriteRenderer>().sprite = _SpriteEyeRedHead;
        }
        else
        {
            GetComponent<SpriteRenderer>().sprite = null;
        }
	}
}
