/// <summary>
/// Each frame reads EnvironmentFlags on the parent object. When environmentChanged is set, it turns
/// fog on with the light colour and density, then clears the flag.
/// </summary>
[System.Serializable]
public class FogController : UnityEngine.MonoBehaviour
{
    public float darkFogThickness;
    public UnityEngine.Color darkFogColor;
    public float lightFogThickness;
    public UnityEngine.Color lightFogColor;
    public void Update()
    {
        UnityEngine.GameObject cave = this.gameObject.transform.parent.gameObject;
        EnvironmentFlags caveFlags = cave.GetComponent("EnvironmentFlags") as EnvironmentFlags;
        if (caveFlags.environmentChanged == true)
        {
            UnityEngine.RenderSettings.fog = true;
            UnityEngine.RenderSettings.fogColor = lightFogColor;
            UnityEngine.RenderSettings.fogDensity = lightFogThickness;
            // Clearing the flag applies the fog once per change; a later set re-applies it.
            caveFlags.environmentChanged = false;
        }
    }
}
