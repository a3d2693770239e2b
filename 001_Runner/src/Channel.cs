/// <summary>
/// Sound channels of SoundManager: music plays on Channel01, effects on Channel02 to Channel04.
/// </summary>
public enum Channel
{
	Channel01,
	Channel02,
	Channel03,
	Channel04
}
