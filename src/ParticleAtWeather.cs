using UnityEngine;

/// Enables the particle source during specified weather. Needs ParticleSystem.
/// 
/// Does not work if fullWeatherCycle is disabled.

[RequireComponent(typeof(ParticleSystem))]
public class ParticleAtWeather : MonoBehaviour
{
    /// Interpolation factor
    private float lerpTime = 0f;
    /// Time to interpolate between day and night (in seconds).
    public float fadeTime = 1f;

    public TOD_Sky sky;
    public TOD_WeatherType type;
    private ParticleSystem particleComponent;
    /// <summary>
    /// The Inspector emission rate is kept as the full rate while the chosen weather is active.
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
        // Interpolate between active and not active.
        int lerpDir = sky.Components.Weather.Weather == type ? 1 : -1;
        // Moves toward the full rate while the weather matches type and toward zero otherwise,
        // taking fadeTime seconds.
        lerpTime = Mathf.Clamp01(lerpTime + lerpDir * (Time.deltaTime / fadeTime));
        particleComponent.emissionRate = Mathf.Lerp(0f, particleEmission, lerpTime);
    }
}
