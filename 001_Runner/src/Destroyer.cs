/*
 * Destroys each GameObject in the serialized array when Destroy is called.
 */
using UnityEngine;


public class Destroyer : MonoBehaviour
{
	[SerializeField] private GameObject[] m_objects;

	public GameObject[] Objects
	{
		get { return m_objects; }
	}

	public void Destroy()
	{
		foreach (GameObject obj in Objects)
		{
			Destroy(obj);
		}
	}
}
