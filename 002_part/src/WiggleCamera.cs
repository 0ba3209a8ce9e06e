/// <summary>
/// Each frame places the eyes camera at this object's position plus a sine-wave offset on each
/// axis, driven by fixed time, so the view bobs continuously around the object.
/// </summary>
[System.Serializable]
public class WiggleCamera : UnityEngine.MonoBehaviour
{
    public float wiggleSpeed;
    public float wiggleDistance;
    public UnityEngine.Camera eyes;

    public void Update()
    {
        var newPos = new UnityEngine.Vector3();
        var x = 0.0f;
        var y = 0.0f;
        var z = 0.0f;
        // The object's own position is read fresh each frame, so the offset never builds up.
        newPos = this.gameObject.transform.position;
        float a = 0.3f;
        float b = 1.4f;
        float c = 2.3f;
        float speed = wiggleSpeed;
        // Shared speed with different phases per axis. Period is 2 / wiggleSpeed s; each axis
        // moves up to ±wiggleDistance.
        x = UnityEngine.Mathf.Sin (a + UnityEngine.Time.fixedTime * speed * UnityEngine.Mathf.PI);
        y = UnityEngine.Mathf.Sin (b + UnityEngine.Time.fixedTime * speed * UnityEngine.Mathf.PI);
        z = UnityEngine.Mathf.Sin (c + UnityEngine.Time.fixedTime * speed * UnityEngine.Mathf.PI);
        eyes.transform.position = newPos + new UnityEngine.Vector3(x, y, z) * wiggleDistance;
    }
}
