/*
 * Sets the sky's date and time to the device clock on each enable.
 */
using UnityEngine;

public class DeviceTime : MonoBehaviour
{
    public TOD_Sky sky;
    protected void OnEnable()
    {
        if (!sky) sky = TOD_Sky.Instance;
        sky.Cycle.DateTime = System.DateTime.Now;
    }
}
