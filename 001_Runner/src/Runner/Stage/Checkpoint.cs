/*
 * Records, in arrival order, every collider on a layer in m_mask that enters this object's 2D
 * trigger, so checkedLast returns the newest one; Awake creates the list and nothing shown ever
 * clears it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Runner.Stage
{
	[RequireComponent(typeof(Collider2D))]
	public class Checkpoint : MonoBehaviour
	{
		[SerializeField]
		private LayerMask m_mask;

		private List<Collider2D> m_checks;

		public List<Collider2D> checks
		{
			get{ return m_checks; }
		}

		public Collider2D checkedLast
		{
			get{ return (m_checks.Count > 0) ? m_checks[m_checks.Count - 1] : null; }
		}

		void Awake()
		{
			m_checks = new List<Collider2D>();
		}

		void OnTriggerEnter2D(Collider2D other)
		{
			if ((m_mask.value & (1 << other.gameObject.layer)) > 0)
			{
				this.checks.Add(other);
			}
		}
	}

}
