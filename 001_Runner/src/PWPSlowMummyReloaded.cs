/*
 * A power-up that slows the pursuer held in Game.Instance.Mummy. A masked layer entering the
 * trigger flags the character as slowed, counts the pickup, plays a sound, spawns a glow and
 * detaches the parent object from its own parent. FixedUpdate then applies the slow once. After
 * FactorTime seconds from the store's slow-mummy upgrade, it restores the speed and destroys the
 * parent. _FinishBoost starts true, so nothing runs before pickup.
 */
using UnityEngine;
using Runner;

public class PWPSlowMummyReloaded : MonoBehaviour 
{
	
	[SerializeField]
	private GameObject _Brightness;
	
	[SerializeField]
	private Vector2 _MaxVelocityToRest;
	
	[SerializeField]
	private LayerMask _CollisionMask;
	
	private float _RealTime;
	
	private bool _AplicatedVelocity;
	
	private bool _FinishBoost = true;
	
	private CucoReloaded _TempMummy;
	
	void FixedUpdate () 
	{	

		if(_TempMummy!=null && !_FinishBoost)
		{
			// _RealTime counts fixed steps from the pickup and is zeroed only in the restore
			// branch below.
			_RealTime+= Time.fixedDeltaTime;
			if(_RealTime < MyStore.instance.FindSlowMummyUpgrades().FactorTime && !_AplicatedVelocity)
			{
				var velocity = _TempMummy.gameObject.rigidbody2D.velocity;
				_TempMummy.RestVelocity(_MaxVelocityToRest);
				_TempMummy.SumDistanceToCharacter(new Vector2(5,0));
				// Lowers the pursuer's x speed by FactorVelocity now, e.g. 8 with FactorVelocity 3
				// gives 5; the same amount is given back when it ends.
				velocity.x -= MyStore.instance.FindSlowMummyUpgrades().FactorVelocity;
				if(_TempMummy.gameObject.rigidbody2D.velocity != velocity)
				{
					_TempMummy.gameObject.rigidbody2D.velocity = velocity;
				}
				_AplicatedVelocity = true;
			}
			else if(_RealTime >= MyStore.instance.FindSlowMummyUpgrades().FactorTime && _AplicatedVelocity)
			{
				// Setting _FinishBoost sends the next step into the restore branch.
				_FinishBoost = true;
				_AplicatedVelocity = false;
			}
		}
		else if(_FinishBoost  && Runner.Game.Instance.Mummy != null)
		{
			_RealTime = 0;
			if(_TempMummy != null)
			{
				// FactorVelocity is added back on x to match the earlier subtraction, and
				// SumVelocity takes the same vector that RestVelocity took.
				_TempMummy.gameObject.rigidbody2D.velocity += new Vector2(MyStore.instance.FindSlowMummyUpgrades().FactorVelocity,0);
				Runner.Game.Instance.character.IsMummySlowed = false;
				_TempMummy.SumVelocity(_MaxVelocityToRest);
				_TempMummy = null;
				Runner.Game.Instance.DeactiveEffect("Mummy");
				DeletePWP();
			}
		}
	}
	
	void OnTriggerEnter2D(Collider2D other)
	{
		if((_CollisionMask.value & 1<<other.gameObject.layer) > 0)
		{	
			Runner.Game.Instance.character.IsMummySlowed = true;
			UserData.SetPwps((UserData.GetPwps()+1));
			SoundManager.Instance.Play("pwpsound");
			_FinishBoost = false;
			
			_TempMummy = Runner.Game.Instance.Mummy.GetComponent<CucoReloaded>();
			
			Instantiate(_Brightness,new Vector3(transform.position.x + 1,transform.position.y,_Brightness.transform.position.z),Quaternion.identity);
			Runner.Game.Instance.ActiveEffect("Mummy");
			transform.parent.gameObject.transform.parent = null;
		}
	}
	
	void OnTriggerExit2D(Collider2D other)
	{
		 
		if((_CollisionMask.value & 1<<other.gameObject.layer) > 0)
		{
			// Only the sprite is hidden on exit. The object stays alive so FixedUpdate can finish
			// the slow.
			GetComponent<SpriteRenderer>().enabled = false;
		}
		
	}
	private void DeletePWP()
	{
		Destroy(transform.parent.gameObject);
	}
}
