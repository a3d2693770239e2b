/// <summary>
/// Steps of the tutorial run, in the order they are shown. Spawner uses the value as the index of
/// its tutorial module.
/// </summary>
public enum TutorialStep
{
	JumpTutorial,
	SlideTutorial,
	ParachuteTutorial,
	RunForYourLife
}
