/*
 * Slows the nearest pursuers. On a hit from a masked layer, it gathers every object tagged "Momia"
 * and records each one's distance to the entering object. It sorts them nearest first and caps
 * mummiesToAfect at the number found. FixedUpdate then slows the first mummiesToAfect entries
 * once, taking velocityToRest off their velocity and maxVelocityToRest off their Run controller's
 * max velocity. After duringTime seconds it adds both back and drops the array.
 */
using UnityEngine;
using Runner;

namespace Runner.Boosters
{
	public class boostSlowMummies : MonoBehaviour
	{
		[SerializeField]
		private float duringTime;
		
		[SerializeField]
		private Vector2 velocityToRest; 
		
		[SerializeField]
		private Vector2 maxVelocityToRest;
		
		[SerializeField]
		private LayerMask m_collisionMask;
		
		[SerializeField]
		private int mummiesToAfect;
		
		private GameObject [] m_victims;
		
		private float realTime;
		
		private bool finishBoost;
		
		private bool aplicatedVelocity;
		
		private mummies [] m_mummiesArray;
		
		void Awake()
		{
			m_victims = null;
			m_mummiesArray = null;	
			// finishBoost starts true and the array null, so FixedUpdate does nothing until a
			// pickup.
			finishBoost = true;
		}

		void Start()
		{
			// Upgrade values are added once, at start. For example, a duringTime of 4 with a
			// FactorTime of 2 gives 6 seconds.
			duringTime += MyStore.instance.FindSlowMummyUpgrades().FactorTime;
			velocityToRest.x += MyStore.instance.FindSlowMummyUpgrades().FactorVelocity;
		}
		
		void FixedUpdate () 
		{
			if(m_mummiesArray != null && !finishBoost)
			{
				// mummiesToAfect is cut at pickup to the number of "Momia" objects found; the
				// closest come first after OrderMummies. Time is added once each step.
				realTime += Time.fixedDeltaTime;
				for(int i = 0; i < mummiesToAfect; ++i)
				{
					if(realTime < duringTime && !aplicatedVelocity)
					{
						var velocity = m_mummiesArray[i].mummy.rigidbody2D.velocity;
						m_mummiesArray[i].mummy.GetComponent<Character2DController.Run>().decreaseMaxVelocity(maxVelocityToRest);
						velocity -= velocityToRest;
						if(m_mummiesArray[i].mummy.rigidbody2D.velocity != velocity)
						{
							m_mummiesArray[i].mummy.rigidbody2D.velocity = velocity;
						}
						// The flag is set only after the last affected mummy, so all of the first
						// mummiesToAfect are slowed in the same step.
						if(i+1 == mummiesToAfect)
						{
							aplicatedVelocity = true;
						}
					}
					else if(realTime >= duringTime && aplicatedVelocity)
					{
						finishBoost = true;
						aplicatedVelocity = false;
					}
				}
			}
			else if(finishBoost && m_mummiesArray != null)
			{
				realTime =0;
				if(m_mummiesArray!=null)
				{
					for(int i = 0; i < mummiesToAfect; ++i)
					{
						m_mummiesArray[i].mummy.rigidbody2D.velocity += velocityToRest;
						m_mummiesArray[i].mummy.GetComponent<Character2DController.Run>().increaseMaxVelocity(maxVelocityToRest);
					}
					m_mummiesArray = null;
				}
			}
		}
		
		void OnTriggerEnter2D(Collider2D other)
		{
			if((m_collisionMask.value & 1 << other.gameObject.layer) > 0)
			{
				m_victims = GameObject.FindGameObjectsWithTag("Momia");
				
				m_mummiesArray = new mummies[m_victims.Length];
				for(int i = 0; i < m_victims.Length; ++i)
				{
					// Distances are cast to int, so 3.9 and 3.1 both sort as 3.
					m_mummiesArray[i].distance = (int) Vector3.Distance(m_victims[i].transform.position, other.gameObject.transform.position);
					m_mummiesArray[i].mummy = m_victims[i];
				}
				OrderMummies();
				mummiesToAfect = Mathf.Min(mummiesToAfect, m_victims.Length);
				finishBoost = false;
			}
		}
		
		void OnTriggerExit2D(Collider2D other)
		{
			if((m_collisionMask.value & 1 << other.gameObject.layer) > 0)
			{
				GetComponent<SpriteRenderer>().enabled = false;
			}
		}
		
		/// <summary>
		/// A bubble sort by distance, ascending. After each pass, n shrinks to the last swap index
		/// because everything past it is already in order. For example, [5,2,9,1] becomes
		/// [2,5,1,9], then [2,1,5,9], then [1,2,5,9]. An empty or one-item array makes no passes.
		/// </summary>
		private void OrderMummies()
		{
			bool swapped;
			int newn=0,n = m_mummiesArray.Length -1;
			mummies tt;
			
			do
			{
				swapped = false;
				for(int i=0;i < n; ++i)
				{
					if(m_mummiesArray[i].distance > m_mummiesArray[i+1].distance)
					{
						tt = m_mummiesArray[i];
						m_mummiesArray[i] = m_mummiesArray[i+1];
						m_mummiesArray[i+1] = tt;
						swapped = true;
						newn = i;
					}
				}
				n = newn;
			}
			while(swapped);
		}
		
	}
}
