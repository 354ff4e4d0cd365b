// Stand-in for the sky asset (TOD_*), a sky renderer that cannot be had here: it draws nothing and
// holds only what the game's scripts read and set. Its clock decides day and night.
using System;
using UnityEngine;

public class TOD_Sky : MonoBehaviour
{
    /// <summary>The sky that was last enabled.</summary>
    public static TOD_Sky Instance;
    public TOD_CycleParameters Cycle = new TOD_CycleParameters();
    public TOD_Components Components = new TOD_Components();
    public TOD_CloudQualityType CloudQuality;
    public TOD_MeshQualityType MeshQuality;

    /// <summary>Day while the clock's hour is 6 to 17, night otherwise.</summary>
    public bool IsDay => Cycle.DateTime.Hour >= 6 && Cycle.DateTime.Hour <= 17;
    public bool IsNight => !IsDay;

    protected void OnEnable()
    {
        Instance = this;
    }
}

public class TOD_CycleParameters { public DateTime DateTime; }

public class TOD_Components { public TOD_WeatherManager Weather = new TOD_WeatherManager(); }

public class TOD_WeatherManager { public TOD_WeatherType Weather; }

public enum TOD_WeatherType { Clear, Rain, Storm, Fog }

public enum TOD_CloudQualityType { Fastest, Density, Bumped }

public enum TOD_MeshQualityType { Low, Medium, High }
