using UnityEngine;

/// Enables the light source during specified weather. Needs Light.
/// 
/// Does not work if fullWeatherCycle is disabled.

[RequireComponent(typeof(Light))]
public class LightAtWeather : MonoBehaviour
{
    /// Interpolation factor
    private float lerpTime = 0f;
    /// Time to interpolate between day and night (in seconds).
    public float fadeTime = 1f;

    public TOD_Sky sky;
    public TOD_WeatherType type;
    private Light lightComponent;
    /// <summary>
    /// The Inspector intensity is kept as the full level while the chosen weather is active.
    /// </summary>
    private float lightIntensity;

    protected void OnEnable()
    {
        // Get TOD_Sky instance.
        if (!sky) sky = TOD_Sky.Instance;

        // Only the first enable reads the Inspector level; a later one would read a faded value.
        if (!lightComponent)
        {
            lightComponent = GetComponent<Light>();
            lightIntensity = lightComponent.intensity;
        }
    }

    protected void Update()
    {
        // Interpolate between active and not active.
        int lerpDir = sky.Components.Weather.Weather == type ? 1 : -1;
        // Moves toward full intensity while the weather matches type and toward zero otherwise,
        // taking fadeTime seconds.
        lerpTime = Mathf.Clamp01(lerpTime + lerpDir * (Time.deltaTime / fadeTime));
        lightComponent.intensity = Mathf.Lerp(0f, lightIntensity, lerpTime);

        // Disable if light is off.
        lightComponent.enabled = lightComponent.intensity > 0f;
    }
}
