/*
 * Destroys the whole root hierarchy of any object on a layer in m_destroyMask that enters its 2D
 * trigger, except objects named "Barrel" or "Jabali".
 */
using UnityEngine;

namespace Runner.Stage
{
	[RequireComponent(typeof(Collider2D))]
	public class Destroyer : MonoBehaviour
	{
		[SerializeField]
		private LayerMask m_destroyMask;

		void OnTriggerEnter2D(Collider2D other)
		{
			if ((m_destroyMask.value & (1 << other.gameObject.layer)) > 0)
			{
				if(other.gameObject.name != "Barrel" && other.gameObject.name != "Jabali")
				{
					Destroy(other.transform.root.gameObject);
				}
			}
		}

	}
}
