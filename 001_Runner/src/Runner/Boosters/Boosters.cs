/*
 * Declares an empty abstract MonoBehaviour base in the Runner.Boosters namespace.
 */
using UnityEngine;

namespace Runner.Boosters
{
	public abstract class Boosters : MonoBehaviour 
	{
	
	}
}
