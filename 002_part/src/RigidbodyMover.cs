/// <summary>
/// Drives a rigidbody like a tank. Forward and back input pushes along the facing under a speed
/// cap, while sideways input turns the object instead of moving it. The w/s/d/a buttons override
/// the analog axes, and analog values under minSensitivity are dropped.
/// </summary>
[System.Serializable]
public class RigidbodyMover : UnityEngine.MonoBehaviour
{
    public float speed;
    public float acc;
    public bool strafeEnabled;
    public float minSensitivity;
    public float turnSlowDown;
    public float backSlowPercent;
    public void Start()
    {
        // Freezing rotation keeps physics from tipping the body, so only the explicit Rotate turns
        // it.
        if ((bool)this.rigidbody)
        {
            this.rigidbody.freezeRotation = true;
        }
    }
    public void FixedUpdate()
    {
        float aX = UnityEngine.Input.GetAxis("moveX");
        float aY = UnityEngine.Input.GetAxis("moveY");
        if (UnityEngine.Input.GetButton("w"))
        {
            aY = 1;
        }
        else
        {
            if (UnityEngine.Input.GetButton("s"))
            {
                aY = -1;
            }
        }
        if (UnityEngine.Input.GetButton("d"))
        {
            aX = 1;
        }
        else
        {
            if (UnityEngine.Input.GetButton("a"))
            {
                aX = -1;
            }
        }
        if (!(UnityEngine.Mathf.Abs(aX) >= minSensitivity))
        {
            aX = 0;
        }
        if (!(UnityEngine.Mathf.Abs(aY) >= minSensitivity))
        {
            aY = 0;
        }
        if (aY == 0)
        {
            // With no forward input, the whole velocity, falling speed included, is zeroed every
            // step.
            this.rigidbody.velocity = UnityEngine.Vector3.zero;
        }
        else
        {
            if (aY >= 0)
            {
                // The cap is checked before pushing, so speed can overshoot it by one step's
                // force.
                if (!(this.rigidbody.velocity.magnitude > speed))
                {
                    this.rigidbody.AddForce(this.transform.forward * aY * acc);
                }
            }
            else
            {
                // Backward movement scales both the cap and the force by backSlowPercent. For
                // example, speed 10 and 0.5 give a cap of 5 at half force.
                if (!(this.rigidbody.velocity.magnitude > speed * backSlowPercent))
                {
                    this.rigidbody.AddForce(this.transform.forward * aY * acc * backSlowPercent);
                }
            }
        }
        if (aX != 0)
        {
            // Each step turns by aX * acc * turnSlowDown degrees about the vertical axis.
            this.transform.Rotate(0, aX * acc * turnSlowDown, 0);
        }
    }
}
