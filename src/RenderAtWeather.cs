using UnityEngine;

/// Enables the renderer if it's during specified weather. Needs Renderer.
///
/// Does not work if fullWeatherCycle is disabled.

[RequireComponent(typeof(Renderer))]
public class RenderAtWeather : MonoBehaviour
{
    public TOD_Sky sky;
    public TOD_WeatherType type;
    private Renderer rendererComponent;

    protected void OnEnable()
    {
        // Get TOD_Sky instance.
        if (!sky) sky = TOD_Sky.Instance;

        rendererComponent = GetComponent<Renderer>();
    }

    /// <summary>
    /// Switches the renderer on and off at once when the weather changes, with no fade.
    /// </summary>
    protected void Update()
    {
        // Enable Renderer if it's the specified weather, disable otherwise.
        rendererComponent.enabled = sky.Components.Weather.Weather == type;
    }
}
