/*
 * Abstract Unity component base: every concrete subclass must report through isRunning whether it
 * is currently active.
 */
using UnityEngine;

namespace Character2DController{	
	public abstract class Action : MonoBehaviour {
		abstract public bool isRunning { get; }
	}
}
