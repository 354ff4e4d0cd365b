// The scenes of the start, built as the engine loads them: each object made inactive, its
// Inspector fields set, then activated, so that Awake and OnEnable see the Inspector values.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Vehicles.Car;

public static class Scenes
{
    /// <summary>
    /// The object is active from the start, so Awake and OnEnable have already run before the
    /// caller can set any field; use this only where no Inspector value matters at wake-up.
    /// </summary>
    public static T Add<T>(string name) where T : Component, new() => new GameObject(name).AddComponent<T>();

    public static T Build<T>(string name, Action<T> inspector) where T : Component, new()
    {
        var gameObject = new GameObject(name);
        gameObject.SetActive(false);
        // AddComponent on an inactive object wakes nothing, so fields set by the inspector action,
        // and components it adds itself, are all in place before SetActive(true) wakes them in the
        // order they were added.
        var component = gameObject.AddComponent<T>();
        inspector(component);
        gameObject.SetActive(true);
        return component;
    }

    /// <summary>The menu scene (level 1), or the settings of another level, after its first frame.</summary>
    public static GlobalSettings LoadMenu(int level = 1)
    {
        // The level number reaches the settings script through Application.loadedLevel; the tests
        // expect the saved day cycle to be read back at level 2 but not at level 3.
        Host.LoadLevel(level);
        // MapHolder is built before GlobalSettings, so its Awake and OnEnable have run with both
        // terrains set before the settings script wakes.
        Build<MapHolder>("MapHolder", m => m.terrainsShow = new[] { Add<Terrain>("Terrain 1"), Add<Terrain>("Terrain 2") });
        // Added already active, so its OnEnable makes it TOD_Sky.Instance, the last sky enabled,
        // before GlobalSettings wakes and before LoadGame replaces it.
        var sky = Add<TOD_Sky>("Sky");
        var menu = Build<GlobalSettings>("GlobalSettings", s =>
        {
            s.presetsM = Add<Dropdown>("Presets");
            // The tests expect the caption to show these names for presets 0 to 3.
            s.presetsM.options.AddRange(new[] { "Fast", "Normal", "High", "Ultra" }.Select(t => new Dropdown.OptionData(t)));
            s.presetsM.captionText = Add<Text>("Caption");
            s.textureQualityM = Add<Dropdown>("Texture quality");
            s.skyQualityM = Add<Dropdown>("Sky quality");
            s.antiAliasingM = Add<Dropdown>("Anti-aliasing");
            s.cameraFarM = Add<Slider>("Far camera");
            s.baseMapDistM = Add<Slider>("Base map distance");
            s.treeDistM = Add<Slider>("Tree distance");
            s.grassDistM = Add<Slider>("Grass distance");
            s.sliderVolumeEffectsM = Add<Slider>("Effects");
            s.sliderVolumeMusicM = Add<Slider>("Music");
            s.useVibroM = Add<Toggle>("Vibration");
            s.useDayCycleM = Add<Toggle>("Day cycle");
            s.graphicsWindow = new GameObject("Graphics window");
            s.graphicsWindow.SetActive(false);
            s.skyM = sky;
            (s.addfarM, s.baseMapMinM, s.baseMapAddM, s.treeDistMinM, s.treeDistAddM, s.grassDistMinM, s.grassDistAddM) = (830, 100, 900, 50, 450, 20, 80);
            (s.gp0, s.gp1, s.gp2, s.gp3, s.presetCheck) = (new float[7], new float[7], new float[7], new float[7], new float[7]);
        });
        // Start runs on this frame, not in Build, so the returned settings have already been
        // through one Start and one Update.
        Host.Frame(0.02f);
        return menu;
    }

    /// <summary>
    /// The handles the start and the tests read or drive after LoadGame.
    /// </summary>
    public class Game
    {
        public TOD_Sky sky;
        public AudioSource[] audio;
        public Light[] lights;
        public ParticleSystem[] particles;
        public Renderer[] renderers;
        public GameObject uiPlayer, pauseMain, prompt;
        public AudioSource click;
        public PauseMenuOne pause;
        public PreCloseScreen preClose;
        public CarController car;
        public Mudguard mudguard;
    }

    /// <summary>
    /// A level: the day, night and weather scripts (fade time 2 s; the weather ones at rain) in
    /// day / night / weather order, the pause menu, the Back key prompt and a car.
    /// </summary>
    public static Game LoadGame()
    {
        // One weather type shared by the three weather scripts, so the sky's weather must be set
        // to Rain for them to show.
        var weather = TOD_WeatherType.Rain;
        Host.LoadLevel(3);
        // The sky comes before DeviceTime, so a sky already exists, as the last one enabled, when
        // DeviceTime is enabled and sets the clock.
        var game = new Game { sky = Add<TOD_Sky>("Sky") };
        Add<DeviceTime>("DeviceTime");
        // Each script is added inside Build, so it wakes after its source's volume of 0.8 is set;
        // the tests expect day audio at 0.4 after 1 s of the 2 s fade and at 0.8 after 2 s.
        game.audio = new[]
        {
            Build<AudioSource>("Audio at day", a => { a.volume = 0.8f; a.gameObject.AddComponent<AudioAtDay>().fadeTime = 2; }),
            Build<AudioSource>("Audio at night", a => { a.volume = 0.8f; a.gameObject.AddComponent<AudioAtNight>().fadeTime = 2; }),
            Build<AudioSource>("Audio at weather", a => { a.volume = 0.8f; var w = a.gameObject.AddComponent<AudioAtWeather>(); (w.fadeTime, w.type) = (2, weather); }),
        };
        game.lights = new[]
        {
            Build<Light>("Light at day", l => { l.intensity = 2; l.gameObject.AddComponent<LightAtDay>().fadeTime = 2; }),
            Build<Light>("Light at night", l => { l.intensity = 2; l.gameObject.AddComponent<LightAtNight>().fadeTime = 2; }),
            Build<Light>("Light at weather", l => { l.intensity = 2; var w = l.gameObject.AddComponent<LightAtWeather>(); (w.fadeTime, w.type) = (2, weather); }),
        };
        game.particles = new[]
        {
            Build<ParticleSystem>("Particles at day", p => { p.emissionRate = 50; p.gameObject.AddComponent<ParticleAtDay>().fadeTime = 2; }),
            Build<ParticleSystem>("Particles at night", p => { p.emissionRate = 50; p.gameObject.AddComponent<ParticleAtNight>().fadeTime = 2; }),
            Build<ParticleSystem>("Particles at weather", p => { p.emissionRate = 50; var w = p.gameObject.AddComponent<ParticleAtWeather>(); (w.fadeTime, w.type) = (2, weather); }),
        };
        // The renderers get no fade time; the tests expect them to switch on the first frame after
        // the sky changes.
        game.renderers = new[]
        {
            Build<Renderer>("Render at day", r => r.gameObject.AddComponent<RenderAtDay>()),
            Build<Renderer>("Render at night", r => r.gameObject.AddComponent<RenderAtNight>()),
            Build<Renderer>("Render at weather", r => r.gameObject.AddComponent<RenderAtWeather>().type = weather),
        };
        new GameObject("AdmobAndSoOn");
        game.uiPlayer = new GameObject("UIPlayer");
        game.pauseMain = new GameObject("PauseMain");
        game.pauseMain.SetActive(false);
        // actWindow is added inside the AudioSource's own Build because the stubbed
        // RequireComponent adds nothing, so the source has to exist first for clicksound to find
        // it.
        game.click = Build<AudioSource>("Window", a => a.gameObject.AddComponent<actWindow>());
        // Built after UIPlayer, PauseMain and the click exist, so all three fields are set before
        // the pause menu wakes.
        game.pause = Build<PauseMenuOne>("PauseMenu", p => (p.UIPlayer, p.PauseMain, p.sfx) = (game.uiPlayer, game.pauseMain, game.click.GetComponent<actWindow>()));
        game.prompt = new GameObject("PreClose");
        game.prompt.SetActive(false);
        // Built after the pause menu; the tests expect pauseMen to hold that menu after one frame,
        // but not when a pause menu is added with no PreCloseScreen.
        game.preClose = Build<PreCloseScreen>("PreCloseScreen", p => (p.PreClose, p.rateUrl) = (game.prompt, "https://example.org/rate"));
        game.car = Add<CarController>("Car");
        // The rest rotation is the z turn of 10 degrees that the steer angle is added onto.
        game.mudguard = Build<Mudguard>("Mudguard", m => (m.carController, m.transform.localRotation) = (game.car, Quaternion.Euler(0, 0, 10)));
        return game;
    }
}
