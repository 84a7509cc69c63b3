/*
 * Drives a small prey animal with a CharacterController. Each frame Update finds a target, hides
 * the skinned mesh beyond visible_distance, then turns CharacterState into a heading and speed,
 * applies gravity, moves, and picks an animation. State changes come from three sources: the Guard
 * and FreeWalk timers, threat checks against the target and wolves tagged "OurWolf" (which force
 * Running), and Damage, which can start the Death coroutine. IsGrounded reads the collision flags
 * of the previous Move, so grounded logic lags one frame behind the controller.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public enum CharacterState
{
    Idle = 0,
    Walking = 1,
    Trotting = 2,
    Running = 3,
    Jumping = 4,
    Guarding = 5,
    Death = 6,
    Attack = 7,
    Eating = 8,
    howl = 9,
}

[System.Serializable]
public enum MovementTransferOnJump
{
    None = 0,
    InitTransfer = 1,
    PermaTransfer = 2,
    PermaLocked = 3,
}

[System.Serializable]
[RequireComponent(typeof(CharacterController))]
public class Weak_Animal_AI : MonoBehaviour {
    public int type = 0;
    public float health = 1;
    public float HPmax = 1;
    public GameObject positionEffect;
    public GameObject FloatingText;
    public GameObject BloodEffect;
    public AnimationClip idleAnimation;
    public AnimationClip idleAnimation2;
    public AnimationClip walkAnimation;
    public AnimationClip runAnimation;
    public AnimationClip deathAnimation;
    public GameObject ragdoll;
    public float AnimationSpeed = 1.0f;
    public float runAnimationSpeed = 1.0f;

    private Animation _animation;
    /// <summary>
    /// Update, the timers, the threat checks and Damage all write this. Only Walking and Running
    /// give forward input, and only Idle, Guarding, Walking and Running select an animation.
    /// </summary>
    public CharacterState _characterState;
    public float visible_distance = 80.0f;

    public float walkSpeed = 2.0f;
    public float trotSpeed = 4.0f;
    public float runSpeed = 6.0f;
    public float inAirControlAcceleration = 3.0f;
    public float gravity = 20.0f;

    // speedSmoothing and rotateSpeed are used when under Typical Movement setting.
    public float speedSmoothing = 10.0f;
    public float rotateSpeed = 500.0f;

    public float trotAfterSeconds = 3.0f;

    /// <summary>
    /// Unit heading the controller moves and faces along; it starts as the spawn forward in Start
    /// and is then steered toward the input direction.
    /// </summary>
    private Vector3 moveDirection = Vector3.zero;
    private float verticalSpeed = 0.0f;
    private float moveSpeed = 0.0f;

    private CollisionFlags collisionFlags;

    private bool movingBack = false;
    private bool isMoving = false;
    private float walkTimeStart = 0.0f;

    /// <summary>
    /// Velocity built up from steering input while airborne; it is cleared at the end of each
    /// grounded Update.
    /// </summary>
    private Vector3 inAirVelocity = Vector3.zero;

    private bool isControllable = true;

    public float guardTime = 10.0f;
    public float guardTime_during = 3.0f; // wait some seconds for guard during

    /// <summary>
    /// Time of the last guard switch. Starting at 0 means the first Guarding can begin once
    /// Time.time reaches guardTime, 10 s by default.
    /// </summary>
    private float guardTime_Last = 0.0f;

    public float freeWalkTime = 10.0f;
    public float freeWalkTime_during = 3.0f;

    /// <summary>
    /// Starting at 10 with freeWalkTime 10 delays the first walk until Time.time reaches 20.
    /// </summary>
    private float freeWalkTime_Last = 10.0f;

    public Transform headPoint;
    public Transform[] raycastPoints;
    public LayerMask raycastMask;

    private int moveRotation = 0;   // 0:left :1:right
    /// <summary>
    /// Set on the first blocked raycast so moveRotation is rolled once per obstacle. This keeps the
    /// turn side stable until a frame with no hit clears it.
    /// </summary>
    private bool moveRotation_Flag = false;

    private Transform mTrans;

    private Transform target;
    public float maxRange = 10.0f;
    public float minRange = 3.0f;

    /// <summary>
    /// True while fleeing a threat. It is set by _CheckCarnivore and cleared in Running once the
    /// target is within 30 degrees of straight behind.
    /// </summary>
    private bool Carnivore_flag = false;

    private SkinnedMeshRenderer skin;

    private int game_type;
    private int animal_type;

    /// <summary>
    /// Collected once in Start, so wolves spawned later are not seen; destroyed ones are skipped by
    /// the test in CheckCarnivore_All.
    /// </summary>
    private GameObject[] wolfs;

    private int mission;

    public virtual void Start()
    {
        game_type = PlayerPrefs.GetInt("GAME_TYPE");
        mission = PlayerPrefs.GetInt("MISSION");
        moveDirection = transform.TransformDirection(Vector3.forward);
        _animation = GetComponent(typeof(Animation)) as Animation;
        _characterState = CharacterState.Idle;
        // Randomizes each animal's guard and walk durations by up to 2 s so a herd does not switch
        // state in step; for example, 3 becomes somewhere from 3 to 5.
        guardTime_during += Random.value * 2;
        freeWalkTime_during += Random.value * 2;
        mTrans = transform;
        skin = (SkinnedMeshRenderer)GetComponentInChildren(typeof(SkinnedMeshRenderer));
        wolfs = GameObject.FindGameObjectsWithTag("OurWolf");

        if (type == 0) // Rabbit
        {
            // The integer overload excludes the upper bound, so rabbits get variant 0 or 1 and
            // chickens 0 to 4. The value is kept so Death can pass the same texture name to the
            // ragdoll.
            animal_type = Random.RandomRange(0, 2);
            ((m)GetComponentInChildren(typeof(m))).ChangeTexture("Rabbit_" + animal_type);

        }
        else if (type == 5) // chicken
        {
            animal_type = Random.RandomRange(0, 5);
            ((m)GetComponentInChildren(typeof(m))).ChangeTexture("Chicken_Diffuse_" + animal_type);

        }
        // An early threat check against wolves, which can put the animal into Running before its
        // first Update.
        CheckCarnivore_All();
    }

    /// <summary>
    /// Alternates Idle and Walking: Idle lasting freeWalkTime turns into Walking for
    /// freeWalkTime_during. Any other state keeps restarting the timer, so a walk never begins
    /// right after fleeing or guarding.
    /// </summary>
    public virtual void FreeWalk()
    {
        if (_characterState == CharacterState.Idle)
        {
            if (Time.time >= freeWalkTime_Last + freeWalkTime)
            {
                _characterState = CharacterState.Walking;
                freeWalkTime_Last = Time.time;
            }
        }

        else if (_characterState == CharacterState.Walking)
        {
            if (Time.time >= freeWalkTime_Last + freeWalkTime_during)
            {
                _characterState = CharacterState.Idle;
                freeWalkTime_Last = Time.time;
            }
        }
        else
            freeWalkTime_Last = Time.time;
    }
    /// <summary>
    /// Same timer pattern as FreeWalk, for Idle and Guarding. It is called first each grounded
    /// frame, so when both timers are due Guard wins, and FreeWalk then sees Guarding and resets
    /// its own timer.
    /// </summary>
    public virtual void Guard()
    {
        if (_characterState == CharacterState.Idle)
        {
            if (Time.time >= guardTime_Last + guardTime)
            {
                _characterState = CharacterState.Guarding;
                guardTime_Last = Time.time;
            }
        }
        else if (_characterState == CharacterState.Guarding)
        {
            if (Time.time >= guardTime_Last + guardTime_during)
            {
                _characterState = CharacterState.Idle;
                guardTime_Last = Time.time;
            }
        }
        else
            guardTime_Last = Time.time;
    }

    /// <summary>
    /// Turns the current state into steering input (v forward, h sideways). When grounded it
    /// rotates moveDirection, runs the state timers and threat checks, and smooths moveSpeed; when
    /// airborne it only adds to inAirVelocity.
    /// </summary>
    public virtual void UpdateSmoothedMovementDirection()
    {
        bool Grounded = IsGrounded();

        // Forward vector relative to the target
        Vector3 forward = transform.TransformDirection(Vector3.forward);

        // Right vector relative to the target
        forward.y = 0;
        forward = forward.normalized;
        // Forward rotated 90 degrees clockwise about the vertical: forward (0,0,1) gives right
        // (1,0,0).
        Vector3 right = new Vector3(forward.z, 0, -forward.x);

        float v = 0;
        float h = 0;

        // Get movement
        if (_characterState == CharacterState.Walking)//walk
        {
            v = 0.5f;

            // A blocked walker turns at a fixed rate toward the side chosen in IsBlock; otherwise
            // a small random h makes the path wander.
            if (IsBlock())
            {
                if (moveRotation == 0)  // turn left
                {
                    h = -0.03f;
                }
                else    // turn right
                {
                    h = 0.03f;
                }
            }
            else
            {
                h = Random.Range(-0.02f, 0.02f);
            }
        }
        else if (_characterState == CharacterState.Running)
        {

            v = 1.0f;

            if (Carnivore_flag)
            {
                float angle = Angle();
                // Angle is 180 when the target is straight behind. For example, a target at local
                // (1,0,-1) gives 135, which is 45 off, so the animal keeps turning right with h
                // 0.5 until it faces away within 30 degrees.
                if (Mathf.Abs(angle - 180) > 30)
                {
                    h = 0.5f;

                }
                else
                {
                    Carnivore_flag = false;
                }
            }
            else if (IsBlock())
            {
                if (moveRotation == 0)  // turn left
                {
                    h = -0.3f;
                }
                else    // turn right
                {
                    h = 0.3f;
                }
            }
            else
            {

                h = Random.Range(-0.08f, 0.08f);
            }
        }
        if (v >= -0.2f)
            movingBack = false;
        else
            movingBack = true;

        bool prevMoving = isMoving;

        // In Walking and Running v is 0.5 or 1, so this is true; in other states both inputs are
        // 0.
        isMoving = Mathf.Abs(h) > 0.1f || Mathf.Abs(v) > 0.1f;

        // Target direction relative to the animal
        Vector3 targetDirection = h * right + v * forward;

        // Grounded controls
        if (Grounded)
        {
            // Calculate what direction do we want to rotate to
            if (targetDirection != Vector3.zero)
            {
                // Below 90% of walkSpeed the heading snaps to the input. Faster than that, it
                // turns at most rotateSpeed degrees per second, e.g. 500 × 0.02 s = 10 degrees per
                // frame.
                if (moveSpeed < walkSpeed * 0.9f && Grounded != false)
                    moveDirection = targetDirection.normalized;
                else
                {
                    moveDirection = Vector3.RotateTowards(moveDirection, targetDirection, rotateSpeed * Mathf.Deg2Rad * Time.deltaTime, 1000);
                    moveDirection = moveDirection.normalized;
                }
            }

            // Smooth the speed based on the current target direction
            float curSmooth = speedSmoothing * Time.deltaTime;

            // Choose target speed
            //* We want to support analog input but make sure you cant walk faster diagonally than just forward or sideways
            float targetSpeed = Mathf.Min(targetDirection.magnitude, 1.0f);

            Guard();
            FreeWalk();

            // The wolf scan runs only when the target is out of range. With no threat, Running
            // falls back to Idle, so a flight started by Damage lasts only while some threat stays
            // within range.
            if (!CheckCarnivore() && !CheckCarnivore_All())
            {
                if (_characterState == CharacterState.Running)
                {
                    _characterState = CharacterState.Idle;
                    targetSpeed *= walkSpeed;
                }
            }

            // targetSpeed is the input length clamped to 1, about 0.5 when walking and 1 when
            // running. Only Running is scaled to world speed here; Walking keeps the raw length.
            if (_characterState == CharacterState.Running)
                targetSpeed *= runSpeed;

            // Exponential approach: with speedSmoothing 10 and a 0.02 s frame, moveSpeed closes
            // 20% of the remaining gap each frame.
            moveSpeed = Mathf.Lerp(moveSpeed, targetSpeed, curSmooth);

            // Reset walk time start when we slow down
            if (moveSpeed < walkSpeed * 0.3f)
                walkTimeStart = Time.time;
        }
        // In air controls
        else
        {
            if (isMoving)
                inAirVelocity += targetDirection.normalized * Time.deltaTime * inAirControlAcceleration;
        }
    }


    /// <summary>
    /// Holds vertical speed at 0 while the last Move touched ground; otherwise it accelerates
    /// downward by gravity per second.
    /// </summary>
    public virtual void ApplyGravity()
    {
        if (IsGrounded())
            verticalSpeed = 0.0f;
        else
            verticalSpeed -= gravity * Time.deltaTime;
    }

    /// <summary>
    /// From v² = 2gh: height 2 with gravity 20 gives sqrt(80), about 8.94.
    /// </summary>
    public virtual float CalculateJumpVerticalSpeed(float targetJumpHeight)
    {
        // From the jump height and gravity we deduce the upwards speed 
        // for the character to reach at the apex.
        return Mathf.Sqrt(2 * targetJumpHeight * gravity);
    }

    /// <summary>
    /// Picks the object tagged "Target" in mission 33 and "Player" otherwise. If none exists it
    /// leaves target null, so Update keeps retrying.
    /// </summary>
    public virtual void SetTarget()
    {
        string tag = null;
        if (mission == 33)
            tag = "Target";
        else
            tag = "Player";

        GameObject go = GameObject.FindWithTag(tag);
        if (go)
        {
            target = go.GetComponent(typeof(Transform)) as Transform;
        }
    }

    public virtual void Update()
    {
        // Nothing else runs until SetTarget has found a target, so the threat checks and Angle
        // below always have one to read.
        if (target == null)
        {
            SetTarget();
            return;
        }
        // Beyond visible_distance the mesh is hidden. positionEffect is shown while the mesh is
        // hidden, or the reverse when this animal's own GameObject is tagged "Target".
        if ((mTrans.position - target.position).magnitude > visible_distance)
        {
            skin.enabled = false;
            if (positionEffect)
                positionEffect.SetActive(tag == "Target" ? skin.enabled : !skin.enabled);
        }
        else
        {
            skin.enabled = true;
            // Death has already destroyed positionEffect, so a dead animal does not toggle it.
            if (_characterState != CharacterState.Death)
            {
                if (positionEffect)
                {
                    if (tag == "Target")
                        positionEffect.SetActive(skin.enabled);
                    else
                        positionEffect.SetActive(!skin.enabled);
                }
            }
        }
        // Death sets this false, which stops movement and animation selection while the death
        // animation or ragdoll plays.
        if (!isControllable) return;

        UpdateSmoothedMovementDirection();

        // Apply gravity
        ApplyGravity();

        // Calculate actual motion
        Vector3 movement = moveDirection * moveSpeed + new Vector3(0, verticalSpeed, 0) + inAirVelocity;
        // Scaling the summed per-second velocities by the frame time turns them into this frame's
        // displacement for Move.
        movement *= Time.deltaTime;

        // Move the controller
        CharacterController controller = (CharacterController)GetComponent(typeof(CharacterController));
        // The stored flags feed IsGrounded for the rest of this frame and for the next one.
        collisionFlags = controller.Move(movement);
        

        if (_animation)
        {
            if (_characterState == CharacterState.Idle)
            {
                _animation.CrossFade(idleAnimation.name);
            }
            else if (_characterState == CharacterState.Guarding)
            {
                _animation.CrossFade(idleAnimation2.name);
            }
            else if (_characterState == CharacterState.Walking)
            {
                _animation.CrossFade(walkAnimation.name);
            }
            else if (_characterState == CharacterState.Running)
            {
                // The run clip speed is reapplied every frame, so changes to runAnimationSpeed
                // take effect.
                _animation[runAnimation.name].speed = runAnimationSpeed;
                _animation.CrossFade(runAnimation.name);
            }
        }

        // Set rotation to the move direction
        if (IsGrounded())
        {
            // A grounded animal faces its heading. In the air it faces the horizontal part of its
            // actual motion, and near-zero motion is skipped so LookRotation never gets a zero
            // vector.
            transform.rotation = Quaternion.LookRotation(moveDirection);
        }
        else
        {
            Vector3 xzMove = movement;
            xzMove.y = 0;
            if (xzMove.sqrMagnitude > 0.001f)
            {
                transform.rotation = Quaternion.LookRotation(xzMove);
            }
        }

        // IsGrounded now reads the flags from this frame's Move, so landing clears the air
        // velocity at once.
        if (IsGrounded())
        {
            inAirVelocity = Vector3.zero;
        }
    }

    public virtual float GetSpeed()
    {
        return moveSpeed;
    }

    public virtual bool IsGrounded()
    {
        return ((collisionFlags & CollisionFlags.Below) != 0);
    }

    /// <summary>
    /// Casts 10-unit rays forward from each raycastPoint against raycastMask and reports the first
    /// hit. A null array or no hit counts as unblocked and resets the turn choice.
    /// </summary>
    public virtual bool IsBlock()
    {
        if (raycastPoints != null)
        {
            foreach (Transform raycastPoint in raycastPoints)
            {
                Vector3 forward = raycastPoint.TransformDirection(Vector3.forward);


                if (Physics.Raycast(raycastPoint.position, forward, 10, raycastMask))
                {
                    if (moveRotation_Flag == false)
                    {
                        moveRotation_Flag = true;
                        moveRotation = Random.Range(0, 2);
                    }

                    return true;
                }

            }
        }

        moveRotation_Flag = false;
        return false;
    }
    public virtual bool CheckCarnivore()
    {
        // Tests the player or mission target; this is only reached after Update has found one.
        return _CheckCarnivore(target.position);
    }
    public virtual bool CheckCarnivore_All()
    {
        bool flag = false;
        foreach (GameObject wolf in wolfs)
        {
            if (wolf)
            {
                flag = _CheckCarnivore(wolf.transform.position);

                if (flag)
                    return true;
            }
        }

        return false;

    }

    /// <summary>
    /// Shared distance test that also switches the animal to fleeing on a hit. Inside minRange it
    /// always flees. Otherwise the range doubles while Guarding or Running, so with maxRange 10 a
    /// threat at 15 starts a flight only from those states, and keeps an ongoing one alive.
    /// </summary>
    public virtual bool _CheckCarnivore(Vector3 position)
    {
        Vector3 direction = mTrans.position - position;
        float distance = direction.magnitude;
        float _maxRange = maxRange;

        if (distance <= minRange)
        {
            Carnivore_flag = true;
            _characterState = CharacterState.Running;
            return true;
        }

        if (_characterState == CharacterState.Guarding || _characterState == CharacterState.Running)
            _maxRange *= 2;

        if (distance <= _maxRange)
        {


            Carnivore_flag = true;  // swich to run mode
            _characterState = CharacterState.Running;  // swich to run mode

            return true;
        }
        return false;

    }

    /// <summary>
    /// Bearing of the target around the vertical, in degrees: 0 ahead, 90 to the right, 180 behind.
    /// </summary>
    public virtual float Angle()
    {
        Vector3 local = transform.InverseTransformPoint(target.position);
        return Mathf.Atan2(local.x, local.z) * Mathf.Rad2Deg;
    }
    public virtual void OnTriggerEnter(Collider other)
    {

    }
    /// <summary>
    /// Ignores hits once dead or at zero health, so the Death coroutine starts only once; a hit the
    /// animal survives makes it flee.
    /// </summary>
    public virtual void Damage(int _damage)
    {
        if (_characterState == CharacterState.Death)
            return;

        if (health <= 0) return;
        health -= _damage;

        AddFloatingText(transform.position + Vector3.up, _damage.ToString());
        Instantiate(BloodEffect, transform.position, transform.rotation);


        if (health <= 0)
        {
            health = 0;

            StartCoroutine(Death());
        }
        else
            _characterState = CharacterState.Running;
    }

    /// <summary>
    /// Reports the kill to the object named "Info" with the animal type and sends "_TriggerExit" to
    /// the target. With a ragdoll it spawns the ragdoll with the same texture name and removes this
    /// object at once; without one it plays deathAnimation and removes the body after 10 s.
    /// </summary>
    public virtual IEnumerator Death()
    {
        Destroy(positionEffect);

        _characterState = CharacterState.Death;
        isControllable = false;
        if (GameObject.Find("Info"))
            GameObject.Find("Info").SendMessage("Hunt", type, SendMessageOptions.DontRequireReceiver);

        if (target)
            target.SendMessage("_TriggerExit", SendMessageOptions.DontRequireReceiver);

        if (ragdoll)
        {
            GameObject animal = (GameObject)Instantiate(ragdoll, transform.position, transform.rotation);
            if (type == 0) // Rabbit
            {

                ((m)animal.GetComponentInChildren(typeof(m))).ChangeTexture("Rabbit_" + animal_type);

            }
            else if (type == 5) // chicken
            {

                ((m)animal.GetComponentInChildren(typeof(m))).ChangeTexture("Chicken_Diffuse_" + animal_type);

            }

            Destroy(gameObject);
            yield break;
        }

        _animation.CrossFade(deathAnimation.name);

        yield return new WaitForSeconds(10);

        Destroy(gameObject);
    }

    /// <summary>
    /// Spawns the damage number just above the animal, passes the text by message, and destroys the
    /// number after 1 s.
    /// </summary>
    public virtual void AddFloatingText(Vector3 pos, string text)
    {
        if (FloatingText)
        {
            GameObject go = (GameObject)Instantiate(FloatingText, pos, transform.rotation);
            go.SendMessage("SetText", text, SendMessageOptions.DontRequireReceiver);
            Destroy(go, 1);
        }
    }

    public virtual void Main() { }
}
