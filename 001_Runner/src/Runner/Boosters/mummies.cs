using UnityEngine;

// The lower-case type name is the one boostSlowMummies uses.
#pragma warning disable CS8981

namespace Runner.Boosters
{
	/// <summary>
	/// One pursuer seen by boostSlowMummies, with its distance to the runner when the boost was taken.
	/// </summary>
	public struct mummies
	{
		public int distance;
		public GameObject mummy;
	}
}
