/// <summary>
/// Jitters this object's position randomly for shakeTime seconds after startShake, then puts it
/// back. startShake saves the current position, derives a range for each axis from it and stamps
/// the fixed time. Update draws a new random point inside those ranges each frame, and restores the
/// saved position once the elapsed fixed time reaches shakeTime. stopShake restores the position at
/// once. Because stopShake unboxes originalPos, it expects startShake to have run first.
/// </summary>
[System.Serializable]
public class CameraShake : UnityEngine.MonoBehaviour
{
    bool shaking;
    public float shakeSize;
    public float shakeTime;
    public object minX;
    public object maxX;
    public object minY;
    public object maxY;
    public object minZ;
    public object maxZ;
    public object originalPos;
    public object startedShake;
    public void Update()
    {
        if (shaking)
        {
            this.transform.position = new UnityEngine.Vector3(UnityEngine.Random.Range((float)minX, (float)maxX), UnityEngine.Random.Range((float)minY, (float)maxY), UnityEngine.Random.Range((float)minZ, (float)maxZ));
            // startedShake holds a boxed float, so it has to be unboxed before the elapsed time is
            // compared with shakeTime.
            if (UnityEngine.Time.fixedTime - (float)startedShake >= shakeTime)
            {
                shaking = false;
                this.transform.position = (UnityEngine.Vector3)originalPos;
            }
        }
    }
    public void startShake()
    {
        shaking = true;
        originalPos = this.transform.position;
        // Each range runs from the original coordinate up to shakeSize above it and is not
        // centred. For example, x 10 with shakeSize 0.5 gives 10 to 10.5, so the object drifts
        // only toward the positive axes.
        minX = ((UnityEngine.Vector3)originalPos).x;
        maxX = ((UnityEngine.Vector3)originalPos).x + shakeSize;
        minY = ((UnityEngine.Vector3)originalPos).y;
        maxY = ((UnityEngine.Vector3)originalPos).y + shakeSize;
        minZ = ((UnityEngine.Vector3)originalPos).z;
        maxZ = ((UnityEngine.Vector3)originalPos).z + shakeSize;
        startedShake = UnityEngine.Time.fixedTime;
    }
    public void stopShake()
    {
        this.transform.position = (UnityEngine.Vector3)originalPos;
        shaking = false;
    }
}
