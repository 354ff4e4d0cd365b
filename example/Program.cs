// The start: loads the game's scenes as the engine would (Scenes), from the game's own scripts on
// the stand-ins in stubs/, then plays the player's clicks and keys and prints what each script did.
using System;
using System.Linq;
using UnityEngine;

// Every value printed here lives in a static field or in GlobalSettings.tera, not on a scene
// object, so the same printout can be compared before and after a menu reload.
void PrintGraphics()
{
    foreach (var t in GlobalSettings.tera)
        Console.WriteLine($"  {t.gameObject.name}: base map {t.basemapDistance}, trees {t.treeDistance}, grass {t.detailObjectDistance}");
    Console.WriteLine($"  texture limit {QualitySettings.masterTextureLimit}, clouds {GlobalSettings.sky.CloudQuality}, mesh {GlobalSettings.sky.MeshQuality}, AA {QualitySettings.antiAliasing}");
    Console.WriteLine($"  far distance {GlobalSettings.cameraFarDistance}, fog density {RenderSettings.fogDensity}, caption '{GlobalSettings.presets.captionText.text}', Custom {GlobalSettings.Custom}");
}

Console.WriteLine("1. Menu scene, first start on a strong device");
(SystemInfo.systemMemorySize, SystemInfo.processorFrequency, Screen.width, Screen.height) = (4096, 2400, 1920, 1080);
var settings = Scenes.LoadMenu();
Console.WriteLine($"  recommended preset {GlobalSettings.recomendPreset}, music {GlobalSettings.volumeMusic}, day cycle {GlobalSettings.dayCycle}");
PrintGraphics();

Console.WriteLine("2. Sound, vibration, day cycle and tilt controls changed");
GlobalSettings.sliderVolumeEffects.value = 0.3f;
GlobalSettings.sliderVolumeMusic.value = 0.7f;
GlobalSettings.useVibro.isOn = true;
GlobalSettings.useDayCycle.isOn = false;
GlobalSettings.saveControls(true);
// The widget fields raise no change event, so the menu's code can only react to these writes when
// it runs, which is why a frame follows before the saved values are read back.
Host.Frame(0.02f);
Console.WriteLine($"  saved: effects {PlayerPrefs.GetFloat("VolumeEffects")}, music {PlayerPrefs.GetFloat("VolumeMusic")}, vibration {PlayerPrefs.GetInt("Vibro")}, tilt {PlayerPrefs.GetFloat("tiltControl")}, day cycle {PlayerPrefs.GetInt("DayCycle")}");

Console.WriteLine("3. Far camera slider moved to 0.6 in the open graphics window, then Apply");
// The window is opened before the slider moves, as the tests do before they expect a moved slider
// to turn the caption to Custom.
settings.graphicsWindow.SetActive(true);
GlobalSettings.cameraFar.value = 0.6f;
Host.Frame(0.02f);
// The tests expect the far distance to be 170 + 830 × slider, so the slider at 0.6 should print
// 668 here.
GlobalSettings.ApplyGraphics();
PrintGraphics();

Console.WriteLine("4. Menu scene loaded again");
// LoadLevel drops every object but keeps PlayerPrefs and all statics, so what prints next comes
// back from the values saved in steps 2 and 3.
settings = Scenes.LoadMenu();
Console.WriteLine($"  effects {GlobalSettings.volumeEffects}, music {GlobalSettings.volumeMusic}, vibration {GlobalSettings.vibro}, tilt {GlobalSettings.tiltControls}, day cycle {GlobalSettings.dayCycle}");
PrintGraphics();

Console.WriteLine("5. Restore default");
// The tests expect restoreDefault to put back the preset chosen for the device at the first start.
settings.restoreDefault();
Host.Frame(0.02f);
Console.WriteLine($"  preset {GlobalSettings.presets.value}, caption '{GlobalSettings.presets.captionText.text}'");

Console.WriteLine("6. Game scene: DeviceTime");
var weather = TOD_WeatherType.Rain;
// DeviceTime sets the sky clock when it is enabled, which happens while the scene loads, so both
// printed times should agree to within the load.
var game = Scenes.LoadGame();
Console.WriteLine($"  sky clock {game.sky.Cycle.DateTime:HH:mm:ss}, local time {DateTime.Now:HH:mm:ss}");

Console.WriteLine("7. Day, night and weather, each held for 3 s (fade time 2 s); day / night / weather:");
// The sky counts hours 6 to 17 as day, so noon is day and midnight is night; only the third state
// matches the Rain that the weather scripts wait for.
foreach (var (label, hour, now) in new[] { ("noon, clear", 12, TOD_WeatherType.Clear), ("midnight, clear", 0, TOD_WeatherType.Clear), ($"midnight, {weather}", 0, weather) })
{
    game.sky.Cycle.DateTime = DateTime.Today.AddHours(hour);
    game.sky.Components.Weather.Weather = now;
    // The 30 frames of 0.1 s make 3 s, longer than the 2 s fade, so each script ends at its full
    // level or at zero.
    for (int i = 0; i < 30; i++) Host.Frame(0.1f);
    Console.WriteLine($"  {label}: volume {string.Join(" / ", game.audio.Select(a => a.volume))}; intensity {string.Join(" / ", game.lights.Select(l => $"{l.intensity} {(l.enabled ? "on" : "off")}"))}; emission {string.Join(" / ", game.particles.Select(p => p.emissionRate))}; renderer {string.Join(" / ", game.renderers.Select(r => r.enabled ? "on" : "off"))}");
}

Console.WriteLine("8. Pause menu");
void PrintPause(string step) => Console.WriteLine($"  {step}: click played {game.click.isPlaying}, time scale {Time.timeScale}, UIPlayer shown {game.uiPlayer.active}, PauseMain shown {game.pauseMain.active}, Paused {PauseMenuOne.Paused}");
game.pause.Pause();
PrintPause("Pause");
// The click flag is cleared here so that the next print shows whether Resume itself played the
// click.
game.click.isPlaying = false;
game.pause.Resume();
PrintPause("Resume");
Console.WriteLine($"  PreCloseScreen holds the pause menu: {PreCloseScreen.pauseMen == game.pause}");

Console.WriteLine("9. Back key");
void PrintPrompt(string step) => Console.WriteLine($"  {step}: prompt shown {game.prompt.active}, Paused {PauseMenuOne.Paused}, time scale {Time.timeScale}");
// Frame clears the pressed key, so each call holds Escape down for exactly one frame.
void Back(string step)
{
    Host.PressKey(KeyCode.Escape);
    Host.Frame(0.02f);
    PrintPrompt(step);
}
Back("Back");
Back("Back again");
game.pause.Pause();
// The tests expect two Back presses on a paused game to leave the prompt closed and the game still
// paused.
Back("Paused first, Back");
Back("Back again");
game.pause.Resume();
Back("Resumed, Back");
game.preClose.Resume();
PrintPrompt("prompt's Resume");
game.preClose.rateClick();
game.preClose.Quito();
Console.WriteLine($"  URL asked {Application.urlAsked}, quit asked {Application.quitAsked}");

Console.WriteLine("10. Car steering; mudguard at rest turned 10 degrees about z");
// The tests expect 25 degrees to print (-0.0189, 0.2156, 0.0851, 0.9726): the rest turn of 10
// degrees about z, followed by a turn of the steer angle about y.
foreach (var angle in new[] { 25f, -15f })
{
    game.car.CurrentSteerAngle = angle;
    Host.Frame(0.02f);
    Console.WriteLine($"  steer {angle}: mudguard local rotation {game.mudguard.transform.localRotation}");
}
