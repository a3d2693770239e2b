/*
 * Collapsing platform: a feet contact starts a timeToDestroy delay, while a body contact collapses
 * it at once. A collapse drops the sprite 1.1 units, plays a sound, disables the collider so no
 * further contacts arrive, and plays _Animation once, stopping on its last frame.
 */
using UnityEngine;

public class TrapPlataform : MonoBehaviour {

	[SerializeField]
	private float timeToDestroy;

	[SerializeField]
	private Sprite[] _Animation;
	[SerializeField]
	private float _TimeBetweenFrames;
	[SerializeField]
	private SpriteRenderer mySpr;

	private int index;
	private float frameTime;
	private float timeElapsed;
	private bool _Animate;
	private bool _CollideWithFeet;
	private bool _CollideWithBody;

	void Start () {
		// Primed to the frame interval so the first animation frame appears on the same frame the
		// collapse starts, instead of after a delay.
		frameTime = _TimeBetweenFrames;
	}

	// Update is called once per frame
	void Update () {
		// A feet contact wins over a body contact in the same frame; when the feet branch fires
		// after the delay, it also drops the body flag.
		if (_CollideWithFeet) {
			if(timeElapsed >= timeToDestroy){
				_Animate = true;
				Vector3 pos = mySpr.gameObject.transform.localPosition;
				pos.y -= 1.1f;
				mySpr.gameObject.transform.localPosition = pos;
				SoundManager.Instance.Play("trapplatformsound");
				collider2D.enabled = false;
				_CollideWithFeet = false;
				_CollideWithBody = false;
			} else {
				// The delay only accumulates while the feet flag is set, so it counts from the
				// first feet contact.
				timeElapsed += Time.deltaTime;
			}
		}
		else if (_CollideWithBody) {
			_Animate = true;
			Vector3 pos = mySpr.gameObject.transform.localPosition;
			pos.y -= 1.1f;
			mySpr.gameObject.transform.localPosition = pos;
			SoundManager.Instance.Play("trapplatformsound");
			collider2D.enabled = false;
			_CollideWithBody = false;
		}

        if (_Animate)
        {
            if (frameTime >= _TimeBetweenFrames)
            {
                // After the last frame the index stops advancing, so the final sprite stays and
                // the platform object is kept.
                if (index < _Animation.Length)
                {
                    mySpr.sprite = _Animation[index];
                    frameTime = 0;
                    index++;
                }
            }
            else
            {
                frameTime += Time.deltaTime;
            }
        }
    }

	void OnCollisionEnter2D(Collision2D cInfo){
		if(cInfo.collider.gameObject.name == "Feet") {
			_CollideWithFeet = true;
		}
		else if (cInfo.collider.gameObject.name == "Body") {
			_CollideWithBody = true;
		}
	}
}
