/*
 * Shows the parachute sprite chosen in UserData as an index into _ParachuteSprites. It hides that
 * sprite and the _Palito renderer while the runner is caught and shows both again otherwise.
 */
using UnityEngine;
using Runner;
public class ParachuteSelectedScript : MonoBehaviour 
{
	[SerializeField]
	private Sprite[] _ParachuteSprites;
	
	[SerializeField]
	private SpriteRenderer _Palito;
	
	private SpriteRenderer spr;
	
	void Awake()
	{
		spr = GetComponent<SpriteRenderer>();
		spr.sprite = _ParachuteSprites[UserData.GetParachuteSelected()];
	}
	void Update()
	{
	    if(Runner.Game.Instance.Catched && spr.enabled && _Palito.enabled)
		{
			spr.enabled = false;
			_Palito.enabled = false;
		}
		else if(!Runner.Game.Instance.Catched && !spr.enabled && !_Palito.enabled)
		{
			spr.enabled = true;
			_Palito.enabled = true;
		}
	}
}
