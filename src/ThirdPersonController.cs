/*
 * Drives the locally owned player character. Each frame, Update reads joystick or keyboard input,
 * turns it into a camera-relative heading and speed, applies gravity, moves the
 * CharacterController and picks an animation from _characterState. Trigger callbacks track an
 * attack target among Animal-layer colliders, and start eating when the character stands idle on a
 * Ragdoll-layer body. An attack runs from AttackON until its clip ends and deals damage once
 * partway through. A meal fills eat up to eatmax, then Hunting restores hunger and health. Upgrade
 * levels are read from PlayerPrefs, health and hunger are saved there on pause or quit, and other
 * components talk to it mostly through SendMessage.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class ThirdPersonController : MonoBehaviour
{
	/// <summary>
	/// When set, switching to running sends Enabled_Run to the main camera.
	/// </summary>
	public bool tutorial_flag;

	public string wolf_Texture;

	public float damage;

	public float hp;

	public float hpmax;

	/// <summary>
	/// Fullness on a 0 to 1000 scale, where 1000 is full; Hunting adds to it, capped at 1000, and
	/// lower values cut run speed by up to 2.
	/// </summary>
	public float hungry;

	/// <summary>
	/// Progress of the current meal; it grows by eat_spped per second and the meal completes at
	/// eatmax, so 100 at 10 per second takes ten seconds.
	/// </summary>
	public float eat;

	public float eatmax;

	public float eat_spped;

	private GameObject eat_blood;

	private Collider eat_animal;

	public float stamina;

	public float staminaMax;

	public float staminaTime;

	private float staminaStart;

	private float staminaEnd;

	private bool staminaStartFlag;

	private bool staminaEndFlag;

	private float staminaEndDelay;

	private GUIText day;

	private GUITexture life_bar;

	private GUITexture hungry_bar;

	public AnimationClip idleAnimation;

	public AnimationClip walkAnimation;

	public AnimationClip runAnimation;

	public AnimationClip jumpPoseAnimation;

	public AnimationClip deathAnimation;

	public AnimationClip attackAnimation;

	public AnimationClip attackAnimation_2;

	public AnimationClip eatAnimation;

	public AnimationClip howlAnimation;

	public float walkMaxAnimationSpeed;

	public float runMaxAnimationSpeed;

	public float attackAnimationSpeed;

	private Animation _animation;

	public GameObject ragdoll;

	public GameObject attackEffect;

	public GameObject attackEffect2;

	/// <summary>
	/// Divisor that places the hit within the first attack clip: the hit lands when clip time
	/// reaches length / attack_time, so 2 means halfway.
	/// </summary>
	public float attack_time;

	public float attack_time_2;

	public Transform attack_position;

	/// <summary>
	/// Armed by AttackON and cleared once the hit point passes, so each swing deals damage at most
	/// once.
	/// </summary>
	private bool attackEffect_flag;

	/// <summary>
	/// The current attack target chosen by the trigger callbacks; null when none is in reach.
	/// </summary>
	private Collider attackAnimal;

	private bool attackAnimal_flag;

	/// <summary>
	/// Root objects of Animal-layer colliders inside the trigger, held without duplicates.
	/// </summary>
	private ArrayList attackAnimals;

	private bool attack_flag;

	public GameObject BloodEffect;

	public GameObject BloodEffect2;

	public GameObject FloatingText;

	public GameObject HealEffect;

	public CharacterState _characterState;

	public float walkSpeed;

	public float runSpeed;

	public float inAirControlAcceleration;

	public float jumpHeight;

	public float gravity;

	public float speedSmoothing;

	public float rotateSpeed;

	public bool canJump;

	private float jumpRepeatTime;

	private float jumpTimeout;

	private float groundedTimeout;

	private Vector3 moveDirection;

	private float verticalSpeed;

	private float moveSpeed;

	private CollisionFlags collisionFlags;

	private bool jumping;

	private bool jumpingReachedApex;

	private float lastJumpButtonTime;

	private float lastJumpTime;

	private float lastJumpStartHeight;

	private Vector3 inAirVelocity;

	private float lastGroundedTime;

	public bool isControllable;

	private UIJoystick NGUI_Joystic;

	private bool eat_enable;

	private float v;

	private float h;

	private int animal;

	private int level_attack;

	private int level_defence;

	private int level_attack_speed;

	private int level_strength;

	private Transform cameraTransform;

	private bool run_walk_flag;

	private PlayerSound sound;

	public int attack_animation_cur;

	private bool catch_animal_flag;

	public GameObject catch_animal;

	public float water_splash_speed;

	private bool water_splash_flag;

	private int mission;

	private bool network_flag;

	private int select_animal;

	/// <summary>
	/// Seconds counted toward the next regeneration tick; it only counts while hp is below hpmax.
	/// </summary>
	private float autoHP_deltaTime;

	private float autoHp_Time;

	private float autoHP;

	private int game_type;

	private PhotonView _PhotonView;

	public ThirdPersonController()
	{
		damage = 3f;
		hp = 100f;
		hpmax = 100f;
		hungry = 1000f;
		eatmax = 100f;
		eat_spped = 10f;
		stamina = 100f;
		staminaMax = 100f;
		staminaEndDelay = 3f;
		walkMaxAnimationSpeed = 0.75f;
		runMaxAnimationSpeed = 1f;
		attackAnimationSpeed = 1f;
		attack_time = 2f;
		attack_time_2 = 2f;
		attackAnimals = new ArrayList();
		walkSpeed = 2f;
		runSpeed = 6f;
		inAirControlAcceleration = 3f;
		jumpHeight = 0.5f;
		gravity = 20f;
		speedSmoothing = 10f;
		rotateSpeed = 500f;
		canJump = true;
		jumpRepeatTime = 0.05f;
		jumpTimeout = 0.15f;
		groundedTimeout = 0.25f;
		moveDirection = Vector3.zero;
		lastJumpButtonTime = -10f;
		lastJumpTime = -1f;
		inAirVelocity = Vector3.zero;
		isControllable = true;
		autoHp_Time = 10f;
		autoHP = 1f;
	}

	public virtual void Awake()
	{
		float panLevel = 0.8f;
		_PhotonView = (PhotonView)GetComponent(typeof(PhotonView));
		// In this scene the component removes itself before any other setup, leaving network_flag
		// false.
		if (Application.loadedLevelName == "Life Of Black Tiger Scene Animals")
		{
			UnityEngine.Object.Destroy(this);
			return;
		}
		network_flag = true;
		if (Application.loadedLevelName == "Life Of Black Tiger Scene Water")
		{
			water_splash_flag = true;
		}
		// GAME_TYPE 1 takes the mission number from OPEN_MISSION instead of MISSION;
		// Check_Catch_Animal uses the mission number.
		mission = PlayerPrefs.GetInt("MISSION");
		game_type = PlayerPrefs.GetInt("GAME_TYPE");
		if (game_type == 1)
		{
			mission = PlayerPrefs.GetInt("OPEN_MISSION");
		}
		select_animal = PlayerPrefs.GetInt("SELECT_ANIMAL_CUR");
		sound = (PlayerSound)GetComponent(typeof(PlayerSound));
		Debug.Log("network_flag: " + network_flag);
		Debug.Log("GAME_TYPE: " + PlayerPrefs.GetInt("GAME_TYPE"));
		moveDirection = transform.TransformDirection(Vector3.forward);
		_animation = (Animation)GetComponent(typeof(Animation));
		// The joystick is looked up only off the OSX editor and only for the local owner;
		// UpdateSmoothedMovementDirection reads it on the same platforms, and Update runs only for
		// the local owner.
		if (Application.platform != RuntimePlatform.OSXEditor)
		{
			Debug.Log("ThirdPersonController ==============");
			if (_PhotonView.isMine)
			{
				NGUI_Joystic = (UIJoystick)GameObject.FindWithTag("NGUI_JOYSTICK").GetComponent("UIJoystick");
				GameObject.Find("Button Attack").SendMessageUpwards("SetTarget", gameObject, SendMessageOptions.DontRequireReceiver);
			}
		}
		// With detectCollisions off, other rigidbodies and controllers do not collide with this
		// one; its own Move still reports collisionFlags.
		if ((CharacterController)GetComponent(typeof(CharacterController)))
		{
			((CharacterController)GetComponent(typeof(CharacterController))).detectCollisions = false;
		}
		animal = PlayerPrefs.GetInt("PLAYER_ANIMAL");
		// SetStatus runs here so hp starts at the upgraded hpmax.
		SetStatus();
		cameraTransform = (Transform)GameObject.Find("Camera").GetComponent(typeof(Transform));
		// Movement directions are taken from the main camera's transform.
		cameraTransform = Camera.main.transform;
		if (_PhotonView.isMine)
		{
			sound.SetAudioPlay2(7, false, (int)panLevel);
		}
	}

	public virtual void Set_attackAnimationSpeed(float speed)
	{
		attackAnimationSpeed = speed;
	}

	/// <summary>
	/// Applies the saved upgrade levels on top of the current damage, attack speed and hpmax, so
	/// each further call raises the already raised values again. For example, damage 3 with attack
	/// level 10 gives 3 + 3 × 0.10 = 3.3.
	/// </summary>
	public virtual void SetStatus()
	{
		if (!isControllable)
		{
			return;
		}
		level_attack = PlayerPrefs.GetInt("STATUS_LEVEL_0");
		level_defence = PlayerPrefs.GetInt("STATUS_LEVEL_1");
		level_attack_speed = PlayerPrefs.GetInt("STATUS_LEVEL_2");
		level_strength = PlayerPrefs.GetInt("STATUS_LEVEL_3");
		Debug.Log("level_attack: " + level_attack);
		Debug.Log("level_defence: " + level_defence);
		damage += damage * (level_attack * 0.01f);
		// Other components on this object receive the raised damage through Set_Damage.
		gameObject.SendMessage("Set_Damage", damage, SendMessageOptions.DontRequireReceiver);
		Debug.Log("damage: " + damage);
		// Each attack-speed level adds 0.1 to clip speed, so level 5 plays attacks at 1.5.
		attackAnimationSpeed += level_attack_speed * 0.1f;
		PlayerControll_Send_AttackAnimationSpeed();
		// Each strength level adds 2%: strength 10 takes hpmax from 100 to 120.
		hpmax += hpmax * level_strength * 0.02f;
		if (level_attack < 0 || level_defence < 0 || level_attack_speed < 0 || level_strength < 0)
		{
			hpmax = 1f;
		}
		hp = hpmax;
	}

	public virtual void PlayerControll_Send_AttackAnimationSpeed()
	{
		gameObject.SendMessage("Set_Send_AttackAnimationSpeed", attackAnimationSpeed, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Updates moveDirection and moveSpeed only while grounded; in the air both keep their last
	/// values, so the character carries its heading and speed.
	/// </summary>
	public virtual void UpdateSmoothedMovementDirection()
	{
		bool grounded = IsGrounded();
		// Flattening the camera's forward onto the ground keeps movement horizontal whatever the
		// camera pitch; right is that vector turned 90 degrees about the vertical axis.
		Vector3 forward = cameraTransform.TransformDirection(Vector3.forward);
		forward.y = 0f;
		forward = forward.normalized;
		Vector3 right = new Vector3(forward.z, 0f, -forward.x);
		v = Input.GetAxisRaw("Vertical");
		h = Input.GetAxisRaw("Horizontal");
		// The on-screen joystick replaces keyboard input, but any axis the joystick leaves at zero
		// falls back to the keyboard.
		if (Application.platform != RuntimePlatform.OSXEditor)
		{
			v = NGUI_Joystic.position.y;
			h = NGUI_Joystic.position.x;
		}
		if (v == 0f)
		{
			v = Input.GetAxisRaw("Vertical");
		}
		if (h == 0f)
		{
			h = Input.GetAxisRaw("Horizontal");
		}
		Vector3 targetDirection = h * right + v * forward;
		if (grounded)
		{
			if (targetDirection != Vector3.zero)
			{
				// RotateTowards turns the heading by at most rotateSpeed × deltaTime radians per
				// frame, so the character swings round instead of snapping.
				moveDirection = Vector3.RotateTowards(moveDirection, targetDirection, rotateSpeed * Time.deltaTime, 0f);
				moveDirection = moveDirection.normalized;
				_characterState = CharacterState.Idle;
			}
			float curSmooth = speedSmoothing * Time.deltaTime;
			// Capped at 1 so that diagonal input is no faster than straight input before the walk
			// or run multiplier.
			float targetSpeed = Mathf.Min(targetDirection.magnitude, 1f);
			// Splash speed follows input only in the water scene, and only while the character is
			// at or below height 0.8.
			if (water_splash_flag)
			{
				water_splash_speed = targetSpeed;
				if (!(transform.position.y <= 0.8f))
				{
					water_splash_speed = 0f;
				}
			}
			else
			{
				water_splash_speed = 0f;
			}
			if (_characterState != CharacterState.Eating)
			{
				_characterState = CharacterState.Idle;
			}
			// While attacking, the character stands still and holds the Attack state.
			if (attack_flag)
			{
				targetSpeed = 0f;
				_characterState = CharacterState.Attack;
			}
			else if (stamina > 0f && (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift) || Input.touchCount > 1 || !(Mathf.Abs(v) + Mathf.Abs(h) <= 1f)))
			{
				// Running needs stamina plus a shift key, two touches, or |v| + |h| above 1, such
				// as a full diagonal. Hunger trims the multiplier: at hungry 500 it is 6 − (1 −
				// 0.5) × 2 = 5, and at 0 it is 4.
				targetSpeed *= runSpeed - (1f - hungry / 1000f) * 2f;
				_characterState = CharacterState.Running;
				if (tutorial_flag)
				{
					Camera.mainCamera.SendMessage("Enabled_Run", SendMessageOptions.DontRequireReceiver);
				}
			}
			else if (_characterState != CharacterState.Eating)
			{
				targetSpeed *= walkSpeed;
				_characterState = CharacterState.Walking;
			}
			// Eating overrides input so the character stays over the meal.
			if (_characterState == CharacterState.Eating)
			{
				targetSpeed = 0f;
			}
			// moveSpeed closes speedSmoothing × deltaTime of the gap each frame; at 10 and 0.02
			// seconds that is a fifth per frame.
			moveSpeed = Mathf.Lerp(moveSpeed, targetSpeed, curSmooth);
		}
	}

	/// <summary>
	/// Sends DidJumpReachApex once per jump when upward speed runs out. Downward speed accumulates
	/// only while airborne and is zeroed on the ground, which is judged by the previous Move's
	/// collision flags.
	/// </summary>
	public virtual void ApplyGravity()
	{
		if (isControllable)
		{
			if (jumping && !jumpingReachedApex && verticalSpeed <= 0f)
			{
				jumpingReachedApex = true;
				SendMessage("DidJumpReachApex", SendMessageOptions.DontRequireReceiver);
			}
			if (IsGrounded())
			{
				verticalSpeed = 0f;
			}
			else
			{
				verticalSpeed -= gravity * Time.deltaTime;
			}
		}
	}

	/// <summary>
	/// Launch speed that reaches targetJumpHeight under gravity, from v² = 2gh: height 0.5 and
	/// gravity 20 give about 4.47.
	/// </summary>
	public virtual float CalculateJumpVerticalSpeed(float targetJumpHeight)
	{
		return Mathf.Sqrt(2f * targetJumpHeight * gravity);
	}

	public virtual void DidJump()
	{
	}

	/// <summary>
	/// Runs only for a controllable character whose PhotonView is owned locally.
	/// </summary>
	public virtual void Update()
	{
		if (!isControllable)
		{
			return;
		}
		if (!_PhotonView.isMine)
		{
			return;
		}
		if (Input.GetButtonDown("Fire3"))
		{
			AttackON();
		}
		// The order matters: direction and gravity first, then one Move, whose collision flags
		// decide IsGrounded for the next frame's smoothing and gravity.
		UpdateSmoothedMovementDirection();
		ApplyGravity();
		// Horizontal motion, vertical speed and in-air velocity are all per second, and are scaled
		// down to this frame.
		Vector3 movement = moveDirection * moveSpeed + new Vector3(0f, verticalSpeed, 0f) + inAirVelocity;
		movement *= Time.deltaTime;
		CharacterController characterController = (CharacterController)GetComponent(typeof(CharacterController));
		if (characterController)
		{
			collisionFlags = characterController.Move(movement);
		}
		if (_animation)
		{
			if (_characterState == CharacterState.Attack)
			{
				// Both clips get the upgraded speed, so whichever attack was picked plays at
				// attackAnimationSpeed.
				_animation[attackAnimation.name].speed = attackAnimationSpeed;
				_animation[attackAnimation_2.name].speed = attackAnimationSpeed;
				// Hit point: once the playing clip passes length / attack_time (or attack_time_2),
				// the character turns to the target and damage goes out once. With a 1.2-second
				// clip and attack_time 2, the hit lands at 0.6 seconds of clip time.
				if (attackEffect_flag && ((attack_animation_cur == 0 && animation[attackAnimation.name].time >= animation[attackAnimation.name].length / attack_time) || (attack_animation_cur == 1 && !(animation[attackAnimation_2.name].time < animation[attackAnimation_2.name].length / attack_time_2))))
				{
					if (attackAnimal)
					{
						moveDirection = attackAnimal.transform.position - transform.position;
						moveDirection.y = 0f;
					}
					attackEffect_flag = false;
					if (attackAnimal_flag && attackAnimal)
					{
						// Sent through SendMessage, so every component on this object that has
						// Send_Damage, this one included, handles the hit.
						gameObject.SendMessage("Send_Damage", attackAnimal.gameObject);
					}
				}
				// The attack ends when the chosen clip reaches its length or the Animation stops
				// playing.
				if ((attack_animation_cur == 0 && animation[attackAnimation.name].time >= animation[attackAnimation.name].length) || !_animation.isPlaying || (attack_animation_cur == 1 && animation[attackAnimation_2.name].time >= animation[attackAnimation_2.name].length) || !_animation.isPlaying)
				{
					AttackOFF();
				}
			}
			else if (_characterState == CharacterState.Eating && eat_enable)
			{
				eat += eat_spped * Time.deltaTime;
				// Sent to the meal's root on every frame of eating.
				eat_animal.transform.root.SendMessage("Set_Time_Destroy", SendMessageOptions.DontRequireReceiver);
				if (!(eat < eatmax))
				{
					// The meal is destroyed last, so a meal that kills (mission 28) leaves the player dead.
					GameObject eaten = eat_animal.transform.root.gameObject;
					Hunting(eat_animal);
					TriggerExit();
					_characterState = CharacterState.Idle;
					eaten.SendMessage("Start_Destroy", SendMessageOptions.DontRequireReceiver);
				}
			}
			else if (!(characterController.velocity.sqrMagnitude >= 0.1f))
			{
				// Below 0.1 squared speed (about 0.32 units per second) the character counts as
				// idle, whatever state the input chose.
				_animation.CrossFade(idleAnimation.name);
				_characterState = CharacterState.Idle;
			}
			else if (_characterState == CharacterState.Running)
			{
				// Animation speed follows actual velocity, capped so the clip never plays faster
				// than runMaxAnimationSpeed.
				_animation[runAnimation.name].speed = Mathf.Clamp(characterController.velocity.magnitude, 0f, runMaxAnimationSpeed);
				_animation.CrossFade(runAnimation.name);
			}
			else if (_characterState == CharacterState.Walking)
			{
				_animation[walkAnimation.name].speed = Mathf.Clamp(characterController.velocity.magnitude, 0f, walkMaxAnimationSpeed);
				_animation.CrossFade(walkAnimation.name);
			}
		}
		if (IsGrounded())
		{
			if (moveDirection == Vector3.zero)
			{
				transform.TransformDirection(Vector3.forward);
			}
			// Facing follows moveDirection only while grounded.
			transform.rotation = Quaternion.LookRotation(moveDirection);
		}
		// Regeneration ticks from here, so it only advances on frames that pass the early returns
		// above.
		Set_AutoHP();
	}

	/// <summary>
	/// Spawns the effect for attack 0 or 1 at attack_position; any other value spawns nothing.
	/// </summary>
	public virtual void Attack_Effect(int attack)
	{
		if (attack == 0)
		{
			UnityEngine.Object.Instantiate(attackEffect, attack_position.position, attack_position.rotation);
		}
		else if (attack == 1)
		{
			UnityEngine.Object.Instantiate(attackEffect2, attack_position.position, attack_position.rotation);
		}
	}

	public virtual void Send_Damage(GameObject target)
	{
		// Damage is truncated to an integer, so 3.3 deals 3.
		target.SendMessage("Damage", (int)damage);
	}

	public virtual void OnControllerColliderHit(ControllerColliderHit hit)
	{
		if (!(hit.moveDirection.y <= 0.01f))
		{
		}
	}

	public virtual float GetSpeed()
	{
		return moveSpeed;
	}

	public virtual bool IsGrounded()
	{
		// Reflects the most recent Move; it does not change between Moves.
		return (collisionFlags & CollisionFlags.Below) != 0;
	}

	public virtual Vector3 GetDirection()
	{
		return moveDirection;
	}

	public virtual bool IsGroundedWithTimeout()
	{
		return lastGroundedTime + groundedTimeout > Time.time;
	}

	public virtual void Reset()
	{
		// Unity calls Reset when the component is added or reset in the editor.
		gameObject.tag = "Player";
	}

	public virtual void Blood()
	{
		// Both blood effects appear 1.5 units above the object's origin.
		UnityEngine.Object.Instantiate(BloodEffect, transform.position + Vector3.up * 1.5f, transform.rotation);
		UnityEngine.Object.Instantiate(BloodEffect2, transform.position + Vector3.up * 1.5f, transform.rotation);
	}

	/// <summary>
	/// Ignored once control is lost, which also keeps a dead character dead. Defence cuts each hit
	/// by 1% per level, so 10 damage at defence 20 takes 8 off hp. hp is then kept within 0 to
	/// hpmax.
	/// </summary>
	public virtual void Damage(float damage)
	{
		Debug.Log("isControllable: " + isControllable);
		if (isControllable)
		{
			Debug.Log("Damage: " + damage);
			Blood();
			damage -= damage * (level_defence * 0.01f);
			if (!(damage > 0f))
			{
				damage *= 0.1f;
			}
			hp -= damage;
			if (!(hp <= hpmax))
			{
				hp = hpmax;
			}
			if (!(hp > 0f))
			{
				hp = 0f;
			}
			// Reaching 0 ends control, counts the death in PlayerPrefs and tells other components
			// through Set_Death.
			if (hp <= 0f)
			{
				Debug.Log("Death========================================");
				isControllable = false;
				PlayerPrefs.SetInt("DEATH_COUNT", PlayerPrefs.GetInt("DEATH_COUNT") + 1);
				_characterState = CharacterState.Death;
				_animation.CrossFade(deathAnimation.name);
				gameObject.SendMessage("Set_Death", SendMessageOptions.DontRequireReceiver);
				sound.SetAudioPlay2(6, false, 0);
			}
		}
	}

	/// <summary>
	/// Saves state when pausing; CheckTime runs on both pause and resume.
	/// </summary>
	public virtual void OnApplicationPause(bool pause)
	{
		if (pause)
		{
			EndTime();
		}
		CheckTime();
	}

	public virtual void OnApplicationQuit()
	{
		EndTime();
	}

	/// <summary>
	/// Saves the clock's day of year and hour, together with hp and hunger truncated to ints.
	/// </summary>
	public virtual void EndTime()
	{
		DateTime now = System.DateTime.Now;
		PlayerPrefs.SetInt("DayOfYear", now.DayOfYear);
		PlayerPrefs.SetInt("DATETIME_HOUR", now.Hour);
		PlayerPrefs.SetInt("PLAYER_LIFE", (int)hp);
		PlayerPrefs.SetInt("PLAYER_HUNGRY", (int)hungry);
	}

	public virtual void CheckTime()
	{
	}

	/// <summary>
	/// Rewards a finished meal by the exact name of the prey's root object, with bigger animals
	/// filling more. Any other name adds no hunger, but every call still heals 10 up to hpmax.
	/// </summary>
	public virtual void Hunting(Collider other)
	{
		string preyName = other.transform.root.name;
		if (preyName == "Chicken" || preyName == "Chicken_Black" || preyName == "Chicken_BW" || preyName == "Chicken_TwoTone" || preyName == "Chicken_WHITE")
		{
			hungry += 15f;
		}
		else if (preyName == "Rabbit_Brown" || preyName == "Rabbit_White")
		{
			hungry += 30f;
		}
		else if (preyName == "Boar")
		{
			hungry += 45f;
		}
		else if (preyName == "Sheep")
		{
			hungry += 60f;
		}
		else if (preyName == "Stag")
		{
			hungry += 75f;
		}
		else if (preyName == "Horse")
		{
			hungry += 90f;
		}
		else if (preyName == "Cow")
		{
			hungry += 90f;
		}
		if (!(hungry <= 1000f))
		{
			hungry = 1000f;
		}
		hp += 10f;
		if (!(hp <= hpmax))
		{
			hp = hpmax;
		}
	}

	public virtual void Init_Date()
	{
		// Zeroes the saved time and life keys, including those EndTime writes.
		PlayerPrefs.SetInt("DATETIME_HOUR", 0);
		PlayerPrefs.SetInt("DayOfYear", 0);
		PlayerPrefs.SetInt("WOLF_LIFE", 0);
		PlayerPrefs.SetInt("PLAYER_LIFE", 0);
		PlayerPrefs.SetInt("PLAYER_HUNGRY", 0);
	}

	public virtual void Set_GameUI()
	{
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		// Takes the first Animal-layer collider whose root is not tagged OurWolf as the target; an
		// existing target is kept.
		if (LayerMask.LayerToName(other.gameObject.layer) == "Animal" && other.transform.root.tag != "OurWolf" && !attackAnimal_flag && attackAnimal == null)
		{
			attackAnimal_flag = true;
			attackAnimal = other;
		}
	}

	public virtual void OnTriggerStay(Collider other)
	{
		// Every physics frame, records each animal in reach and fills an empty target slot.
		if (LayerMask.LayerToName(other.gameObject.layer) == "Animal" && other.transform.root.tag != "OurWolf")
		{
			Add_AttackAnimals(other.transform.root.gameObject);
			if (!attackAnimal_flag && attackAnimal == null)
			{
				attackAnimal_flag = true;
				attackAnimal = other;
			}
			else
			{
				// A live animal in reach interrupts any meal in progress.
				if (attackAnimal_flag && eat_enable)
				{
					TriggerExit();
				}
				// Covers a target destroyed while inside the trigger, whose reference now compares
				// equal to null, by clearing the flag and the reference together.
				if (attackAnimal_flag && attackAnimal == null)
				{
					_TriggerExit();
				}
			}
		}
		// A ragdoll that can still be eaten is on layer Ragdoll; standing idle at it, with no live
		// animal in reach, starts or resumes eating it.
		else if (_characterState == CharacterState.Idle && attackAnimal == null && LayerMask.LayerToName(other.gameObject.layer) == "Ragdoll")
		{
			eat_enable = true;
			eat_animal = other;
			_characterState = CharacterState.Eating;
			_animation.CrossFade(eatAnimation.name);
			if (BloodEffect2)
			{
				BloodEffect2.SetActive(true);
			}
		}
	}

	public virtual void Remove_AttackAnimals(GameObject obj)
	{
		if (attackAnimals.Contains(obj))
		{
			attackAnimals.Remove(obj);
		}
	}

	public virtual void Add_AttackAnimals(GameObject obj)
	{
		if (!attackAnimals.Contains(obj))
		{
			attackAnimals.Add(obj);
		}
	}

	public virtual void OnTriggerExit(Collider other)
	{
		// Any Animal-layer collider that leaves clears the target, even if it was not the target;
		// leaving the meal's collider ends eating.
		if (LayerMask.LayerToName(other.gameObject.layer) == "Animal")
		{
			Remove_AttackAnimals(other.transform.root.gameObject);
			attackAnimal_flag = false;
			attackAnimal = null;
		}
		else if (eat_enable && other == eat_animal)
		{
			TriggerExit();
		}
	}

	/// <summary>
	/// Abandons the meal: progress returns to 0, so coming back starts it over. The sound also
	/// stops, the camera gets EndZoom and the blood effect is hidden.
	/// </summary>
	public virtual void TriggerExit()
	{
		if (eat_enable)
		{
			eat_enable = false;
			eat_animal = null;
			eat = 0f;
			if (sound)
			{
				sound.AudioStop();
			}
			Camera.main.SendMessage("EndZoom", SendMessageOptions.DontRequireReceiver);
			if (BloodEffect2)
			{
				BloodEffect2.SetActive(false);
			}
		}
	}

	public virtual void _TriggerExit()
	{
		attackAnimal_flag = false;
		attackAnimal = null;
	}

	/// <summary>
	/// Picks up the meal being eaten if its body has a CatchPoint, returning true only then.
	/// catch_animal_flag is private and set only here, so later calls return false.
	/// </summary>
	public virtual bool Check_Catch_Animal()
	{
		bool caught;
		if (catch_animal_flag)
		{
			caught = false;
		}
		else if (eat_enable)
		{
			CatchPoint catchPoint = (CatchPoint)eat_animal.transform.root.gameObject.GetComponentInChildren(typeof(CatchPoint));
			if (!catchPoint)
			{
				caught = false;
			}
			else
			{
				Component[] rigidbodies = eat_animal.transform.root.gameObject.GetComponentsInChildren(typeof(Rigidbody));
				int i = 0;
				while (i < rigidbodies.Length)
				{
					// Moving every body part to Ragdoll_No_Eat keeps OnTriggerStay's Ragdoll
					// branch from starting to eat the carried body again.
					rigidbodies[i].gameObject.layer = LayerMask.NameToLayer("Ragdoll_No_Eat");
					i++;
				}
				HingeJoint hingeJoint = (HingeJoint)GameObject.FindWithTag("Mouse").GetComponent(typeof(HingeJoint));
				// The joint on the object tagged Mouse is connected to the catch point's
				// rigidbody, so the body hangs from it.
				hingeJoint.connectedBody = (Rigidbody)catchPoint.gameObject.GetComponent(typeof(Rigidbody));
				catch_animal = eat_animal.transform.root.gameObject;
				catch_animal_flag = true;
				TriggerExit();
				// In missions 10, 11 and 17, a catch also retags the tigress object as Target.
				if (mission == 10 || mission == 11 || mission == 17)
				{
					GameObject tigress = GameObject.Find("Tigress_SittingIdle(Clone)");
					if (tigress)
					{
						tigress.tag = "Target";
					}
				}
				caught = true;
			}
		}
		else
		{
			caught = false;
		}
		return caught;
	}

	/// <summary>
	/// Starts a swing unless one is already running or the character is dead. The integer range (0,
	/// 2) excludes 2, so one of the two clips is picked at random, and one of six sounds plays.
	/// Update later deals the hit and calls AttackOFF.
	/// </summary>
	public virtual void AttackON()
	{
		float panLevel = 0.8f;
		Debug.Log("AttackON: " + attack_flag);
		Debug.Log("_characterState: " + _characterState);
		if (!attack_flag)
		{
			if (_characterState != CharacterState.Death)
			{
				attack_flag = true;
				attackEffect_flag = true;
				_characterState = CharacterState.Attack;
				attack_animation_cur = UnityEngine.Random.RandomRange(0, 2);
				if (attack_animation_cur == 0)
				{
					_animation.CrossFade(attackAnimation.name);
				}
				else if (attack_animation_cur == 1)
				{
					_animation.CrossFade(attackAnimation_2.name);
				}
				int sound_index = UnityEngine.Random.Range(0, 6);
				sound.SetAudioPlay2(sound_index, false, (int)panLevel);
			}
		}
	}

	public virtual void AttackOFF()
	{
		attack_flag = false;
		_characterState = CharacterState.Idle;
		if (sound)
		{
			sound.AudioStop();
		}
	}

	/// <summary>
	/// A positive heal refills hp completely and notifies the camera; a negative value is applied
	/// as damage of its size; zero does nothing.
	/// </summary>
	public virtual void Set_HP(float heal)
	{
		Debug.Log("heal: " + heal);
		if (!(heal <= 0f))
		{
			hp = hpmax;
		}
		else if (!(heal >= 0f))
		{
			Damage(-heal);
		}
		if (!(heal <= 0f))
		{
			Camera.mainCamera.SendMessage("Enabled_Eat", SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// Adds autoHP for every autoHp_Time seconds spent below hpmax, which is 1 hp per 10 seconds
	/// with the defaults, capped at hpmax.
	/// </summary>
	public virtual void Set_AutoHP()
	{
		if (isControllable)
		{
			if (_characterState != CharacterState.Death)
			{
				if (!(hp >= hpmax))
				{
					autoHP_deltaTime += Time.deltaTime;
					if (!(autoHP_deltaTime < autoHp_Time))
					{
						autoHP_deltaTime = 0f;
						hp += autoHP;
						if (!(hp <= hpmax))
						{
							hp = hpmax;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Revives the character: state, attack, control and full hp are restored and the target is
	/// cleared, while any meal in progress is left as it is.
	/// </summary>
	public virtual void Set_Init()
	{
		Debug.Log("Set_Init===================");
		_characterState = CharacterState.Idle;
		attack_flag = false;
		isControllable = true;
		_TriggerExit();
		hp = hpmax;
	}

	public virtual void Set_StateIDLE()
	{
	}

	public virtual void PlayHowl()
	{
	}

	/// <summary>
	/// Returns the signed horizontal angle in degrees from the character's forward to targetPos,
	/// positive to its right.
	/// </summary>
	public virtual float RotateTowardsPosition(Vector3 targetPos, float rotateSpeed)
	{
		Vector3 relative = transform.InverseTransformPoint(targetPos);
		return Mathf.Atan2(relative.x, relative.z) * Mathf.Rad2Deg;
	}

	public virtual void SetRun_Walk()
	{
		if (run_walk_flag)
		{
			run_walk_flag = false;
		}
		else
		{
			run_walk_flag = true;
		}
	}

	/// <summary>
	/// Turning control off stops Update, Damage, SetStatus and regeneration.
	/// </summary>
	public virtual void Set_isControllable(bool flag)
	{
		Debug.Log("Set_isControllable: " + flag);
		isControllable = flag;
	}

	public virtual void Set_tutorial_flag(bool flag)
	{
		tutorial_flag = flag;
	}

	public virtual void Set_Texture(string name)
	{
	}

	public virtual void Main()
	{
	}
}
