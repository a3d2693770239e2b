/*
 * Sets the hair sprite at start from the selected character: index 1 and index 2 get their
 * serialized sprites, while 0 and any other index clear it so no hair is drawn.
 */
using UnityEngine;

public class HairScript : MonoBehaviour {

    [SerializeField]
    private Sprite _SpriteBlondeHair;
    [SerializeField]
    private Sprite _SpriteRedHeadHair;

	// Use this for initialization
	void Start () {
        //Change Hair by User Selected
        if (UserData.GetCharacterSelected() == 1)
        {
            GetComponent<SpriteRenderer>().sprite = _SpriteBlondeHair;
        }
        else if (UserData.GetCharacterSelected() == 2)
        {
            GetComponent<SpriteRenderer>().sprite = _SpriteRedHeadHair;
        }
        else 
        {
            GetComponent<SpriteRenderer>().sprite = null;
        }
    }
}
