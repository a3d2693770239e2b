using UnityEngine;
using Runner;
using Character2DController;

namespace Runner
{
	[RequireComponent(typeof(Animator))]
	[RequireComponent(typeof(Rigidbody2D))]
	[RequireComponent(typeof(Jump))]
	[RequireComponent(typeof(Slide))]
	[RequireComponent(typeof(Crouch))]
	[RequireComponent(typeof(Run))]
	
	public class Character : MonoBehaviour 
	{
		#region Inspector
		[SerializeField]
		private float rockTimePenalty;

		[SerializeField]
		private float woodBoxTimePenalty;

		[SerializeField]
		private float barrelTimePenalty;


		//==========================================================================

		[SerializeField] protected OnlyGroundChecker m_OnlygroundChecker;

		/// <summary> Normalized direction for the character
		/// </summary>
		[SerializeField] protected Vector2 m_movementDirection; 
		
		/// <summary> Direction of flick to Jump
		/// </summary>
		[SerializeField] protected Vector2 m_jumpFlick;			
		
		/// <summary> Direction of flick to Crouch
		/// </summary>
		[SerializeField] protected Vector2 m_crouchFlick;		
		
		/// <summary> Direction of flick to Whip
		/// </summary>
		[SerializeField] protected Vector2 m_whipFlick;		

		/// <summary>
		/// Layers that the touch can't be interprated as action
		/// </summary>
		[SerializeField] protected LayerMask m_touchExclusion;	

		/// <summary>
		/// Ground checker for touching the ground
		/// </summary>
		[SerializeField] protected GroundChecker m_groundChecker;

		[SerializeField]
		private Collider2D bodyCollider;

		[SerializeField]
		private GameObject _StaffPrefab;
		#endregion

		#region Properties
		private float tripSlowdown;

		private int JumpTutorialCount;

		public bool IsMummySlowed
		{
			get { return isMummySlowed; }
			set { isMummySlowed = value; }
		}
		private bool isMummySlowed;

		public bool IsMagnet
		{
			get { return isMagnet; }
			set { isMagnet = value; }
		}
		private bool isMagnet;

		public bool _TripOver
		{
			get{return tripOver;}
			set{tripOver = value;}
		}
		private bool goDown;
		
		private bool tripOver;
		
		private bool groundFix;
		
		private bool isScaling;
		
		private bool animationScaleRun;
		
		private bool parachuteActive;

		public bool IsScaling
		{
			get{return isScaling;}
			set{isScaling = value;}
		}

		public bool AnimationScaleRun
		{
			get{return animationScaleRun;}
			set{animationScaleRun = value;}
		}

		public bool ParachuteActive
		{
			get{return parachuteActive;}
			set{parachuteActive = value;}
		}
		
		public bool isDowned { get { return m_crouch.isRunning | m_slide.isRunning; } }
		public bool isGrounded { get 
			{ 
				if (m_jump.isRunning) return false; 
				if (m_groundChecker.isColliding == false) return false;
				
				return true; 
			} } 


		protected bool m_action;	

		protected bool m_touchEnabled;
		public bool TouchEnabled
		{
			get{return m_touchEnabled;}
			set{m_touchEnabled = value;}
		}

		public float TimerExitTrip
		{
			get{return timerExitTrip;}
			set{timerExitTrip = value;}
		}

		public float TimerBarrel
		{
			get{return timerBarrel;}
			set{timerBarrel = value;}
		}
		#endregion

		/// <summary>
		/// Last touch beginning position
		/// </summary>
		protected Vector2 m_touchAction;

		protected Slide m_slide;
		protected Jump m_jump;
		protected Crouch m_crouch;
		protected Run m_run;
		private UnderObstacleChecker underObstacleChecker;

		protected Animator m_animator;
		public Animator animator { get { return m_animator; } }
		
		public Vector2 velocity 
		{ 
			get 
			{ 
				return rigidbody2D != null ? rigidbody2D.velocity : Vector2.zero; 
			} 
			set 
			{ 
				if (rigidbody2D != null) rigidbody2D.velocity = value;
			} 
		}

		public Slide SlideScript { get { return m_slide;} }
		public Run RunScript { get { return m_run;} }
		public Vector2 movementDirection { get { return m_movementDirection;} set { m_movementDirection = value; } }

		private float timerExitTrip;

		private float timerBarrel;

		private float timerDeactivePlatform = 0;

		private float timerMagnet;

		private float timerSlide;

		#region Touch Handling
		private void Awake()
		{
			m_touchEnabled = true;
			m_action = true;
			m_touchAction = Vector2.zero;
		}
		#endregion

		#region Unity Callbacks

		private void Start()
		{
			m_animator = GetComponent<Animator>();
			m_slide = GetComponent<Slide>();
			m_jump = GetComponent<Jump>();
			m_crouch = GetComponent<Crouch>();
			m_run = GetComponent<Run>();
			underObstacleChecker = GetComponentInChildren<UnderObstacleChecker>();

			if (m_groundChecker == null)
			{
				Debug.LogError("Character has no Ground Checker, assign one !");
			}
			
			Run(movementDirection);
		}
        private bool dragSlide;

		private bool JumpAction;



		private void Update()
		{

			if (TouchEnabled)
			{
				// all touch events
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
					else if (_touch.phase == TouchPhase.Canceled)
					{
						OnPointerUp(_touch.position,_touch.fingerId);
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
			animator.SetFloat("Horizontal Velocity",velocity.x);
			animator.SetFloat("Vertical Velocity",velocity.y);
			animator.SetBool("Grounded",groundFix);
			animator.SetBool("OnlyGrounded", m_OnlygroundChecker.isColliding);
			animator.SetBool("Crouch",isDowned);
			animator.SetBool("Jump Action", JumpAction);
			animator.SetBool("Drag Slide", dragSlide);
			animator.SetBool("Parachute", parachuteActive);
		}

		private void FixedUpdate()
		{
			checkTripOver();
			checkGroundFix();
			checkPlatforms();
			checkIsMagnet();
            if (dragSlide)
            {
                if (timerSlide >= 0.5f)
                {

                    dragSlide = false;
                    timerSlide = 0;
                }
                else
                {
                    timerSlide += Time.fixedDeltaTime;
                }
            }

			if(isScaling){
				parachuteActive = false;
			}

		}

		private void checkPlatforms(){
			if(!goDown){
				checkUpPlatform();
			}else if(!parachuteActive){
				checkDownPlatform();
			}
		}

		private void checkGroundFix(){
			if(velocity.y != 0 && m_groundChecker.isColliding){
				groundFix = false;
			}else{
				groundFix = m_groundChecker.isColliding;
			}
		}

		private void checkIsMagnet(){
			if(isMagnet){
				if(timerMagnet >= MyStore.instance.FindMagnetUpgrades().DuringTime){
					isMagnet = false;
					timerMagnet = 0;
					Game.Instance.DeactiveEffect ("Magnet");
				}else{
					timerMagnet += Time.deltaTime;
				}
			}
		}
		#endregion

		private void checkUpPlatform(){
			if (rigidbody2D.velocity.y > 0.1){
				// IGNORE COLLISION IN LAYERS: 8 (Personagem) AND 17 (UpPlatform)
				Physics2D.IgnoreLayerCollision(8, 17, true);
			}else if(Physics2D.GetIgnoreLayerCollision(8, 17)){
				Physics2D.IgnoreLayerCollision(8, 17, false);
			}
		}

		private void checkDownPlatform(){
			if(timerDeactivePlatform >= 0.3f){
				goDown = false;
				timerDeactivePlatform = 0;
				Physics2D.IgnoreLayerCollision(8, 17, false);
			}else{
				if(Physics2D.GetIgnoreLayerCollision(8, 17) == false){
					Physics2D.IgnoreLayerCollision(8, 17, true);
				}
				timerDeactivePlatform += Time.deltaTime;
			}
		}

		private void checkTripOver()
		{
			if (tripOver && rigidbody2D != null)
			{
				Vector2 _velocity = rigidbody2D.velocity;
				if (Mathf.Abs(_velocity.x) > rockTimePenalty)
				{
					if ((_velocity.x-tripSlowdown)*Mathf.Sign(rigidbody2D.velocity.x) >= 0){
						_velocity.x = (_velocity.x-tripSlowdown)*Mathf.Sign(rigidbody2D.velocity.x);
						tripSlowdown = tripSlowdown + .3f;
					}
				}
				else 
				{
					_velocity.x = 0f;
				}
				if (rigidbody2D.velocity != _velocity)
				{
					rigidbody2D.velocity = _velocity;
				}
				if(timerExitTrip <= 3){
					timerExitTrip += Time.fixedDeltaTime;
				}else{
					timerExitTrip = 0;
					tripOver = false;
					tripSlowdown = 0;
				}
			}
		}

		#region Touch Handling
		protected virtual void OnPointerDown(Vector2 position, int fingerId)
		{
			  if (Overlap(position,(int)m_touchExclusion) == false)
			  {
				m_touchAction = position;
			  }


        }

		protected virtual void OnPointerUp(Vector2 position, int touchId)
		{
			if(parachuteActive){
				parachuteActive = false;
				if(UserData.GetTutorialState() == true && UserData.TutorialStep == TutorialStep.ParachuteTutorial)
				{
					Game.Instance.TutorialHandler.ParachuteOnTutorial();
				}
			}

			if(m_action && m_touchAction != Vector2.zero && !UserData.GetPauseState() == true && !Game.Instance.Catched)
			{
				if ((position - m_touchAction).y <= m_crouchFlick.y && rigidbody2D.velocity.x > 0.1)
				{
					if(!tripOver){
						if(transform.position.y < 2f){
							Slide(transform.right);
							m_action = false;
						}else if(transform.position.y >= 2f){
							goDown = true;
						}
						m_action = false;
					}
				}
			}

			m_touchAction = Vector2.zero;
			m_action = true;
		}

		protected virtual void OnPointerMove(Vector2 position, int touchId)
		{
			if (m_action && m_touchAction != Vector2.zero && !UserData.GetPauseState() == true && !Game.Instance.Catched)
			{
				Vector2 _drag = position - m_touchAction;
				if (_drag.y >= m_jumpFlick.y)
				{
					if(!tripOver){
						if(m_action){
							Jump(transform.up);
							m_action = false;
						}
					}
				}
				else if (_drag.y <= m_crouchFlick.y && rigidbody2D.velocity.x > 0.1)
				{
					if(!tripOver){
						if(transform.position.y < 2f){
							Slide(transform.right);
							m_action = false;
						}else if(transform.position.y >= 2f){
							goDown = true;
						}
						m_action = false;
					}
				}
			}

			if (m_touchAction != Vector2.zero && !UserData.GetPauseState() == true && !tripOver)
			{
				if (velocity.y < -2f && !AnimationScaleRun && !isScaling && m_OnlygroundChecker.isColliding == false && goDown == false)
				{
					parachuteActive = true;
					UseParachute();
				}
			}

        }

		#endregion
		
		#region Actions
		public virtual void Jump(Vector2 direction)
		{
			if(groundFix || m_groundChecker.isColliding){
				if(underObstacleChecker.getCanJump() && !isScaling){
					Stand();
					JumpAction = true;
					SoundManager.Instance.Play("jumpsound");
					UserData.SetJumps(UserData.GetJumps()+1);
					m_run.Move(movementDirection);
					m_jump.Leap(direction);

					//Tutorial
					if(UserData.GetTutorialState() == true && UserData.TutorialStep == TutorialStep.JumpTutorial)
					{
						Game.Instance.TutorialHandler.JumpOnTutorial();
					}
				}
			}
		}

		public virtual void Slide(Vector2 direction)
		{
			if (m_groundChecker.isColliding && !isScaling && !dragSlide)
			{
				if (m_crouch.isRunning) m_crouch.Stop();
				
				SoundManager.Instance.Play("slidesound");
				m_slide.Move(direction);
                dragSlide = true;

				//Tutorial
				if(UserData.GetTutorialState() == true && UserData.TutorialStep == TutorialStep.SlideTutorial)
				{
					Game.Instance.TutorialHandler.SlideOnTutorial();
				}
			}
		}

		private void FinishJump(){
			JumpAction = false;
		}
		
		public virtual void Crouch(Vector2 direction)
		{
			if (m_slide.isRunning) m_slide.Stop();
			m_crouch.Move(direction);
		}
		
		public virtual void Stand()
		{
			if (m_slide.isRunning) { m_slide.Stop(); }
			if (m_crouch.isRunning) { m_crouch.Stop(); }
			m_run.Step(transform.forward);
		}
		
		public virtual void Run(Vector2 direction)
		{
			m_run.Move(direction);
		}
		#endregion

		private void UseParachute(){
			Vector2 _velocity = rigidbody2D.velocity;
			if(Mathf.Abs(_velocity.y) > MyStore.instance.FindParachuteUpgrades().ImproveFactor){
				_velocity.y = MyStore.instance.FindParachuteUpgrades().ImproveFactor * Mathf.Sign(rigidbody2D.velocity.y);
			}
			if (rigidbody2D.velocity != _velocity)
			{
				rigidbody2D.velocity = _velocity;
			}

		}

		public void InstanceAndLaunchStaff(){

			GameObject _staff = Instantiate(_StaffPrefab, transform.position, Quaternion.identity) as GameObject;
			Physics2D.IgnoreCollision(_staff.collider2D, Game.Instance.CharacterBody);
			Physics2D.IgnoreCollision(_staff.collider2D, Game.Instance.CharacterFeet);

		}

		public void GroundBeforeTripOver()
		{
			timerExitTrip = 0;
			tripOver = false;
			tripSlowdown = 0;
		}

		public void ClashOnDie()
		{
			Game.Instance.FreezeCharacterAndSetFrictionDie (.1f);
		}

		#region Methods
		protected virtual bool Overlap(Vector2 point, int layerMask)
		{
			bool _isOverlaping = false;
			foreach (Camera _camera in Camera.allCameras)
			{
				Vector3 _point = _camera.ScreenToWorldPoint(point);
				Collider2D _collider = Physics2D.OverlapPoint(_point,layerMask);
				if (_collider != null)
				{
					_isOverlaping = true;
					break;
				}
			}
			return _isOverlaping;
		}

		public virtual void TripOver(bool trip)
		{
			if (trip == true && tripOver == false && !isScaling)
            {
				animator.SetTrigger("Strip Over");
                tripOver = trip;
            }
			else if(trip == false)
			{
				tripOver = trip;
			}
        }
		#endregion

		private void ScalingAnimationFinish(){
			animationScaleRun = true;
		}

        public void SetIsSlide(bool s){
            dragSlide = s;
            timerSlide = 0;
        }

        public bool GetIsSlide()
        {
            return dragSlide;
        }

		private int coinCount;
		
		public void CollectCoin(int value)
		{
			coinCount += value;
		}
		
		public int CoinsCollected()
		{
			return coinCount;
		}
	}
}
