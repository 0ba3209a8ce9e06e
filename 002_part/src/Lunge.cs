/// <summary>
/// Runs a bite lunge as a small state machine spread across Update, FixedUpdate and the collision
/// callbacks. Update latches the bite press. When the body is grounded and idle, FixedUpdate
/// raycasts along the camera's view to pick a target, takes away movement, look and gravity, and
/// pushes the body toward the target. Touching the target, or reaching an empty target point,
/// switches to retracting, which pushes the body back until it is near its start. Straying too far
/// or passing a time cutoff aborts either phase and returns control.
/// </summary>
[System.Serializable]
public class Lunge : UnityEngine.MonoBehaviour
{
    public float lungeForce;
    public float retractForce;
    public float targetReached;
    public float originReached;
    public float wiggleDistance;
    public UnityEngine.Camera eyes;
    public UnityEngine.AudioClip biteSound;
    public UnityEngine.AudioClip missSound;
    public float lungeTimeCutoff;
    public float retractTimeCutoff;
    UnityEngine.Behaviour move;
    JumpMovement jump;
    UnityEngine.Behaviour look;
    UnityEngine.Vector3 startLoc;
    UnityEngine.Vector3 targetLoc;
    UnityEngine.GameObject lungeT;
    /// <summary>
    /// biteD is the bite reach copied from JumpMovement. Added to wiggleDistance, it bounds both
    /// the raycast target range and how far the body may stray.
    /// </summary>
    float biteD;
    bool lunging;
    bool retracting;
    bool biting;
    bool targetingPrey;
    bool hitTarget;
    bool grounded;
    bool bitePressed;
    GoalFlags goals;
    float startTime;
    UnityEngine.AudioSource aud;
    public void Start()
    {
        look = eyes.GetComponent("MouseLook") as UnityEngine.Behaviour;
        move = this.GetComponent("MoveForward") as UnityEngine.Behaviour;
        jump = this.GetComponent("JumpMovement") as JumpMovement;
        aud = this.GetComponent("AudioSource") as UnityEngine.AudioSource;
        lunging = false;
        retracting = false;
        biting = false;
        targetingPrey = false;
        hitTarget = false;
        goals = UnityEngine.GameObject.Find("GameController").GetComponent("GoalFlags") as GoalFlags;
        biteD = jump.biteDist;
        lungeT = this.gameObject;
        targetLoc = UnityEngine.Vector3.zero;
        // This overwrites the inspector value. For example, scale x 1 gives 1.5, so with biteD 3
        // the stray and target limit is 4.5.
        wiggleDistance = this.transform.localScale.x + 0.5f;
    }
    // A press is seen in the frame's Update; the next physics step takes it.
    public void Update()
    {
        if (UnityEngine.Input.GetButtonDown("bite"))
        {
            bitePressed = true;
        }
    }
    public void FixedUpdate()
    {
        // The latched press is consumed here, so one press starts at most one lunge.
        bool bite = bitePressed;
        bitePressed = false;
        // The lunge aborts if the body is more than biteD + wiggleDistance from the target while
        // lunging, that far from the start while retracting, or if the current phase's time since
        // startTime reaches its cutoff. Because && binds tighter than ||, each distance test
        // applies only in its own phase. An abort does not move the body back to startLoc.
        if (lunging && UnityEngine.Vector3.Distance(this.transform.position, targetLoc) > biteD + wiggleDistance || (retracting && UnityEngine.Vector3.Distance(this.transform.position, startLoc) > biteD + wiggleDistance || (lunging && UnityEngine.Time.fixedTime - startTime >= lungeTimeCutoff || retracting && UnityEngine.Time.fixedTime - startTime >= retractTimeCutoff)))
        {
            // The miss sound plays only when nothing else is playing, so a bite sound is not cut
            // short.
            if (!aud.isPlaying)
            {
                aud.clip = missSound;
                aud.loop = false;
                aud.Play();
            }
            lunging = false;
            hitTarget = false;
            targetingPrey = false;
            retracting = false;
            this.rigidbody.velocity = UnityEngine.Vector3.zero;
            this.rigidbody.angularVelocity = UnityEngine.Vector3.zero;
            // Unparenting the camera and re-enabling movement, jump, gravity and look reverses the
            // setup done at launch.
            eyes.transform.parent = null;
            move.enabled = true;
            jump.enabled = true;
            this.rigidbody.useGravity = true;
            look.enabled = true;
        }
        else
        {
            // A lunge launches only from rest: not lunging, not retracting, touching something,
            // and with a press consumed this step.
            if (!lunging && !retracting && grounded && bite)
            {
                startLoc = this.transform.position;
                startTime = UnityEngine.Time.fixedTime;
                UnityEngine.RaycastHit hit = new UnityEngine.RaycastHit();
                bool isHit = UnityEngine.Physics.Raycast(this.transform.position, eyes.transform.forward, out hit);
                // With no hit, or a hit beyond reach, the aim is a point biteD ahead along the
                // body's forward (not the camera's) with no target object. Only reaching that
                // point then ends the lunge.
                if (!isHit || hit.distance > biteD + wiggleDistance)
                {
                    targetLoc = startLoc + this.transform.forward.normalized * biteD;
                    lungeT = null;
                }
                else
                {
                    // Returning here leaves the state idle, and the press is already consumed, so
                    // the player must press again.
                    if (hit.transform.gameObject.name == "Terrain")
                    {
                        UnityEngine.Debug.Log("We're not going to lunge at the ground, stupid.");
                        return;
                    }
                    else
                    {
                        targetLoc = hit.point;
                        lungeT = hit.transform.gameObject;
                    }
                }
                // Prey is recognised only by the exact object name.
                if (lungeT != null && lungeT.name == "WanderFish")
                {
                    targetingPrey = true;
                }
                else
                {
                    targetingPrey = false;
                }
                // Parenting the camera to the body makes the view follow the lunge while MouseLook
                // is off.
                eyes.transform.parent = this.transform;
                move.enabled = false;
                jump.enabled = false;
                this.rigidbody.useGravity = false;
                look.enabled = false;
                // Facing the target first makes transform.forward the push direction, and its
                // reverse the retract direction.
                this.transform.LookAt(targetLoc);
                // The force is added once; with gravity off, the body then coasts until contact,
                // arrival or an abort.
                this.rigidbody.AddForce(this.transform.forward * lungeForce);
                lunging = true;
            }
            else
            {
                // hitTarget is set by OnCollisionStay on touching lungeT during a lunge.
                if (hitTarget)
                {
                    // A prey bite destroys the fish, reports goal 2 with 1 to GoalFlags, and stops
                    // any playing sound so the bite sound always plays.
                    if (targetingPrey)
                    {
                        UnityEngine.Object.Destroy(lungeT);
                        goals.CompleteGoal(2, 1);
                        targetingPrey = false;
                        if (aud.isPlaying)
                        {
                            aud.Stop();
                        }
                        aud.clip = biteSound;
                        aud.loop = false;
                        aud.Play();
                    }
                    else
                    {
                        if (!aud.isPlaying)
                        {
                            aud.clip = missSound;
                            aud.loop = false;
                            aud.Play();
                        }
                    }
                    // Restarting startTime gives the retract its own retractTimeCutoff window.
                    startTime = UnityEngine.Time.fixedTime;
                    this.rigidbody.velocity = UnityEngine.Vector3.zero;
                    this.rigidbody.angularVelocity = UnityEngine.Vector3.zero;
                    lunging = false;
                    hitTarget = false;
                    retracting = true;
                    this.rigidbody.AddForce(this.transform.forward * -1 * retractForce);
                    // originReached sets how close to startLoc counts as home: 1.5 after a hit,
                    // 0.2 after an empty lunge. Either value overwrites the inspector setting.
                    originReached = 1.5f;
                }
                else
                {
                    // An empty-air lunge ends within targetReached of the aimed point. A lunge at
                    // an object goes on until contact or an abort.
                    if (lunging && lungeT == null && !(UnityEngine.Vector3.Distance(targetLoc, this.transform.position) > targetReached))
                    {
                        this.rigidbody.velocity = UnityEngine.Vector3.zero;
                        this.rigidbody.angularVelocity = UnityEngine.Vector3.zero;
                        if (!aud.isPlaying)
                        {
                            aud.clip = missSound;
                            aud.loop = false;
                            aud.Play();
                        }
                        startTime = UnityEngine.Time.fixedTime;
                        lunging = false;
                        retracting = true;
                        this.rigidbody.AddForce(this.transform.forward * -1 * retractForce);
                        originReached = 0.2f;
                    }
                    else
                    {
                        // Once within originReached of startLoc, the body snaps exactly onto it
                        // and control is handed back.
                        if (retracting && !(UnityEngine.Vector3.Distance(startLoc, this.transform.position) > originReached))
                        {
                            this.rigidbody.velocity = UnityEngine.Vector3.zero;
                            this.rigidbody.angularVelocity = UnityEngine.Vector3.zero;
                            this.transform.position = startLoc;
                            retracting = false;
                            eyes.transform.parent = null;
                            move.enabled = true;
                            jump.enabled = true;
                            this.rigidbody.useGravity = true;
                            look.enabled = true;
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Any contact other than the lunge target during a lunge counts as ground.
    /// </summary>
    public void OnCollisionStay(UnityEngine.Collision c)
    {
        // Outside a lunge, every contact sets grounded, the old target included.
        if (lunging && c.gameObject == lungeT)
        {
            hitTarget = true;
        }
        else
        {
            grounded = true;
        }
    }
    public void OnCollisionExit(UnityEngine.Collision c)
    {
        // Any contact ending clears grounded, even if another contact remains, until the next
        // OnCollisionStay sets it again.
        if (grounded)
        {
            grounded = false;
        }
    }
}
