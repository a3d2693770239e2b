/*
 * Copies SoundManager's Channel02 mute state onto the child AudioSource, saving its volume when
 * muting and restoring it when unmuting.
 */
using UnityEngine;

public class MummyAudio : MonoBehaviour {

	private float volume;
	private bool Muted;

	void Update()
	{
		if (SoundManager.Instance.IsChannelMuted (Channel.Channel02) && !Muted) {
			MuteMummy ();
		} else if (!SoundManager.Instance.IsChannelMuted (Channel.Channel02) && Muted) {
			UnMuteMummy();
		}
	}

	public void MuteMummy(){


		// The volume is saved before it is zeroed so that UnMuteMummy can restore the previous
		// level.
		volume = GetComponentInChildren<AudioSource> ().volume;
		GetComponentInChildren<AudioSource> ().volume = 0;
		Muted = true;
	}

	public void UnMuteMummy(){
		GetComponentInChildren<AudioSource> ().volume = volume;
		Muted = false;
	}

}
