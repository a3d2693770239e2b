using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary> Control camera with touch controls.
/// </summary>

[RequireComponent(typeof(Camera))]
public class CameraMotion : MonoBehaviour 
{
	#region TouchInstance
	private class TouchInstance 
	{
		public Vector3 screen;
		public Vector3 world;
		public int touchId;
		public float time;
		public float elapsed;

		public TouchInstance(Vector3 screen, Vector3 world,int touchId,float time,float elapsed)
		{
			this.screen = screen;
			this.world = world;
			this.touchId = touchId;
			this.elapsed = elapsed;
			this.time = time;
		}
	}
	#endregion

	#region Inspector
	/// <summary> Move camera.
	/// </summary>
	[SerializeField]
	private bool m_move;
	public bool Move
	{
		get{return m_move;}
		set{m_move = value;}
	}

	private bool stoppedOneMomentInStone;

	private bool stoppedOneMomentInPlatform;

	/// <summary> Left botton border.
	/// </summary>
	[SerializeField]
	private Transform m_blBorder;

	/// <summary> Right top border.
	/// </summary>
	[SerializeField]
	private Transform m_trBorder;

	/// <summary> Freeze x axis move.
	/// </summary>
	[SerializeField]
	private bool m_freezeX;
	public bool FreezeX
	{
		get{return m_freezeX;}
		set{m_freezeX = value;}
	}

	/// <summary> Freeze y axis move.
	/// </summary>
	[SerializeField]
	private bool m_freezeY;
	public bool FreezeY
	{
		get{return m_freezeY;}
		set{m_freezeY = value;}
	}

	/// <summary> Freeze z axis move.
	/// </summary>
	[SerializeField]
	private bool m_freezeZ;
	public bool FreezeZ
	{
		get{return m_freezeZ;}
		set{m_freezeZ = value;}
	}

	/// <summary> Enable touch pad camera controls (mouse or touch).
	/// </summary>
	[SerializeField]
	private bool m_touchEnabled;	
	public bool TouchEnabled
	{
		get{return m_touchEnabled;}
		set{m_touchEnabled = value;}
	}

	/// <summary> Touch senstibility.
	/// </summary>
	[Range(0f,1f)]
	[SerializeField]
	private float m_touchSensitivity;
	public float TouchSensitivity
	{
		get{return m_touchSensitivity;}
		set{m_touchSensitivity = value;}
	}
	
	/// <summary> Enable zoom using the scroll wheel
	/// </summary>
	[SerializeField]
	private bool m_zoom;
	public bool Zoom
	{
		get{return m_zoom;}
		set{m_zoom = value;}
	}

	/// <summary> Min zoom.
	/// </summary>
	[SerializeField]
	private float m_minZoom;
	public float ZoomMin
	{
		get{return m_minZoom;}
		set{m_minZoom = value;}
	}

	/// <summary> Max zoom.
	/// </summary>
	[SerializeField]
	private float m_maxZoom;
	public float ZoomMax
	{
		get{return m_maxZoom;}
		set{m_maxZoom = value;}
	}

	/// <summary> Zoom senstibility.
	/// </summary>
	[Range(0f,1f)]
	[SerializeField]
	private float m_zoomSensibility;
	public float ZoomSensibility
	{
		get{return m_zoomSensibility;}
		set{m_zoomSensibility = value;}
	}

	/// <summary> Point in screen to display or follow the target.
	/// </summary>
	[SerializeField]
	private Vector3 m_anchor;

	/// <summary> Transform camera to track.
	/// </summary>
	[SerializeField]
	private Transform m_target;
	public Transform Target
	{
		set{m_target = value;}
		get{return m_target;}
	}

	/// <summary> Flag to track the target.
	/// </summary>
	[SerializeField]
	private bool m_track;
	public bool Track
	{
		get
		{
			if (Target == null)
			{
				return false;
			}
			else if (Dragging)
			{
				return false;
			}

			return m_track;
		}
		set
		{
			if (value)
			{
				if (Target != null)
				{
					m_track = value;
				}
			} else {
				m_track = value;
			}
		}
	}

	/// <summary> Speed to track the target.
	/// </summary>
	[SerializeField]
	private float m_trackSpeed;
	public float TrackSpeed
	{
		get{return m_trackSpeed;}
		set{m_trackSpeed = value;}
	}

	[SerializeField]
	private float velocityWhileScaleRock;

	[SerializeField]
	private float velocityWhileScalePlatform;

	/// <summary> Inertia multiply.
	/// </summary>
	[Range(0,64)]
	[SerializeField]
	private float m_inertiaPower;
	#endregion
	
	#region Properties
	/// <summary> Check if touch is moving.
	/// </summary>
	private bool m_touchMoving;

	/// <summary> Check if it's dragging.
	/// </summary>
	private bool m_dragging;
	public bool Dragging
	{
		get{return m_dragging;}
	}

	/// <summary> Inertia move.
	/// </summary>
	private Vector3 m_inertia;

	/// <summary> Camera link to game object.
	/// </summary>
	private Camera m_camera;

	/// <summary> List of touch.
	/// </summary>
	private List<TouchInstance> m_touches;
	#endregion

	#region Unity_Callback
	private void Awake()
	{
		// initialize
		m_dragging = false;
		m_touchMoving = false;
		m_inertia = Vector3.zero;
		m_touches = new List<TouchInstance>();
		m_camera = GetComponent<Camera>();
	}

	private void Start()
	{
		Target = Runner.Game.Instance.character.transform;
	}

	private void Update()
	{
		if (TouchEnabled)
		{
			foreach (Touch _touch in Input.touches)
			{
				if (_touch.phase == TouchPhase.Began)
				{
					OnPointerDown(_touch.position,_touch.fingerId);
				}
				else if (_touch.phase == TouchPhase.Ended)
				{
					OnPointerUp(_touch.position,_touch.fingerId);
				}
				else if (_touch.phase == TouchPhase.Moved || _touch.phase == TouchPhase.Stationary)
				{
					OnPointerMove(_touch.position,_touch.fingerId);
				}
			}
#if UNITY_EDITOR
				if (Input.GetMouseButtonDown(0))
				{
					OnPointerDown(Input.mousePosition,0);
				}
				else if (Input.GetMouseButtonUp(0))
				{
					OnPointerUp(Input.mousePosition,0);
				}
				else if (Input.GetMouseButton(0))
				{
					OnPointerMove(Input.mousePosition,0);
				}
#endif
		}
	}

	private void FixedUpdate()
	{
		if (Move)
		{
			Vector3 _offset = transform.position;
			
			if (Track)
			{
				// smooth tracking
				if (Target != null)
				{
					Vector3 _clamp = Target.position + m_anchor;
					Vector3 _position = Vector3.Lerp(transform.position,_clamp,TrackSpeed * Time.fixedDeltaTime);
					_position = FreezeAxis(_position,_offset);
					_position = Clamp(_position);
					transform.position = _position; 
				}
			}
			else if (HasInertia() && !Dragging)
			{
				// apply inertia
				Vector3 _position = transform.position + m_inertia;
				m_inertia *= m_inertiaPower * Time.fixedDeltaTime;
				_position = FreezeAxis(_position,_offset);
				_position = Clamp(_position);
				transform.position = _position;
			}
			
			// touch moving
			if (m_touchMoving)
			{
				UpdatePointerMove();
			}
		}else{
			if(stoppedOneMomentInStone){
				transform.Translate(new Vector3(transform.position.x - Target.transform.position.x,0f,0f) * Time.fixedDeltaTime * velocityWhileScaleRock);
			}else if(stoppedOneMomentInPlatform){
				transform.Translate(new Vector3(transform.position.x - Target.transform.position.x,0f,0f) * Time.fixedDeltaTime * velocityWhileScalePlatform);
			}
		}
	}
	#endregion

	#region Events
	private void OnPointerDown(Vector3 position, int touchId)
	{
		Vector3 _world = m_camera.ScreenToWorldPoint(position);
		m_touches.Add(new TouchInstance(position,_world,touchId,Time.time,0f));
	}

	private void OnPointerUp(Vector3 position, int touchId)
	{
		// check if not touching left buttons
		List<TouchInstance> _finds = m_touches.FindAll(x => x.touchId != touchId);
		if (_finds.Count <= 0)
		{
			// apply inertia
			m_inertia = CalculateInertia();
		}
		
		// remove
		m_touches.RemoveAll(x => x.touchId == touchId);

		// reset
		m_dragging = false;
		m_touchMoving = false;
	}

	private void OnPointerMove(Vector3 position, int touchId)
	{
		Vector3 _world = m_camera.ScreenToWorldPoint(position);
		TouchInstance _previous = m_touches.FindLast(x => x.touchId == touchId);
		if (_previous == null) return;
		TouchInstance _sample = new TouchInstance(position,_world,touchId,Time.time,Time.time-_previous.time);
		m_touches.Add(_sample);
		m_touchMoving = true;
	}
	#endregion

	#region Move
	private void UpdatePointerMove()
	{
		if (m_touches.Count < 2) return;

		TouchInstance _current = m_touches[m_touches.Count-1];
		List<TouchInstance> _finds = m_touches.FindAll(x => x.touchId == _current.touchId);
		if (_finds.Count < 2) return;

		TouchInstance _previous = _finds[_finds.Count-2];
		TouchInstance _other = m_touches.FindLast(x => x.touchId != _current.touchId);
		if (_other != null)
		{
			if (Zoom)
			{
				// zoom
				float _originalDis = (_other.world - _previous.world).magnitude;
				float _currentDis = (_other.world - _current.world).magnitude;
				if (m_camera != null)
				{
					float _zoom = m_camera.orthographicSize;
					_zoom += (_originalDis - _currentDis) * ZoomSensibility;
					_zoom = Mathf.Clamp(_zoom,m_minZoom,m_maxZoom);
					_zoom = Clamp(_zoom);
					m_camera.orthographicSize = _zoom;
					transform.position = Clamp(transform.position);
				}
			}
		} else if (Move){
			// move
			Vector3 _amount = (_previous.world - _current.world);
			Vector3 _position = transform.position + _amount*TouchSensitivity;
			_position = FreezeAxis(_position,transform.position);
			_position = Clamp(_position);
			transform.position = _position;

			if (!m_dragging)
			{
				m_dragging = true;
			}
		}
	}
	#endregion

	#region Methods
	private Vector3 FreezeAxis(Vector3 position, Vector3 clamp)
	{
		if (FreezeX) position.x = clamp.x;
		if (FreezeY) position.y = clamp.y;
		if (FreezeZ) position.z = clamp.z;
		return position;
	}

	private Vector3 Clamp(Vector3 position)
	{
		// clamp position outside maximum and minimum borders
		if (m_camera == null) return position;
		if (m_trBorder == null || m_blBorder == null) return position;
		Vector3 _screen = m_camera.WorldToScreenPoint(position);
		Vector3 _blScreen = m_camera.WorldToScreenPoint(m_blBorder.transform.position);
		Vector3 _trScreen = m_camera.WorldToScreenPoint(m_trBorder.transform.position);
		Rect _bounduary = new Rect(_blScreen.x,_blScreen.y,_trScreen.x - _blScreen.x,_trScreen.y -_blScreen.y);
		Vector2 _size = Vector2.zero;
		_size.x = m_camera.pixelWidth;
		_size.y = m_camera.pixelHeight;
		Rect _frustum = new Rect(_screen.x-_size.x*0.5f,_screen.y-_size.y*0.5f,_size.x,_size.y);
		if (!_bounduary.Contains(new Vector2(_frustum.xMin,_frustum.yMin)) || 
			!_bounduary.Contains(new Vector2(_frustum.xMin,_frustum.yMax)) ||
			!_bounduary.Contains(new Vector2(_frustum.xMax,_frustum.yMax)) ||
			!_bounduary.Contains(new Vector2(_frustum.xMax,_frustum.yMin))){
			if (_bounduary.width < _frustum.width || _bounduary.height < _frustum.height)
			{
				if (_bounduary.width < _frustum.width)
				{
					_screen.x = _bounduary.xMin + _frustum.width*0.5f;
				}
				if (_bounduary.height < _frustum.height)
				{
					_screen.y = _bounduary.yMin + _frustum.height*0.5f;
				}
			}
			else 
			{
				_screen.x = Mathf.Clamp(_screen.x,_bounduary.xMin + _frustum.width*0.5f,_bounduary.xMax - _frustum.width*0.5f);
				_screen.y = Mathf.Clamp(_screen.y,_bounduary.yMin + _frustum.height*0.5f,_bounduary.yMax - _frustum.height*0.5f);
			}
		}
		_screen = m_camera.ScreenToWorldPoint(_screen);
		return _screen;
	}

	private float Clamp(float zoom)
	{
		// clamp zoom outside maximum and minimum borders
		if (m_camera == null) return zoom;
		if (m_trBorder == null || m_blBorder == null) return zoom;
		float _zoom = m_camera.orthographicSize;
		m_camera.orthographicSize = zoom;
		Vector3 _screen = m_camera.WorldToScreenPoint(transform.position);
		Vector3 _blScreen = m_camera.WorldToScreenPoint(m_blBorder.transform.position);
		Vector3 _trScreen = m_camera.WorldToScreenPoint(m_trBorder.transform.position);
		Rect _boundary = new Rect(_blScreen.x,_blScreen.y,_trScreen.x - _blScreen.x,_trScreen.y -_blScreen.y);
		Vector2 _size = Vector2.zero;
		_size.x = m_camera.pixelWidth;
		_size.y = m_camera.pixelHeight;
		Rect _frustum = new Rect(_screen.x-_size.x*0.5f,_screen.y-_size.y*0.5f,_size.x,_size.y);
		float result = zoom;
		if (_boundary.width < _frustum.width || _boundary.height < _frustum.height)
		{
			if (_boundary.width < _frustum.width && _boundary.height < _frustum.height)
			{
				float _resultWidth = _boundary.width/_frustum.width;
				float _resultHeight = _boundary.height/_frustum.height;
				result = _resultWidth < _resultHeight ? _resultWidth : _resultHeight;
				result = m_camera.orthographicSize * result;
			}else{
				if (_boundary.width < _frustum.width)
				{
					result = _boundary.width/_frustum.width;
					result = m_camera.orthographicSize * result;
				}
				if (_boundary.height < _frustum.height)
				{
					result = _boundary.height/_frustum.height;
					result = m_camera.orthographicSize * result;
				}
			}
		}
		m_camera.orthographicSize = _zoom;
		return result;
	}

	private Vector3 CalculateInertia()
	{
		Vector3 _result = Vector3.zero;
		for (int i = 0; i < m_touches.Count-1; i++)
		{
			Vector3 _sum = m_touches[i].world - m_touches[i+1].world;
			_sum *= Mathf.Pow(1+-Mathf.Clamp01(m_touches[i+1].elapsed - m_touches[i].elapsed),2);
			_result += _sum;
		}
		_result /= m_touches.Count;
		return _result;
	}

	private bool HasInertia()
	{
		if (m_inertia.magnitude > Single.Epsilon)
		{
			return true;
		}
		return false;
	}
	#endregion

	public void setStoppedOneMomentInStone(bool s){
		stoppedOneMomentInStone = s;
	}

	public void setStoppedOneMomentInPlatform(bool s){
		stoppedOneMomentInPlatform = s;
	}
	
}
