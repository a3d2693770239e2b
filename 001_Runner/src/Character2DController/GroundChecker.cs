/*
 * Adds nothing to CollisionChecker; Jump, Run and Slide reference this type for their contact
 * test.
 */
using UnityEngine;

namespace Character2DController {
	[RequireComponent(typeof(Collider2D))]
	public class GroundChecker : CollisionChecker {

	}
}
