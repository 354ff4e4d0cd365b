using UnityEngine;

/// Enables the audio source if it's day. Needs AudioSource.
/// 
/// Does not work if fullDayNight is disabled.

[RequireComponent(typeof(AudioSource))]
public class AudioAtDay : MonoBehaviour
{
    /// Interpolation factor
    private float lerpTime = 0f;
    /// Time to interpolate between day and night (in seconds).
    public float fadeTime = 1f;

    public TOD_Sky sky;
    private AudioSource audioComponent;
    /// <summary>
    /// The volume set in the Inspector is taken as the full daytime level.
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
        // Starts silent at night, because lerpTime begins at 0 and the volume rises over fadeTime
        // seconds.
        if (!sky.IsDay) audioComponent.volume = 0f;
    }

    protected void Update()
    {
        // Interpolate between night and day.
        int lerpDir = sky.IsDay ? 1 : -1;
        // Each frame moves lerpTime by deltaTime / fadeTime; with fadeTime 2 a full fade takes 2
        // seconds. A fadeTime of 0 gives a division by zero.
        lerpTime = Mathf.Clamp01(lerpTime + lerpDir * (Time.deltaTime / fadeTime));
        audioComponent.volume = Mathf.Lerp(0f, audioVolume, lerpTime);
    }
}
