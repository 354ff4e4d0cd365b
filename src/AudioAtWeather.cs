using UnityEngine;

/// Enables the audio source during specified weather. Needs AudioSource.
/// 
/// Does not work if fullWeatherCycle is disabled.

[RequireComponent(typeof(AudioSource))]
public class AudioAtWeather : MonoBehaviour
{
    /// Interpolation factor
    private float lerpTime = 0f;
    /// Time to interpolate between day and night (in seconds).
    public float fadeTime = 1f;

    public TOD_Sky sky;
    public TOD_WeatherType type;
    private AudioSource audioComponent;
    /// <summary>
    /// The volume set in the Inspector is taken as the full level while the chosen weather is
    /// active.
    /// </summary>
    private float audioVolume;

    protected void OnEnable()
    {
        // Get TOD_Sky instance.
        if (!sky) sky = TOD_Sky.Instance;

        // Only the first enable reads the Inspector level; a later one would read a faded value.
        if (!audioComponent)
        {
            audioComponent = GetComponent<AudioSource>();
            audioVolume = audioComponent.volume;
        }
        // Starts silent unless the current weather already matches type.
        if (sky.Components.Weather.Weather != type) audioComponent.volume = 0f;
    }

    protected void Update()
    {
        // Interpolate between active and not active.
        int lerpDir = sky.Components.Weather.Weather == type ? 1 : -1;
        // Moves toward full volume while the weather matches type and toward silence otherwise,
        // taking fadeTime seconds either way.
        lerpTime = Mathf.Clamp01(lerpTime + lerpDir * (Time.deltaTime / fadeTime));
        audioComponent.volume = Mathf.Lerp(0f, audioVolume, lerpTime);
    }
}
