/*
 * Tests for SoundManager: channel muting driven through the Toggle buttons, and playback by a
 * manager given its own sounds and sources. SourceOf finds a sound in the manager's private
 * _Sounds array. It then takes the AudioSource whose index in the manager's component list equals
 * the sound's Channel value, so each channel is expected to own one source, in channel order.
 * Sounding counts a sound as heard only when that source plays its clip unmuted. The first test
 * boots the scene before adding toggles; the second test builds its manager directly.
 */
using System;
using UnityEngine;
using Xunit;

namespace Runner.Tests
{
	public class SoundTests : SceneTest
	{
		static AudioSource SourceOf(string sound)
		{
			SoundManager sm = SoundManager.Instance;
			// An unknown name leaves s null, so the next line throws and the test fails rather
			// than returning some other source.
			Sound s = Array.Find(Host.Get<Sound[]>(sm, "_Sounds"), x => x.Name == sound);
			// Casting the channel to an index assumes the manager added one AudioSource per
			// channel, in the enum's order.
			return sm.GetComponents<AudioSource>()[(int)s.Channel];
		}

		static bool Sounding(string sound)
		{
			AudioSource source = SourceOf(sound);
			// A source can be playing while muted, or playing another sound that shares its
			// channel, so all three checks are needed before this sound counts as heard.
			return source.isPlaying && !source.mute && source.clip.name == sound;
		}

		/// <summary>
		/// The tests treat alpha 0 as the light off and 1 as on.
		/// </summary>
		static float Alpha(Toggle toggle, string light) { return Host.Get<GameObject>(toggle, light).GetComponent<SpriteRenderer>().color.a; }

		// A sound/music button as the menu and pause scenes hold it, with its two light sprites.
		static Toggle AddToggle()
		{
			GameObject sound = new GameObject("LightBtnSound"), music = new GameObject("LightBtnMusic");
			// Each light gets a SpriteRenderer so that Alpha has a colour to read.
			sound.AddComponent<SpriteRenderer>();
			music.AddComponent<SpriteRenderer>();
			return Add<Toggle>("BtnSound", "_LightBtnSound", sound, "_LightBtnMusic", music);
		}

		[Fact]
		public void TogglesMuteAndUnmuteTheirChannelsAndPlayReachesTheChannelSource()
		{
			Boot();
			Toggle toggle = AddToggle();
			SoundManager sm = SoundManager.Instance;

			// The sound toggle mutes channels 02 to 04 and leaves 01, the music channel, alone.
			toggle.ToggleSound();
			Assert.Equal(0f, Alpha(toggle, "_LightBtnSound"));
			Assert.True(sm.IsChannelMuted(Channel.Channel02) && sm.IsChannelMuted(Channel.Channel03) && sm.IsChannelMuted(Channel.Channel04));
			Assert.False(sm.IsChannelMuted(Channel.Channel01));
			sm.Play("jumpsound");
			sm.Play("menumusic");
			// Play still starts a muted channel's source; only the mute flag keeps jumpsound
			// silent, so Sounding fails while isPlaying holds.
			Assert.True(SourceOf("jumpsound").isPlaying);
			Assert.False(Sounding("jumpsound"));
			Assert.True(Sounding("menumusic"));

			toggle.ToggleMusic();
			Assert.Equal(0f, Alpha(toggle, "_LightBtnMusic"));
			Assert.True(sm.IsChannelMuted(Channel.Channel01));
			Assert.False(Sounding("menumusic"));

			// The state holds across a level load, and a scene's own manager gives way to the kept one.
			Application.LoadLevel("Game");
			Host.Frame();
			// A second SoundManager arriving with the new scene must not replace Instance; the
			// Same check shows the kept one survives with its mute flags.
			Add<SoundManager>("SoundManager");
			Host.Frame();
			Assert.Same(sm, SoundManager.Instance);
			Assert.True(sm.IsChannelMuted(Channel.Channel01) && sm.IsChannelMuted(Channel.Channel03));

			toggle = AddToggle();
			// A fresh toggle takes its lights from the kept mute state, so both go dark and the
			// sum of the two alphas is 0.
			toggle.setSoundSprite();
			toggle.setMusicSprite();
			Assert.Equal(0f, Alpha(toggle, "_LightBtnSound") + Alpha(toggle, "_LightBtnMusic"));
			// Toggling again unmutes every channel and brings both lights back to alpha 1.
			toggle.ToggleSound();
			toggle.ToggleMusic();
			Assert.Equal(1f, Alpha(toggle, "_LightBtnSound"));
			Assert.Equal(1f, Alpha(toggle, "_LightBtnMusic"));
			Assert.False(sm.IsChannelMuted(Channel.Channel01) || sm.IsChannelMuted(Channel.Channel02) || sm.IsChannelMuted(Channel.Channel04));
			sm.Play("coinsound");
			Assert.True(Sounding("coinsound"));
		}

		[Fact]
		public void PlayInterruptsOnlyWhereTheSourceSaysAndStopsByName()
		{
			// Two sounds share each channel: a and b on 02, c and d on 03.
			Sound[] sounds = { new Sound(new AudioClip("a"), "a", Channel.Channel02), new Sound(new AudioClip("b"), "b", Channel.Channel02),
				new Sound(new AudioClip("c"), "c", Channel.Channel03), new Sound(new AudioClip("d"), "d", Channel.Channel03) };
			// Only the first flag differs: the Channel02 source keeps the sound it is playing,
			// while the Channel03 source lets a later Play take over, so a and d end up sounding.
			SoundSource[] sources = { new SoundSource(false, false, false, false, false, false, false, 128, 1f, 1f, Channel.Channel02),
				new SoundSource(true, false, false, false, false, false, false, 128, 1f, 1f, Channel.Channel03) };
			SoundManager sm = Add<SoundManager>("SoundManager", "_Sounds", sounds, "_SoundSources", sources);

			sm.Play("a"); sm.Play("b");
			sm.Play("c"); sm.Play("d");
			Assert.True(Sounding("a"));
			Assert.True(Sounding("d"));

			// b and c are not what their sources play, so stopping them by name leaves a and d
			// untouched.
			sm.StopSound("b");
			sm.StopSound("c");
			Assert.True(Sounding("a"));
			Assert.True(Sounding("d"));
			sm.StopSound("a");
			Assert.False(SourceOf("a").isPlaying);

			// StopAllSounds reaches d's channel as well, not just the last one used.
			sm.StopAllSounds();
			Assert.False(SourceOf("d").isPlaying);
		}
	}
}
