/*
 * Drives the game's menu, day and night, weather, pause, Back key and car scripts through the
 * scenes Scenes builds, running frames with Host and checking the widgets, engine statics,
 * PlayerPrefs and objects those scripts leave. xUnit creates a new instance for each test, so the
 * constructor runs before every test and resets what would otherwise carry over between them. The
 * fade tests share DayThenRainyNight, which advances in whole-second frames so that the halfway
 * and full levels of the 2 s fade can be compared exactly. The Back-key tests press Escape through
 * Back, which holds the key down for a single frame.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test loads its scenes through Scenes, as the start does, from a fresh process state.
/// </summary>
public class GameTests
{
    public GameTests()
    {
        Host.LoadLevel(0);
        PlayerPrefs.DeleteAll();
        // Every public static field of these types that is not an array goes back to its default:
        // zero, false or null. Array fields are left as they are.
        foreach (var type in new[] { typeof(GlobalSettings), typeof(PauseMenuOne), typeof(PreCloseScreen), typeof(Application) })
            foreach (var field in type.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => !f.FieldType.IsArray))
                field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
        // A test that ends paused would otherwise leave timeScale at 0, and Frame multiplies each
        // frame's seconds by timeScale.
        Time.timeScale = 1;
        (SystemInfo.systemMemorySize, SystemInfo.processorFrequency) = (4096, 2400);
    }

    /// <summary>
    /// DeviceTime sets the clock to the current time during the load, so the sky is overwritten
    /// afterwards to make the starting state the same on every run.
    /// </summary>
    static Scenes.Game LoadGameAtClearNoon()
    {
        var game = Scenes.LoadGame();
        SetSky(game, 12, TOD_WeatherType.Clear);
        return game;
    }

    static void SetSky(Scenes.Game game, int hour, TOD_WeatherType weather)
    {
        game.sky.Cycle.DateTime = DateTime.Today.AddHours(hour);
        game.sky.Components.Weather.Weather = weather;
    }

    // Noon and clear for 1 s (half the fade), each object switched off and on, 1 s more, then
    // midnight and rain for 2 s; day / night / weather.
    static void DayThenRainyNight<C, T>(Scenes.Game game, C[] parts, Func<C, T> read, T[] halfDay, T[] fullDay, T[] rainyNight) where C : Component
    {
        // The first frame also runs each script's Start. Because the fade is 2 s, one second takes
        // the day part halfway, for example audio from 0.8 down to 0.4.
        Host.Frame(1);
        Assert.Equal(halfDay, parts.Select(read));
        // Deactivating and reactivating calls OnEnable again but not Awake; the full-day values
        // that follow show that this does not undo the half of the fade already done.
        foreach (var part in parts)
        {
            part.gameObject.SetActive(false);
            part.gameObject.SetActive(true);
        }
        Host.Frame(1);
        Assert.Equal(fullDay, parts.Select(read));
        // Two more seconds complete the fade: the day part goes down to zero, and the night and
        // Rain parts come up to full.
        SetSky(game, 0, TOD_WeatherType.Rain);
        Host.Frame(1);
        Host.Frame(1);
        Assert.Equal(rainyNight, parts.Select(read));
    }

    [Fact]
    public void AudioFadesTowardItsLevelWhileItsTimeOrWeatherHolds()
    {
        var game = LoadGameAtClearNoon();
        // The parts are in day, night and weather order; 0.4 is half of the 0.8 volume set in
        // Scenes.
        DayThenRainyNight(game, game.audio, a => a.volume, new[] { 0.4f, 0, 0 }, new[] { 0.8f, 0, 0 }, new[] { 0, 0.8f, 0.8f });
    }

    [Fact]
    public void LightFadesAndIsDisabledAtZero()
    {
        var game = LoadGameAtClearNoon();
        // Intensity 2 halves to 1 after 1 s, and a light at zero is expected to be disabled, so
        // the night light goes from (0, off) to (2, on).
        DayThenRainyNight(game, game.lights, l => (l.intensity, l.enabled),
            new[] { (1f, true), (0f, false), (0f, false) }, new[] { (2f, true), (0f, false), (0f, false) }, new[] { (0f, false), (2f, true), (2f, true) });
    }

    [Fact]
    public void ParticlesFadeTheirEmission()
    {
        var game = LoadGameAtClearNoon();
        DayThenRainyNight(game, game.particles, p => p.emissionRate, new[] { 25f, 0, 0 }, new[] { 50f, 0, 0 }, new[] { 0, 50f, 50f });
    }

    [Fact]
    public void RenderersSwitchAtOnce()
    {
        var game = LoadGameAtClearNoon();
        // A 0.01 s frame is far shorter than any fade, so the switch shows that renderers change
        // at once.
        Host.Frame(0.01f);
        Assert.Equal(new[] { true, false, false }, game.renderers.Select(r => r.enabled));
        SetSky(game, 0, TOD_WeatherType.Rain);
        Host.Frame(0.01f);
        Assert.Equal(new[] { false, true, true }, game.renderers.Select(r => r.enabled));
    }

    [Fact]
    public void DeviceTimeSetsTheSkyClockWhenEnabled()
    {
        var sky = Scenes.Add<TOD_Sky>("Sky");
        var deviceTime = Scenes.Add<DeviceTime>("DeviceTime");
        // Add creates an active object, so DeviceTime's OnEnable has already set the clock; no
        // frame has run yet.
        Assert.InRange(sky.Cycle.DateTime, DateTime.Now.AddSeconds(-5), DateTime.Now);
        sky.Cycle.DateTime = default;
        deviceTime.enabled = false;
        // Setting enabled from false to true calls OnEnable again, which must set the clock once
        // more.
        deviceTime.enabled = true;
        Assert.InRange(sky.Cycle.DateTime, DateTime.Now.AddSeconds(-5), DateTime.Now);
    }

    [Fact]
    public void SoundSettingsAreSavedOnChangeAndRestored()
    {
        Scenes.LoadMenu();
        // On a fresh PlayerPrefs the music slider is expected to start at 0.5.
        Assert.Equal(0.5f, GlobalSettings.sliderVolumeMusic.value);
        GlobalSettings.sliderVolumeEffects.value = 0.3f;
        Host.Frame(0.02f);
        Assert.Equal(0.3f, PlayerPrefs.GetFloat("VolumeEffects"));
        GlobalSettings.sliderVolumeMusic.value = 0.7f;
        Host.Frame(0.02f);
        Assert.Equal(0.7f, PlayerPrefs.GetFloat("VolumeMusic"));
        GlobalSettings.useVibro.isOn = true;
        Host.Frame(0.02f);
        // The reload keeps PlayerPrefs but creates new sliders and a new toggle, so the values can
        // only come from what was saved.
        Scenes.LoadMenu();
        Assert.Equal((0.3f, 0.7f, true), (GlobalSettings.sliderVolumeEffects.value, GlobalSettings.sliderVolumeMusic.value, GlobalSettings.useVibro.isOn));
    }

    [Fact]
    public void TiltControlsAreRestoredByTheNextLoad()
    {
        // saveControls is static and is called with no scene loaded; the load that follows has to
        // read tilt back from PlayerPrefs, overwriting the false set next.
        GlobalSettings.saveControls(true);
        GlobalSettings.tiltControls = false;
        Scenes.LoadMenu();
        Assert.True(GlobalSettings.tiltControls);
    }

    [Fact]
    public void DayCycleIsOnByDefaultSavedAndRestoredOutsideLevels()
    {
        Scenes.LoadMenu();
        Assert.True(GlobalSettings.useDayCycle.isOn);
        GlobalSettings.useDayCycle.isOn = false;
        Host.Frame(0.02f);
        GlobalSettings.dayCycle = true;
        // At level 2 the saved false is read back over the true set just before it; at level 3 the
        // true is kept.
        Scenes.LoadMenu(2);
        Assert.False(GlobalSettings.dayCycle);
        Assert.False(GlobalSettings.useDayCycle.isOn);
        GlobalSettings.dayCycle = true;
        Scenes.LoadMenu(3);
        Assert.True(GlobalSettings.dayCycle);
    }

    /// <summary>
    /// Dropdown indexes are converted to float, so a row of seven floats can be compared with a
    /// preset row such as gp0.
    /// </summary>
    static float[] Widgets() => new[]
    {
        GlobalSettings.textureQuality.value, GlobalSettings.skyQuality.value, GlobalSettings.antiAliasing.value,
        GlobalSettings.cameraFar.value, GlobalSettings.baseMapDist.value, GlobalSettings.treeDist.value, GlobalSettings.grassDist.value,
    };

    [Fact]
    public void PresetsSetTheWidgetsAndAWidgetOffEveryPresetIsCustom()
    {
        var menu = Scenes.LoadMenu();
        var rows = new[] { menu.gp0, menu.gp1, menu.gp2, menu.gp3 };
        var names = new[] { "Fast", "Normal", "High", "Ultra" };
        for (int preset = 0; preset < 4; preset++)
        {
            GlobalSettings.presets.value = preset;
            Host.Frame(0.02f);
            Assert.Equal(rows[preset], Widgets());
            Assert.Equal(names[preset], GlobalSettings.presets.captionText.text);
        }
        menu.graphicsWindow.SetActive(true);
        GlobalSettings.treeDist.value = 0.33f;
        Host.Frame(0.02f);
        // The expected caption begins with four spaces.
        Assert.Equal("    Custom", GlobalSettings.presets.captionText.text);
        Assert.Equal(0.33f, GlobalSettings.treeDist.value);

        // A chosen preset sets clickCustom, so its values are not taken for Custom before they are written.
        GlobalSettings.clickCustom = true;
        // The preset index is still 3, so this frame should write Ultra's row into the widgets and
        // caption again.
        Host.Frame(0.02f);
        Assert.Equal("Ultra", GlobalSettings.presets.captionText.text);
        Assert.Equal(menu.gp3, Widgets());
    }

    [Fact]
    public void ApplySetsTheTerrainsFromTheSlidersAndALoadRestoresIt()
    {
        Scenes.LoadMenu();
        (GlobalSettings.baseMapDist.value, GlobalSettings.treeDist.value, GlobalSettings.grassDist.value) = (0.5f, 0.25f, 1f);
        // Custom is set so that the reload below shows the Custom caption; the expected 550, 162.5
        // and 100 come from the minimum and range pairs set in Scenes.
        GlobalSettings.Custom = true;
        GlobalSettings.ApplyGraphics();
        Scenes.LoadMenu();
        Assert.All(GlobalSettings.tera, t => Assert.Equal((550f, 162.5f, 100f), (t.basemapDistance, t.treeDistance, t.detailObjectDistance)));
        Assert.Equal("    Custom", GlobalSettings.presets.captionText.text);
    }

    /// <summary>
    /// The rows pair texture 0 to 3 with limit 3 to 0 and anti-aliasing 0 to 3 with 0, 2, 4 and 8
    /// samples. Fog is 0.005 − far / 285 but not below 0.0015: at 0.99 this gives about 0.00153,
    /// while at 0.998 it gives about 0.00150, which is less than 0.0015, so the floor is used.
    /// </summary>
    [Theory]
    [InlineData(0, 0, 0, 0.5f, 3, TOD_CloudQualityType.Fastest, TOD_MeshQualityType.Low, 0, 0.005f - 0.5f / 285)]
    [InlineData(1, 1, 1, 0.99f, 2, TOD_CloudQualityType.Density, TOD_MeshQualityType.Medium, 2, 0.005f - 0.99f / 285)]
    [InlineData(2, 2, 2, 0.998f, 1, TOD_CloudQualityType.Bumped, TOD_MeshQualityType.High, 4, 0.0015f)]
    [InlineData(3, 2, 3, 1f, 0, TOD_CloudQualityType.Bumped, TOD_MeshQualityType.High, 8, 0.0015f)]
    public void ApplyMapsTheDropdownsAndFloorsTheFog(int texture, int sky, int aa, float far, int limit, TOD_CloudQualityType clouds, TOD_MeshQualityType mesh, int samples, float fog)
    {
        Scenes.LoadMenu();
        (GlobalSettings.textureQuality.value, GlobalSettings.skyQuality.value, GlobalSettings.antiAliasing.value, GlobalSettings.cameraFar.value) = (texture, sky, aa, far);
        GlobalSettings.ApplyGraphics();
        Assert.Equal((limit, clouds, mesh, samples), (QualitySettings.masterTextureLimit, GlobalSettings.sky.CloudQuality, GlobalSettings.sky.MeshQuality, QualitySettings.antiAliasing));
        Assert.Equal(170 + 830 * far, GlobalSettings.cameraFarDistance);
        Assert.Equal(fog, RenderSettings.fogDensity);
    }

    [Theory]
    [InlineData(4096, 2400, 1, "High Performance")]
    [InlineData(1024, 2400, 0, "Low Performance")]
    public void FirstStartPicksThePresetForTheDeviceOnceAndRestoreDefaultReturnsToIt(int memory, int mhz, int preset, string logged)
    {
        (SystemInfo.systemMemorySize, SystemInfo.processorFrequency) = (memory, mhz);
        var log = new StringWriter();
        var console = Console.Out;
        // Console output is captured to count the performance log line; the finally block restores
        // it even when an assertion fails, so the next tests still print.
        Console.SetOut(log);
        GlobalSettings menu;
        try
        {
            Scenes.LoadMenu();
            Assert.Equal(preset, GlobalSettings.presets.value);
            GlobalSettings.presets.value = 3;
            Host.Frame(0.02f);
            GlobalSettings.ApplyGraphics();
            // The reload must keep preset 3 rather than pick the device's preset again, which is
            // why the log line is expected exactly once.
            menu = Scenes.LoadMenu();
            Assert.Equal(3, GlobalSettings.presets.value);
            menu.restoreDefault();
            Host.Frame(0.02f);
        }
        finally { Console.SetOut(console); }
        Assert.Equal(preset, GlobalSettings.presets.value);
        // Only presets 0 and 1 occur in the data, so the expected row is gp1 for the strong device
        // and gp0 for the weak one.
        Assert.Equal(preset == 1 ? menu.gp1 : menu.gp0, Widgets());
        Assert.Single(log.ToString().Split('\n'), line => line.Contains(logged));
    }

    [Fact]
    public void PauseAndResumeClickStopTimeAndSwapThePanels()
    {
        var game = Scenes.LoadGame();
        Host.Frame(0.02f);
        Assert.Same(game.pause, PreCloseScreen.pauseMen);
        game.pause.Pause();
        // Pause is expected to play the click, stop time, hide UIPlayer and show PauseMain.
        Assert.Equal((true, 0f, false, true, true), (game.click.isPlaying, Time.timeScale, game.uiPlayer.active, game.pauseMain.active, PauseMenuOne.Paused));
        // The click flag is cleared so that the next check proves Resume played the click itself.
        game.click.isPlaying = false;
        game.pause.Resume();
        Assert.Equal((true, 1f, true, false, false), (game.click.isPlaying, Time.timeScale, game.uiPlayer.active, game.pauseMain.active, PauseMenuOne.Paused));

        Host.LoadLevel(3);
        PreCloseScreen.pauseMen = null;
        Scenes.Add<PauseMenuOne>("PauseMenu");
        // With only a pause menu in the scene, pauseMen stays null, so the link seen above is not
        // made by the pause menu itself.
        Assert.Null(PreCloseScreen.pauseMen);
    }

    static void Back()
    {
        // Frame clears the key, so it counts as pressed for this one frame only.
        Host.PressKey(KeyCode.Escape);
        Host.Frame(0.02f);
    }

    [Fact]
    public void BackKeyOpensThePromptThatResumesRatesAndQuits()
    {
        var game = Scenes.LoadGame();
        Host.Frame(0.02f);
        Back();
        Assert.Equal((true, true, 0f), (game.prompt.active, PauseMenuOne.Paused, Time.timeScale));
        Back();
        Assert.Equal((false, false, 1f), (game.prompt.active, PauseMenuOne.Paused, Time.timeScale));
        // The third press opens the prompt again, so the prompt's Resume below has something to
        // close.
        Back();
        game.preClose.Resume();
        Assert.Equal((false, false, 1f), (game.prompt.active, PauseMenuOne.Paused, Time.timeScale));
        game.preClose.rateClick();
        game.preClose.Quito();
        Assert.Equal(("https://example.org/rate", true), (Application.urlAsked, Application.quitAsked));
    }

    [Fact]
    public void BackKeyLeavesAPausedGamePausedAndWaitsForTheAd()
    {
        var game = Scenes.LoadGame();
        Host.Frame(0.02f);
        game.pause.Pause();
        // On a paused game, two presses leave the prompt closed and time stopped.
        Back();
        Back();
        Assert.Equal((false, true, 0f), (game.prompt.active, PauseMenuOne.Paused, Time.timeScale));
        game.pause.Resume();
        // While isWaitAd is set, Back is expected neither to open the prompt nor to pause.
        PreCloseScreen.isWaitAd = true;
        Back();
        Assert.Equal((false, false, 1f), (game.prompt.active, PauseMenuOne.Paused, Time.timeScale));
    }

    [Fact]
    public void MudguardTurnsByTheSteerAngleOnItsRestRotation()
    {
        var game = Scenes.LoadGame();
        // Each expected value is the rest turn of 10 degrees about z followed by a turn of the
        // steer angle about y; for 25 degrees, w = cos 5° × cos 12.5° ≈ 0.9726 and x = −sin 5° ×
        // sin 12.5° ≈ −0.0189.
        foreach (var (angle, expected) in new[] { (25f, new[] { -0.0189, 0.2156, 0.0851, 0.9726 }), (-15f, new[] { 0.0114, -0.1300, 0.0864, 0.9877 }) })
        {
            game.car.CurrentSteerAngle = angle;
            Host.Frame(0.02f);
            var q = game.mudguard.transform.localRotation;
            Assert.Equal(expected, new double[] { q.x, q.y, q.z, q.w }.Select(v => Math.Round(v, 4)));
        }
    }
}
