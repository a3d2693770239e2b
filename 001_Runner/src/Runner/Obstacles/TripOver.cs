/*
 * An obstacle that trips the runner. An entering object on a masked layer is traced to its root.
 * If a Character is found there or below it, and the runner isn't caught, TripOver(true) is
 * called. The root is remembered, so that root can't trip again until a different root has
 * entered.
 */
using UnityEngine;
using System.Collections;
using Runner;
using Runner.Blast;

namespace Runner.Obstacles
{
	[RequireComponent(typeof(Collider2D))]
	public class TripOver : Obstacle, IAttacker
	{	
		[SerializeField]
		private float m_penaltyHitTime;
		
		public float penaltyHitTime {
			get { return m_penaltyHitTime; }
		}
		
		public Component component {
			get { return this; }
		}
		
		[SerializeField] 
		private LayerMask m_mask;
		private GameObject m_lastHit;

		void Awake()
		{
			m_lastHit = null;
		}

		void OnTriggerEnter2D(Collider2D other)
		{
			if((m_mask.value & 1<<other.gameObject.layer) > 0 && other.gameObject.transform.root.gameObject != m_lastHit)
			{
				Character c = Victim(other.gameObject);
				if(c != null && !Game.Instance.Catched)
				{
					c.TripOver(true);
				}
				m_lastHit = other.gameObject.transform.root.gameObject;
			}
		}
		
		void OnTriggerExit2D(Collider2D other)
		{
			Character c = Victim(other.gameObject);
			if(c != null)
			{
			}
		}
		
		protected virtual IEnumerator Stand(Character c, float time)
		{
			yield return new WaitForSeconds(time);
		}
		
		/// <summary>
		/// Searches the root's own components first, then all of its children, and returns the
		/// first Character found, or null.
		/// </summary>
		protected virtual Character Victim(GameObject o)
		{
			Character c = null;
			foreach(MonoBehaviour m in o.transform.root.GetComponents<MonoBehaviour>())
			{
				if(m is Character)
				{
					c = (Character) m;
					break;
				}
			}
			
			if(c == null)
			{
				foreach(MonoBehaviour m in o.transform.root.GetComponentsInChildren<MonoBehaviour>())
				{
					if(m is Character)
					{
						c = (Character) m;
						break;
					}
				}
			}
			
			return c;
		}
		
	}
}
