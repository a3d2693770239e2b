using UnityEngine;

/// <summary>
/// Keeps the colour laid over the camera's view and fades it to a target colour over a given
/// time, frame by frame. Drawing the overlay is the renderer's part.
/// </summary>
public class FadeCamera : MonoBehaviour {

	private Color _OverlayColor = new Color(0f, 0f, 0f, 0f);
	private Color _StartColor;
	private Color _TargetColor;
	private float _FadeDuration;
	private float _FadeTime;
	private bool _Fading = false;

	/// <summary>
	/// Sets the overlay colour at once and ends any fade under way.
	/// </summary>
	public void SetScreenOverlayColor(Color color)
	{
		_OverlayColor = color;
		_Fading = false;
	}

	/// <summary>
	/// Fades from the current overlay colour to the target over the given seconds. A time of zero
	/// or less sets the target at once.
	/// </summary>
	public void StartFade(Color targetColor, float seconds)
	{
		if (seconds <= 0f)
		{
			SetScreenOverlayColor(targetColor);
			return;
		}

		_StartColor = _OverlayColor;
		_TargetColor = targetColor;
		_FadeDuration = seconds;
		_FadeTime = 0f;
		_Fading = true;
	}

	public bool isFading()
	{
		return _Fading;
	}

	void Update()
	{
		if (!_Fading)
		{
			return;
		}

		_FadeTime += Time.deltaTime;

		if (_FadeTime >= _FadeDuration)
		{
			_OverlayColor = _TargetColor;
			_Fading = false;
		}
		else
		{
			float t = _FadeTime / _FadeDuration;
			_OverlayColor = new Color(_StartColor.r + (_TargetColor.r - _StartColor.r) * t,
			                          _StartColor.g + (_TargetColor.g - _StartColor.g) * t,
			                          _StartColor.b + (_TargetColor.b - _StartColor.b) * t,
			                          _StartColor.a + (_TargetColor.a - _StartColor.a) * t);
		}
	}
}
