/*
 * Saves the TextMesh colour at Start so ResetColor can restore it after ChangeColor overwrites the
 * red, green and blue channels but keeps alpha.
 */
using UnityEngine;

public class FontColorChange : MonoBehaviour 
{
	Color color;
	void Start () 
	{
	  color = GetComponent<TextMesh>().color;
	}

	public void ChangeColor()
	{
		Color newColor = this.color;
		newColor.g = 250;
		newColor.r = 250;
		newColor.b = 250;
		GetComponent<TextMesh>().color = newColor;
	}

	public void ResetColor()
	{
		GetComponent<TextMesh>().color = this.color;
	}
}
