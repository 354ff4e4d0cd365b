using UnityEngine;

/// Enables the light source if it's day. Needs Light.
/// 
/// Does not work if fullDayNight is disabled.

[RequireComponent(typeof(Light))]
public class LightAtDay : MonoBehaviour
{
    /// Interpolation factor
    private float lerpTime = 0f;
    /// Time to interpolate between day and night (in seconds).
    public float fadeTime = 1f;

    public TOD_Sky sky;
    private Light lightComponent;
    /// <summary>
    /// The Inspector intensity is kept as the full daytime level; a light starts at zero intensity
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
        int lerpDir = sky.IsDay ? 1 : -1;
        lerpTime = Mathf.Clamp01(lerpTime + lerpDir * (Time.deltaTime / fadeTime));
        lightComponent.intensity = Mathf.Lerp(0f, lightIntensity, lerpTime);

        // Disable if light is off.
        lightComponent.enabled = lightComponent.intensity > 0f;
    }
}
