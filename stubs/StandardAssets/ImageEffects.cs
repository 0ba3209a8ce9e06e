// Stand-ins for the image effects of Unity's standard assets (Image Effects (Pro Only)). They are
// renderers, which the stand-in does not rebuild: each holds the values the scripts set.
using UnityEngine;

public class BloomAndLensFlares : MonoBehaviour
{
    public float bloomIntensity;
    public float bloomThreshhold;
}

public class Vignetting : MonoBehaviour
{
    public float intensity;
}

public class DepthOfField34 : MonoBehaviour
{
    public Transform objectFocus;
}

public class EdgeDetectEffectNormals : MonoBehaviour
{
    public float edgesOnly;
}

public class MotionBlur : MonoBehaviour
{
    public float blurAmount;
}

public class GlowEffect : MonoBehaviour
{
    public float glowIntensity;
}
