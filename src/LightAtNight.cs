using UnityEngine;

/// Enables the light source if it's night. Needs Light.
/// 
/// Does not work if fullDayNight is disabled.

[RequireComponent(typeof(Light))]
public class LightAtNight : MonoBehaviour
{
    /// Interpolation factor
    private float lerpTime = 0f;
    /// Time to interpolate between day and night (in seconds).
    public float fadeTime = 1f;

    public TOD_Sky sky;
    private Light lightComponent;
    /// <summary>
    /// The Inspector intensity is kept as the full night level; a light starts at zero intensity
    /// and fades in.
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
        // Interpolate between night and day.
        int lerpDir = sky.IsNight ? 1 : -1;
        // lerpTime stays between 0 and 1, so intensity stays between 0 and the stored level.
        lerpTime = Mathf.Clamp01(lerpTime + lerpDir * (Time.deltaTime / fadeTime));
        lightComponent.intensity = Mathf.Lerp(0f, lightIntensity, lerpTime);

        // Disable if light is off.
        lightComponent.enabled = lightComponent.intensity > 0f;
    }
}
