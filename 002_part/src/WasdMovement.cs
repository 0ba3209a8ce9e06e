/// <summary>
/// Pushes a rigidbody forward, back and sideways along its own axes. Input comes from buttons or
/// analog axes; buttons override the axes, and small analog values are dropped.
/// </summary>
[System.Serializable]
public class WasdMovement : UnityEngine.MonoBehaviour
{
    public float speed;
    public float acc;
    public float minSensitivity;
    public void FixedUpdate()
    {
        float aY = UnityEngine.Input.GetAxis("moveY");
        float aX = UnityEngine.Input.GetAxis("moveX");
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
        if (!(UnityEngine.Mathf.Abs(aY) >= minSensitivity))
        {
            aY = 0;
        }
        if (!(UnityEngine.Mathf.Abs(aX) >= minSensitivity))
        {
            aX = 0;
        }
        // Only the forward force is held back above speed. The sideways push has no cap, and
        // nothing here slows the body when input ends.
        if (!(this.rigidbody.velocity.magnitude > speed))
        {
            this.rigidbody.AddForce(this.transform.forward * aY * acc);
        }
        if (aX != 0)
        {
            this.rigidbody.AddForce(this.transform.right * aX * acc);
        }
    }
}
