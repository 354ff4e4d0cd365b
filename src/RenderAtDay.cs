using UnityEngine;

/// Enables the renderer if it's day. Needs Renderer.
///
/// Does not work if fullDayNight is disabled.

[RequireComponent(typeof(Renderer))]
public class RenderAtDay : MonoBehaviour
{
    public TOD_Sky sky;
    private Renderer rendererComponent;

    protected void OnEnable()
    {
        // Get TOD_Sky instance.
        if (!sky) sky = TOD_Sky.Instance;

        rendererComponent = GetComponent<Renderer>();
    }

    /// <summary>
    /// Switches the renderer on and off at once with no fade, and is set again every frame.
    /// </summary>
    protected void Update()
    {
        // Enable Renderer if it's day, disable otherwise.
        rendererComponent.enabled = sky.IsDay;
    }
}
