/*
 * At start, rescales an orthographic camera so a chosen virtual aspect ratio is kept on screens of
 * other shapes; perspective cameras are left unchanged.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class FixResolution : MonoBehaviour
{
	[SerializeField] private float virtualAspectRatio;
	[SerializeField] private ScaleMode scaleMode;

	void Start()
	{
		float realAspectRatio = 1.0f * Screen.width / Screen.height;
		if (camera.isOrthoGraphic)
			switch (scaleMode) {
			case ScaleMode.ScaleAndCrop:
				camera.orthographicSize *= virtualAspectRatio / realAspectRatio;
				break;
			case ScaleMode.ScaleToFit:
				// Enlarges the view only on screens narrower than the virtual ratio; for example,
				// a 16:9 design on a 4:3 screen multiplies the size by about 1.33.
				if (virtualAspectRatio <= realAspectRatio) return;
				camera.orthographicSize *= virtualAspectRatio / realAspectRatio;
				break;
			case ScaleMode.StretchToFill:
				camera.aspect = virtualAspectRatio;
				break;
			}
	}
}
