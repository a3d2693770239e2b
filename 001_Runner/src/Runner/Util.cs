/*
 * Finds a component on the root of an object's hierarchy, falling back to the root's children, and
 * returns null when none is found.
 */
namespace Runner
{
    using UnityEngine;
	
	public class Util
	{
/// <summary>
/// Finds the component.
/// </summary>
public static T FindComponent<T>(GameObject o) where T : Component
		{
			T component = o.transform.root.GetComponent<T>();
			if (component == null)
			{
				component = o.transform.root.GetComponentInChildren<T>();
			}
			return component;
		}
	}
	
}
