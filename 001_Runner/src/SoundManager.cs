/*
 * Plays named clips through one AudioSource per Channel value. Sound maps a name to a clip and a
 * channel, and SoundSource holds the settings for one channel plus whether a new sound may cut off
 * the one playing. SoundManager builds all sources in Awake, then Play and StopSound find a Sound
 * by name and act on its channel's source, while the mute calls work on whole channels. Instance
 * stays null until the first SoundManager's Awake has run, so callers must not use it earlier.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Links a clip to the name that Play and StopSound look it up by and to the channel whose
/// AudioSource plays it.
/// </summary>
[System.Serializable]
public class Sound
{
    [SerializeField]
    private string _Name;

    [SerializeField]
    private AudioClip _Clip;

    [SerializeField]
    private Channel _Channel;

    public Sound(AudioClip clip, string name, Channel channel)
    {
        this.Clip = clip;
        this.Name = name;
        this.Channel = channel;
    }

    public string Name
    {
        get
        {
            return _Name;
        }
        set
        {
            _Name = value;
        }
    }

    public AudioClip Clip
    {
        get
        {
            return _Clip;
        }
        set
        {
            _Clip = value;
        }
    }

    public Channel Channel
    {
        get
        {
            return _Channel;
        }
        set
        {
            _Channel = value;
        }
    }
}

/// <summary>
/// Settings copied onto one channel's AudioSource in SetupChannels; InterruptSounds is not an
/// AudioSource setting and is read again on every Play.
/// </summary>
[System.Serializable]
public class SoundSource
{
    [SerializeField]
    private Channel _Channel;

    [SerializeField]
    private bool _InterruptSounds;

    [SerializeField]
    private bool _Mute;

    [SerializeField]
    private bool _BypassEffects;

    [SerializeField]
    private bool _BypassListenerEffects;

    [SerializeField]
    private bool _BypassReverbZones;

    [SerializeField]
    private bool _PlayOnAwake;

    [SerializeField]
    private bool _LoopSound;

    /// <summary>
    /// The Range attributes only limit the inspector sliders; the constructor and setters store any
    /// value unchanged.
    /// </summary>
    [SerializeField]
    [Range(0, 255)]
    private int _Priority;

    [SerializeField]
    [Range(0, 1)]
    private float _Volume;

    [SerializeField]
    [Range(-3, 3)]
    private float _Pitch;

    public SoundSource(bool interrupt, bool mute, bool bypasseffects, bool bypasslistenereffects,
                       bool bypassreverbzones, bool playonawake, bool loopsound, int priority,
                       float volume, float pitch, Channel channel)
    {
        this.InterruptSounds = interrupt;
        this.Mute = mute;
        this.BypassEffects = bypasseffects;
        this.BypassListenerEffects = bypasslistenereffects;
        this.BypassReverbZones = bypassreverbzones;
        this.PlayOnAwake = playonawake;
        this.LoopSound = loopsound;
        this.Priority = priority;
        this.Volume = volume;
        this.Pitch = pitch;
        this.Channel = channel;

    }

    public Channel Channel
    {
        get
        {
            return _Channel;
        }
        set
        {
            _Channel = value;
        }
    }

    public bool InterruptSounds
    {
        get
        {
            return _InterruptSounds;
        }
        set
        {
            _InterruptSounds = value;
        }
    }

    public bool Mute
    {
        get
        {
            return _Mute;
        }
        set
        {
            _Mute = value;
        }
    }

    public bool BypassEffects
    {
        get
        {
            return _BypassEffects;
        }
        set
        {
            _BypassEffects = value;
        }
    }

    public bool BypassListenerEffects
    {
        get
        {
            return _BypassListenerEffects;
        }
        set
        {
            _BypassListenerEffects = value;
        }
    }

    public bool BypassReverbZones
    {
        get
        {
            return _BypassReverbZones;
        }
        set
        {
            _BypassReverbZones = value;
        }
    }

    public bool PlayOnAwake
    {
        get
        {
            return _PlayOnAwake;
        }
        set
        {
            _PlayOnAwake = value;
        }
    }

    public bool LoopSound
    {
        get
        {
            return _LoopSound;
        }
        set
        {
            _LoopSound = value;
        }
    }

    public int Priority
    {
        get
        {
            return _Priority;
        }
        set
        {
            _Priority = value;
        }
    }

    public float Volume
    {
        get
        {
            return _Volume;
        }
        set
        {
            _Volume = value;
        }
    }

    public float Pitch
    {
        get
        {
            return _Pitch;
        }
        set
        {
            _Pitch = value;
        }
    }
}

/// <summary>
/// The one sound player of the game. It keeps itself across level loads, so the channels stay
/// muted or unmuted from scene to scene; a second SoundManager destroys itself. Every channel gets
/// its own AudioSource, set up from that channel's SoundSource (engine defaults if it has none).
/// </summary>
public class SoundManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first SoundManager to wake and cleared only when that same object is destroyed.
    /// </summary>
    private static SoundManager _Instance;

    [SerializeField]
    private Sound[] _Sounds;

    [SerializeField]
    private SoundSource[] _SoundSources;

    /// <summary>
    /// Holds one AudioSource per Channel value, all on this GameObject; indexing it with a value
    /// outside the enum throws KeyNotFoundException.
    /// </summary>
    private Dictionary<Channel, AudioSource> _AudioSources;

    // Name of the sound last played on each channel, so StopSound stops only that sound.
    private Dictionary<Channel, string> _PlayingNames;

    public static SoundManager Instance
    {
        get
        {
            return _Instance;
        }
    }

    void Awake()
    {
        // A duplicate returns before SetupChannels, so it never adds AudioSources or dictionaries
        // of its own.
        if (_Instance != null && _Instance != this)
        {
            Destroy(gameObject);
            return;
        }

        _Instance = this;
        DontDestroyOnLoad(gameObject);
        SetupChannels();
    }

    void OnDestroy()
    {
        // The check keeps a destroyed duplicate from clearing the live instance.
        if (_Instance == this)
        {
            _Instance = null;
        }
    }

    private void SetupChannels()
    {
        _AudioSources = new Dictionary<Channel, AudioSource>();
        _PlayingNames = new Dictionary<Channel, string>();

        // Iterates every Channel value, so a value added to the enum gets its own source with no
        // other change here.
        foreach (Channel channel in System.Enum.GetValues(typeof(Channel)))
        {
            AudioSource source = gameObject.AddComponent<AudioSource>();
            SoundSource settings = FindSoundSource(channel);

            if (settings != null)
            {
                source.mute = settings.Mute;
                source.bypassEffects = settings.BypassEffects;
                source.bypassListenerEffects = settings.BypassListenerEffects;
                source.bypassReverbZones = settings.BypassReverbZones;
                source.playOnAwake = settings.PlayOnAwake;
                source.loop = settings.LoopSound;
                source.priority = settings.Priority;
                source.volume = settings.Volume;
                source.pitch = settings.Pitch;
            }

            _AudioSources[channel] = source;
            // Starting each channel at null means StopSound does nothing on a channel until Play
            // has used it.
            _PlayingNames[channel] = null;
        }
    }

    /// <summary>
    /// Linear search that returns the first Sound with that name, so when names repeat the earlier
    /// entry wins; returns null when none matches.
    /// </summary>
    private Sound FindSound(string name)
    {
        if (_Sounds != null)
        {
            foreach (Sound sound in _Sounds)
            {
                if (sound != null && sound.Name == name)
                {
                    return sound;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Same first-match search by channel, so a second SoundSource for the same channel is never
    /// used.
    /// </summary>
    private SoundSource FindSoundSource(Channel channel)
    {
        if (_SoundSources != null)
        {
            foreach (SoundSource settings in _SoundSources)
            {
                if (settings != null && settings.Channel == channel)
                {
                    return settings;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Plays the named sound on its channel. If the channel is still playing and its SoundSource
    /// does not interrupt sounds, the current sound goes on and this one is dropped; otherwise the
    /// current sound stops and this one starts. A muted channel plays too, but silently, so it is
    /// heard once the channel is unmuted.
    /// </summary>
    public void Play(string name)
    {
        Sound sound = FindSound(name);
        if (sound == null)
        {
            Debug.LogWarning("SoundManager: no sound named " + name);
            return;
        }

        AudioSource source = _AudioSources[sound.Channel];
        SoundSource settings = FindSoundSource(sound.Channel);
        // Missing settings count as interrupting, so a channel with no SoundSource always switches
        // to the newest sound.
        bool interrupt = settings == null || settings.InterruptSounds;

        if (source.isPlaying)
        {
            if (!interrupt)
            {
                return;
            }
            source.Stop();
        }

        source.clip = sound.Clip;
        source.Play();
        // Recorded after starting, so StopSound can later tell whether this name still owns the
        // channel.
        _PlayingNames[sound.Channel] = name;
    }

    /// <summary>
    /// Stops the named sound if it is the one playing on its channel.
    /// </summary>
    public void StopSound(string name)
    {
        Sound sound = FindSound(name);
        if (sound == null)
        {
            return;
        }

        // Example: if jump and coin share a channel and coin played last, StopSound("jump") leaves
        // coin playing. The name stays recorded after a clip ends by itself, so a later call just
        // stops an idle source.
        if (_PlayingNames[sound.Channel] == name)
        {
            _AudioSources[sound.Channel].Stop();
            _PlayingNames[sound.Channel] = null;
        }
    }

    public void StopAllSounds()
    {
        foreach (Channel channel in _AudioSources.Keys)
        {
            _AudioSources[channel].Stop();
            _PlayingNames[channel] = null;
        }
    }

    public bool IsChannelMuted(Channel channel)
    {
        // Reads the AudioSource's own flag, so it shows the SoundSource setting from SetupChannels
        // until a mute or unmute call changes it.
        return _AudioSources[channel].mute;
    }

    /// <summary>
    /// Channels not listed keep their state, and a call with no arguments changes nothing.
    /// </summary>
    public void MuteChannels(params Channel[] channels)
    {
        foreach (Channel channel in channels)
        {
            _AudioSources[channel].mute = true;
        }
    }

    public void UnmuteChannels(params Channel[] channels)
    {
        foreach (Channel channel in channels)
        {
            _AudioSources[channel].mute = false;
        }
    }
}
