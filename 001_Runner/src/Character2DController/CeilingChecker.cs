/*
 * Adds no members to CollisionChecker, so it behaves exactly like its base under a distinct type
 * name.
 */
using UnityEngine;

namespace Character2DController
{
	public class CeilingChecker : CollisionChecker
	{
	}
}
