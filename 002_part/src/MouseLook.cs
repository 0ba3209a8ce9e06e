/// <summary>
/// Turns this object from look input. Mouse deltas summed in Update override the lookX/lookY axes
/// in FixedUpdate. Values below minSensitivity are zeroed, the horizontal value is added to the
/// current yaw, and the vertical value builds up a pitch clamped between minimumY and maximumY.
/// </summary>
[System.Serializable]
public class MouseLook : UnityEngine.MonoBehaviour
{
    public float minSensitivity;
    public float sensitivityX;
    public float sensitivityY;
    public float minimumX;
    public float maximumX;
    public float minimumY;
    public float maximumY;
    float camLookY;
    float camLookX;
    // The mouse moves by so much each frame: Update sums it and the next physics step uses it once.
    float mouseX;
    float mouseY;
    public void Update()
    {
        mouseX += UnityEngine.Input.GetAxis("Mouse X");
        mouseY += UnityEngine.Input.GetAxis("Mouse Y");
    }
    public void FixedUpdate()
    {
        float axisX = UnityEngine.Input.GetAxis("lookX");
        float axisY = UnityEngine.Input.GetAxis("lookY");
        // Any nonzero mouse movement replaces the axis value; with none, the lookX/lookY reading
        // is kept.
        if (mouseX > 0)
        {
            axisX = mouseX;
        }
        else
        {
            if (mouseX < 0)
            {
                axisX = mouseX;
            }
        }
        if (mouseY > 0)
        {
            axisY = mouseY;
        }
        else
        {
            if (mouseY < 0)
            {
                axisY = mouseY;
            }
        }
        // Resetting the sums makes each movement count once, however many frames pass between
        // physics steps.
        mouseX = 0;
        mouseY = 0;
        if (!(UnityEngine.Mathf.Abs(axisX) >= minSensitivity))
        {
            axisX = 0;
        }
        if (!(UnityEngine.Mathf.Abs(axisY) >= minSensitivity))
        {
            axisY = 0;
        }
        // Yaw is read back from the transform and is never clamped. Pitch lives in camLookY and is
        // clamped: for example, with limits -60 and 60, 58 plus 5 gives 60.
        camLookX = this.transform.localEulerAngles.y + axisX * sensitivityX;
        camLookY += axisY * sensitivityY;
        camLookY = UnityEngine.Mathf.Clamp(camLookY, minimumY, maximumY);
        // Pitch is negated, so positive vertical input tilts the view upward.
        this.transform.localEulerAngles = new UnityEngine.Vector3(-camLookY, camLookX, 0);
    }
}
