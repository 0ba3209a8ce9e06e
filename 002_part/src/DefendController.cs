/// <summary>
/// Holding both special buttons puts the object in a defending state. It sets the HealthAndDefense
/// flag, loops the defend clip, turns off RigidbodyMover, zeroes velocity, shows a full-screen
/// texture and sets the eyes camera's vignette to defVignAmount. Releasing either button undoes
/// each of these and resets the vignette intensity to 9. Start must find a Vignetting on eyes
/// before Update uses it.
/// </summary>
[System.Serializable]
public class DefendController : UnityEngine.MonoBehaviour
{
    public UnityEngine.AudioClip defendClip;
    public UnityEngine.Texture2D defendTexture;
    public UnityEngine.Camera eyes;
    public float defVignAmount;
    bool enableGUI;
    Vignetting vign;
    public void Start()
    {
        vign = eyes.GetComponent("Vignetting") as Vignetting;
    }
    public void Update()
    {
        if (UnityEngine.Input.GetButton("specialRight") && UnityEngine.Input.GetButton("specialLeft"))
        {
            (this.GetComponent("HealthAndDefense") as HealthAndDefense).defending = true;
            this.audio.clip = defendClip;
            // The isPlaying check keeps the loop from restarting on every frame the buttons are
            // held.
            if (!this.audio.isPlaying)
            {
                this.audio.loop = true;
                this.audio.volume = 1;
                this.audio.Play();
            }
            (this.GetComponent("RigidbodyMover") as UnityEngine.Behaviour).enabled = false;
            // Zeroing velocity on each held frame removes any momentum carried in from movement.
            this.rigidbody.velocity = UnityEngine.Vector3.zero;
            enableGUI = true;
            vign.intensity = defVignAmount;
        }
        else
        {
            (this.GetComponent("HealthAndDefense") as HealthAndDefense).defending = false;
            // Stopping only when the defend clip is loaded leaves other sounds on this source to
            // finish.
            if (this.audio.clip == defendClip && this.audio.isPlaying)
                this.audio.Stop();
            (this.GetComponent("RigidbodyMover") as UnityEngine.Behaviour).enabled = true;
            enableGUI = false;
            vign.intensity = 9;
        }
    }
    public void OnGUI()
    {
        if (enableGUI)
            UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(0, 0, UnityEngine.Screen.width, UnityEngine.Screen.height), defendTexture, UnityEngine.ScaleMode.StretchToFill, true, 0);
    }
}
