/*
 * Parallax scrolling. Each frame, Background measures how far its target (the main camera by
 * default) moved since the last frame. It then moves every BackgroundLayer by that offset, scaled
 * per axis by the layer's MovementScale. With no target it follows its own position instead. The
 * whole object is destroyed once it is more than 50 units behind the character on x.
 */
using UnityEngine;
using System;

[Serializable]
public class BackgroundLayer
{
	[SerializeField]
	private Vector3 m_movementScale;
	[SerializeField]
	private Transform m_object;
	
	public BackgroundLayer(Transform obj, Vector3 scale)
	{
		m_movementScale = scale;
		m_object = obj;
	}
	
	public Vector3 MovementScale {
		get { return m_movementScale; }
		set { m_movementScale = value; }
	}
	
	public Transform Object {
		get { return m_object; }
		set { m_object = value; }
	}
	
	public void Move(Vector3 offset)
	{
		var scaledOffset = offset;
		// This is a component-wise product: an offset of (2,1,0) with a scale of (0.5,0,0) moves
		// the layer by (1,0,0).
		scaledOffset.Scale(MovementScale);
		Object.transform.position += scaledOffset;
	}
}

public class Background : MonoBehaviour 
{
	[SerializeField]
	private Transform m_target;
	
	[SerializeField]
	private BackgroundLayer [] m_layers;
	
	private Vector3 m_dtPosition;
	
	public Transform Target {
		get { return m_target; }
		set { m_target = value; }
	}
	
	void Awake()
	{
		m_dtPosition = transform.position;
		
		
	}
	
	void Start()
	{
		if(Target == null)
		{
			Target = Camera.main.transform;
		}
		
		// Resetting to the target's position keeps the first Update from moving the layers by the
		// gap between this object and the target.
		m_dtPosition = Target.position;
	}
	
	void Update () 
	{
		if(Target == null)
		{
			var offset = transform.position - m_dtPosition;
			foreach(BackgroundLayer bl in m_layers)
				bl.Move(offset);
			
			m_dtPosition = transform.position;
		}
		else
		{
			var offset = Target.position - m_dtPosition;
			foreach(BackgroundLayer bl in m_layers)
				bl.Move(offset);

			m_dtPosition = Target.position;
		}
		
		if(transform.position.x < Runner.Game.Instance.character.transform.position.x - 50)
		{
			Destroy(gameObject);
		}	
	}
}
