using UnityEngine;

/// <summary>
/// Plain serializable data, so a clip, its name and its channel can be edited as one entry in the
/// Unity inspector. Unity saves the private fields, and the properties only pass through to them.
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
/// Playback settings for one channel, editable in the inspector. The Range attributes only limit
/// the inspector sliders. The constructor and setters store any value unchanged, so code can set
/// Priority above 255 or Volume above 1.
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

    [SerializeField]
    [Range(0, 255)]
    private int _Priority;

    [SerializeField]
    [Range(0, 1)]
    private float _Volume;

    [SerializeField]
    [Range(-3, 3)]
    private float _Pitch;

    /// <summary>
    /// The parameters do not follow the field order: interrupt comes first and channel last. The
    /// seven bools sit side by side, so a swapped pair of flags still compiles.
    /// </summary>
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
