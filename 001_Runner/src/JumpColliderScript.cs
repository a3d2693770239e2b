/*
 * Holds jump data for one collider: a destination point whose x is made absolute at Start, and an
 * impulse that other code reads.
 */
using UnityEngine;

public class JumpColliderScript : MonoBehaviour {

	[SerializeField]
	private Vector2 destinyPosition;

	[SerializeField]
	private float JumpImpulse;

	// Use this for initialization
	void Start () {
		// From now on destinyPosition.x is a world x (offset plus this collider's x), while y
		// keeps its inspector value.
		destinyPosition.x += transform.position.x ;
	}

	/// <summary>
	/// Once Start has run, this returns the absolute destination x, not a distance.
	/// </summary>
	public float distanceBetweenPoints(){
		return  destinyPosition.x;
	}

	public float actuallyColliderPosition(){
		return transform.position.x;
	}

	public float destinyYPosition(){
		return destinyPosition.y;
	}

	/// <summary>
	/// Example: collider at 10 with destination 30 gives (10 + 30) / 2 = 20.
	/// </summary>
	public float middlePointPosition(){
		return (actuallyColliderPosition() + distanceBetweenPoints())/2;
	}

	public float necessaryImpulse(){
		return JumpImpulse;
	}
}
