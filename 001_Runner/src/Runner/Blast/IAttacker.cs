using UnityEngine;

namespace Runner.Blast
{
	/// <summary>
	/// Something that hits the runner: how long the hit holds it back, and the component doing it.
	/// </summary>
	public interface IAttacker
	{
		float penaltyHitTime { get; }

		Component component { get; }
	}
}
