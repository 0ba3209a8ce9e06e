// Stand-in for the community Fade script: the one Fade component that wakes becomes Fade.use,
// and Colors fades a material's colour from each colour to the next.
using System.Collections;
using UnityEngine;

public class Fade : MonoBehaviour
{
    public static Fade use;

    public void Awake()
    {
        use = this;
    }

    // Each step takes `time` seconds; with `repeat` the last colour fades back to the first,
    // over and over.
    public IEnumerator Colors(Material material, Color[] colors, float time, bool repeat)
    {
        for (int i = 0; repeat ? colors.Length > 1 : i < colors.Length - 1; i = (i + 1) % colors.Length)
        {
            Color from = colors[i], to = colors[(i + 1) % colors.Length];
            for (float t = 0; t < 1; t += Time.deltaTime / time)
            {
                material.color = Color.Lerp(from, to, t);
                yield return null;
            }
            material.color = to;
        }
    }
}
