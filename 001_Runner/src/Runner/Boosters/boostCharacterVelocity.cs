/*
 * A speed booster. When a collider whose layer is in m_collisionMask enters, its Rigidbody2D is
 * added to victims. FixedUpdate raises that body's velocity by velocityToSum, and its Run
 * controller's max velocity by maxVelocityToSum, once. After duringTime seconds it subtracts both
 * again and empties the list.
 */
using UnityEngine;
using System.Collections.Generic;
using Runner;

namespace Runner.Boosters
{
	[RequireComponent(typeof(Collider2D))]
	public class boostCharacterVelocity : MonoBehaviour
	{
		[SerializeField]
		private float duringTime;
		
		[SerializeField]
		private Vector2 velocityToSum;
		
		[SerializeField]
		private Vector2 maxVelocityToSum; 
		
		[SerializeField]
		private LayerMask m_collisionMask;
		
		private bool finishBoost=false,aplicatedVelocity;
		
		private float realTime;
		
		private Rigidbody2D finishedVictim;
		
		private List<Rigidbody2D> m_victims;
		
		public List<Rigidbody2D> victims {
			get { return m_victims; }
		}
		
		void Awake()
		{
			m_victims = new List<Rigidbody2D>();	
		}

		void FixedUpdate () 
		{
			if(victims.Count != 0 && !finishBoost)
			{
				// realTime grows once each step, however many victims entered.
				realTime += Time.fixedDeltaTime;
				foreach(Rigidbody2D rig in victims)
				{
					// aplicatedVelocity is shared by every victim, so only the first body in the
					// list receives the boost.
					if(realTime < duringTime && !aplicatedVelocity)
					{

						var velocity = rig.velocity;
						rig.gameObject.GetComponent<Character2DController.Run>().increaseMaxVelocity(maxVelocityToSum);
						velocity += velocityToSum;
						if(rig.velocity != velocity)
						{
							rig.velocity = velocity;
						}
						aplicatedVelocity = true;
					}
					else if(realTime >= duringTime && aplicatedVelocity)
					{
						finishBoost = true;
						aplicatedVelocity = false;
						finishedVictim = rig;
					}
				}
				
			}
			else if(finishBoost && victims.Count != 0)
			{
				// Zeroing realTime readies the timer for the next pickup.
				realTime =0;
				if(finishedVictim != null)
				{
					finishedVictim.velocity -= velocityToSum;
					finishedVictim.gameObject.GetComponent<Character2DController.Run>().decreaseMaxVelocity(maxVelocityToSum);
					victims.Remove(finishedVictim);
					victims.Clear();
				}
			}
		}
		
		void OnTriggerEnter2D(Collider2D other)
		{
			if((m_collisionMask.value & 1 << other.gameObject.layer) > 0)
			{
				Rigidbody2D rig = Util.FindComponent<Rigidbody2D>(other.gameObject);
				if(rig != null)
				{
					victims.Add(rig);
				}		
				finishBoost = false;
			}
		}
	}
}
