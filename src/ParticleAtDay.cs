using UnityEngine;

/// Enables the particle source if it's day. Needs ParticleSystem.
/// 
/// Does not work if fullDayNight is disabled.

[RequireComponent(typeof(ParticleSystem))]
public class ParticleAtDay : MonoBehaviour
{
    /// Interpolation factor
    private float lerpTime = 0f;
    /// Time to interpolate between day and night (in seconds).
    public float fadeTime = 1f;

    public TOD_Sky sky;
    private ParticleSystem particleComponent;
    /// <summary>
    /// The Inspector emission rate is kept as the full daytime rate; emission fades in from zero.
    /// </summary>
    private float particleEmission;

    protected void OnEnable()
    {
        // Get TOD_Sky instance.
        if (!sky) sky = TOD_Sky.Instance;

        // Only the first enable reads the Inspector level; a later one would read a faded value.
        if (!particleComponent)
        {
            particleComponent = GetComponent<ParticleSystem>();
            particleEmission = particleComponent.emissionRate;
        }
    }

    protected void Update()
    {
        // Interpolate between night and day.
        int lerpDir = sky.IsDay ? 1 : -1;
        // lerpTime stays between 0 and 1, so the emission rate stays between 0 and the stored
        // rate.
        lerpTime = Mathf.Clamp01(lerpTime + lerpDir * (Time.deltaTime / fadeTime));
        particleComponent.emissionRate = Mathf.Lerp(0f, particleEmission, lerpTime);
    }
}
