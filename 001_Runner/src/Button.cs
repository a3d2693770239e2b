/*
 * Turns Unity mouse callbacks into Click, ClickDown and ClickMove events that carry a pointer
 * position, routing each message through a virtual *_Inherit hook so subclasses can change the
 * behaviour. ClickDown fires on press and sets m_pressed. ClickMove and Click fire only while
 * m_pressed is set. A touch ending clears the flag through OnPointerUp.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class Button : MonoBehaviour
{
	public delegate void ClickHandler(Button button, Vector3 pointer);
	public event ClickHandler Click;
	public event ClickHandler ClickDown;
	public event ClickHandler ClickMove;
	
	protected bool m_pressed;
	/// <summary>
	/// Every pointer handler checks this first; when it is false, presses, drags and releases are
	/// ignored and m_pressed keeps its value.
	/// </summary>
	[SerializeField] protected bool _enabled = true;
	
	public bool _Enabled
	{
		set { _enabled = value; }
		get { return _enabled; }
	}
	
	void Awake()
	{
		Awake_Inherit();
	}
	
	void Start()
	{
		Start_Inherit();
	}
	
	void Update()
	{
		Update_Inherit();
	}
	
	/// <summary>
	/// Each of these setters replaces all existing handlers with the single given one rather than
	/// adding to them.
	/// </summary>
	public void setClickDown(ClickHandler evt)
	{
		ClickDown = null;
		ClickDown += evt;
	}
	
	public void setClickMove(ClickHandler evt)
	{
		ClickMove = null;
		ClickMove += evt;
	}
	
	public void setClick(ClickHandler evt)
	{
		Click = null;
		Click += evt;
	}
	
	void OnMouseDown()
	{
		OnMouseDown_Inherit();
	}
	
	void OnMouseDrag()
	{
		OnMouseDrag_Inherit();
	}
	
	void OnMouseUp()
	{
		OnMouseUp_Inherit();
	}
	
	protected virtual void Awake_Inherit()
	{
		m_pressed = false;
	}
	
	protected virtual void Start_Inherit()
	{
	}
	
	protected virtual void Update_Inherit()
	{
		// Any touch ending this frame, wherever it is on screen, cancels the press through
		// OnPointerUp.
		foreach (Touch touch in Input.touches)
		{
			if (touch.phase == TouchPhase.Ended)
			{
				Vector3 pos = Vector3.zero;
				pos.x = touch.position.x;
				pos.y = touch.position.y;
				OnPointerUp(pos);
			}
		}
	}
	
	protected virtual void OnMouseDown_Inherit()
	{
		if (!_enabled) return;
		
		m_pressed = true;
		Vector3 pointer = CalculatePointer();
		
		if (ClickDown != null) ClickDown(this, pointer);
	}
	
	protected virtual void OnMouseDrag_Inherit()
	{
		if (!_enabled) return;
			
		if (m_pressed)
		{
			Vector3 pointer = CalculatePointer();
			
			if (ClickMove != null) ClickMove(this, pointer);
		}
	}
	
	protected virtual void OnMouseUp_Inherit()
	{
		if (!_enabled) return;
		
		if (m_pressed)
		{
			Vector3 pointer = CalculatePointer();
			
			if (Click != null) Click(this, pointer);
		}
		
		// Cleared even when no press was recorded, so each release ends the gesture.
		m_pressed = false;
	}
	
	protected virtual void OnPointerUp(Vector3 position)
	{
		if (!_enabled) return;

		m_pressed = false;
	}
	
	/// <summary>
	/// Picks the touch whose screen position is nearest this transform's x and y; because of &lt;=,
	/// a tie goes to the later touch. With no touches, as with plain mouse input, it returns
	/// Vector3.zero.
	/// </summary>
	protected virtual Vector3 CalculatePointer()
	{
		Vector3 pointer = Vector3.zero;
		
		float min = System.Single.MaxValue;
		foreach (Touch touch in Input.touches)
		{
			Vector2 position = Vector2.zero;
			position.x = this.transform.position.x;
			position.y = this.transform.position.y;
			
			Vector2 offset = touch.position - position;
			float distance = offset.magnitude;
			if (distance <= min)
			{
				pointer.x = touch.position.x;
				pointer.y = touch.position.y;
				min = distance;
			}
		}
		return pointer;
	}
}
