/*
 * Keeps audio, control, day-cycle and graphics settings in static fields mirrored by UI controls
 * and persisted with PlayerPrefs. Awake copies Inspector references into statics, fills the preset
 * table, then loads saved values or, on first run, picks a preset from memory and CPU speed. Each
 * frame Update saves audio and day-cycle changes and checks whether the graphics sliders still
 * match a preset. ApplyGraphics turns the UI values into engine settings and saves them.
 */
using UnityEngine;
using UnityEngine.UI;

public class GlobalSettings : MonoBehaviour {

	/// <summary>
	/// True in scenes at build index 1 or 2, the only ones where the day-cycle toggle is read and
	/// saved.
	/// </summary>
	public static bool notLevel;
	public static float volumeEffects;
	public static float volumeMusic;
	public static bool vibro;
	public static bool tiltControls;
	public static bool dayCycle;
	public static Slider sliderVolumeEffects;
	public static Slider sliderVolumeMusic;
	public static Toggle useVibro;
	public static Toggle useDayCycle;
	public Slider sliderVolumeEffectsM;
	public Slider sliderVolumeMusicM;
	public Toggle useVibroM;
	public Toggle useDayCycleM;
	public static Terrain[] tera;
	public static TOD_Sky sky;
	public static Dropdown presets;
	public static Dropdown textureQuality;
	public static Dropdown skyQuality;
	public static Dropdown antiAliasing;
	public static Slider cameraFar;
	public static Slider baseMapDist;
	public static Slider treeDist;
	public static Slider grassDist;
	public Terrain[] teraM;
	public TOD_Sky skyM;
	public Dropdown presetsM;
	public Dropdown textureQualityM;
	public Dropdown skyQualityM;
	public Dropdown antiAliasingM;
	public Slider cameraFarM;
	public Slider baseMapDistM;
	public Slider treeDistM;
	public Slider grassDistM;
	public static float cameraFarDistance;
	/// <summary>
	/// Each terrain distance is its min plus its add times the slider value, which the presets keep
	/// between 0 and 1.
	/// </summary>
	public static float minfar;
	public static float addfar;
	public static float baseMapMin;
	public static float baseMapAdd;
	public static float treeDistMin;
	public static float treeDistAdd;
	public static float grassDistMin;
	public static float grassDistAdd;
	public float minfarM;
	public float addfarM;
	public float baseMapMinM;
	public float baseMapAddM;
	public float treeDistMinM;
	public float treeDistAddM;
	public float grassDistMinM;
	public float grassDistAddM;
	public static float[,] arrayPressets = new float[6,7];
	/// <summary>
	/// It and gp0 to gp3 need at least seven elements.
	/// </summary>
	public float[] presetCheck;
	public float[] gp0;
	public float[] gp1;
	public float[] gp2;
	public float[] gp3;
	public float[] gp4;
	public float[] gp5;
	public GameObject graphicsWindow;
	/// <summary>
	/// True when the UI matches no preset; while false, checkQuality rewrites the UI with the
	/// selected preset every frame.
	/// </summary>
	public static bool Custom;
	/// <summary>
	/// Set by restoreDefault to force Custom off until checkQuality reapplies the preset and clears
	/// it.
	/// </summary>
	public static bool clickCustom;
	public float minFog;
	public float addFog;
	public static float SM;
	public static float GHZ;
	public static int recomendPreset;
	public static bool highScreen;

	void Awake(){
		// Overrides the Inspector value before setValues copies it.
		minfarM = 170f;
		if (Application.loadedLevel == 1 || Application.loadedLevel == 2) {
			notLevel = true;
		} else {
			notLevel = false;
		}
		// Relies on MapHolder's Awake having already assigned its static array.
		teraM = MapHolder.terrains;
		clickCustom = false;
		// setValues must come first, because LoadSettings works only through the statics it
		// assigns.
		setValues ();
		arraysInput ();
		LoadSettings ();
	}
	void Update(){
		checkVolume ();
		// Must run before checkQuality, or a slider moved this frame would be reset to the preset
		// before Custom turns true.
		checkCustomPlayer ();
		checkQuality ();
		checkDayCycle ();
	}
	public void checkDayCycle(){
		if (notLevel) {
			// Saves only when the toggle differs from the cached flag.
			if (dayCycle != useDayCycle.isOn) {
				saveDayCycle ();
			}
		}
	}
	public static void saveDayCycle(){
		dayCycle = useDayCycle.isOn;
		if (dayCycle) {
			PlayerPrefs.SetInt("DayCycle", 1);
		} else {
			PlayerPrefs.SetInt("DayCycle", 0);
		}
	}
	public void checkVolume(){
		// A change in any of the three saves all three.
		if (volumeEffects != sliderVolumeEffects.value) {
				saveVolume ();
		}
		if (volumeMusic != sliderVolumeMusic.value) {
			saveVolume ();
		}
		if (vibro != useVibro.isOn) {
			saveVolume ();
		}
	}
	public static void saveVolume(){
		volumeEffects = sliderVolumeEffects.value;
		volumeMusic = sliderVolumeMusic.value;
		vibro = useVibro.isOn;
		PlayerPrefs.SetFloat ("VolumeEffects", volumeEffects);
		PlayerPrefs.SetFloat ("VolumeMusic", volumeMusic);
		if (vibro) {
			PlayerPrefs.SetInt ("Vibro", 1);
		} else {
			PlayerPrefs.SetInt ("Vibro", 0);
		}
	}
	public static void saveControls(bool tiltctrl){
		tiltControls = tiltctrl;
		if (tiltctrl) {
			// Stored as float 1 or 0; LoadSettings reads it back with GetFloat.
			PlayerPrefs.SetFloat ("tiltControl", 1);
		} else {
			PlayerPrefs.SetFloat ("tiltControl", 0);
		}
	}
	public static void ApplyGraphics(){
		// Tera
		for (int i = 0; i < tera.Length; i++) {
				// Example: min 100, add 900 and slider 0.17 give 100 + 153 = 253.
				tera[i].basemapDistance = baseMapMin + baseMapAdd * baseMapDist.value;
				tera[i].treeDistance = treeDistMin + treeDistAdd * treeDist.value;
				tera[i].detailObjectDistance = grassDistMin + grassDistAdd * grassDist.value;
		}
		//Texture Quality
		if (textureQuality.value == 0){
			// Index 0 to 3 maps to masterTextureLimit 3 to 0, so a higher index skips fewer mip
			// levels; other indexes leave it unchanged.
			QualitySettings.masterTextureLimit = 3;
		}
		if (textureQuality.value == 1){
			QualitySettings.masterTextureLimit = 2;
		}
		if (textureQuality.value == 2){
			QualitySettings.masterTextureLimit = 1;
		}
		if (textureQuality.value == 3){
			QualitySettings.masterTextureLimit = 0;
		}
		// Sky Quality
		if (skyQuality.value == 0){
			// Index 0 to 2 picks the cloud and mesh quality levels in rising order.
			sky.CloudQuality = TOD_CloudQualityType.Fastest;
		}
		if (skyQuality.value == 1){
			sky.CloudQuality = TOD_CloudQualityType.Density;
		}
		if (skyQuality.value == 2){
			sky.CloudQuality = TOD_CloudQualityType.Bumped;
		}
		if (skyQuality.value == 0){
			sky.MeshQuality = TOD_MeshQualityType.Low;
		}
		if (skyQuality.value == 1){
			sky.MeshQuality = TOD_MeshQualityType.Medium;
		}
		if (skyQuality.value == 2){
			sky.MeshQuality = TOD_MeshQualityType.High;
		}
		// AA
		if (antiAliasing.value == 0){
			// Index 0 to 3 gives 0, 2, 4 or 8 samples.
			QualitySettings.antiAliasing = 0;
		}
		if (antiAliasing.value == 1){
			QualitySettings.antiAliasing = 2;
		}
		if (antiAliasing.value == 2){
			QualitySettings.antiAliasing = 4;
		}
		if (antiAliasing.value == 3){
			QualitySettings.antiAliasing = 8;
		}
		// Far Camera
		cameraFarDistance = minfar + addfar * cameraFar.value;
		// Slider 0 gives 0.005 and 0.5 gives about 0.00325; from about 0.9975 up the result falls
		// below 0.0015 and is clamped there.
		RenderSettings.fogDensity = 0.005f - (cameraFar.value / 285);
		if (RenderSettings.fogDensity < 0.0015f) {
			RenderSettings.fogDensity = 0.0015f;
		}

		//SAVE PLAYER SETTINGS
		SaveGraphics ();
	}
	public static void SaveGraphics(){
		if (Custom) {
			PlayerPrefs.SetInt ("GraphicsSave.custom", 1);
		} else {
			PlayerPrefs.SetInt ("GraphicsSave.custom", 0);
		}
		PlayerPrefs.SetInt ("GraphicsSave.presets", presets.value);
		PlayerPrefs.SetInt ("GraphicsSave.textureQuality", textureQuality.value);
		PlayerPrefs.SetInt ("GraphicsSave.skyQuality", skyQuality.value);
		PlayerPrefs.SetInt ("GraphicsSave.AA", antiAliasing.value);
		PlayerPrefs.SetFloat ("GraphicsSave.cameraFar", cameraFar.value);
		PlayerPrefs.SetFloat ("GraphicsSave.baseMapDist", baseMapDist.value);
		PlayerPrefs.SetFloat ("GraphicsSave.treeDist", treeDist.value);
		PlayerPrefs.SetFloat ("GraphicsSave.grassDist", grassDist.value);
	}
	public void restoreDefault(){
		// Makes the next checkCustomPlayer pass keep Custom false.
		clickCustom = true;
		Custom = false;
		presets.value = recomendPreset;
		if (recomendPreset==0) {
			ppFast ();
		}
		if (recomendPreset==1) {
			ppNormal ();
		}
		ApplyGraphics ();
	}
	public static void LoadSettings(){		
		//LOAD GRAPHICS
		if (PlayerPrefs.HasKey ("GraphicsSave.presets")) {
			SM = SystemInfo.systemMemorySize;
			GHZ = SystemInfo.processorFrequency;
			// Preset 1 needs at least 1300 MHz and 1800 MB, so 1200 MHz with 4000 MB gives preset
			// 0.
			if (GHZ >= 1300 & SM >= 1800) {
				recomendPreset = 1;
			} else {
				recomendPreset = 0;
			}
			if (Screen.width > 1000 | Screen.height > 1400) {
				highScreen = true;
			}
			// Restoring Custom stops checkQuality from replacing saved custom slider values with
			// preset values.
			if (PlayerPrefs.GetInt ("GraphicsSave.custom")==1) {
				Custom = true;
			} else {
				Custom = false;
			}
			presets.value = PlayerPrefs.GetInt ("GraphicsSave.presets");
			textureQuality.value = PlayerPrefs.GetInt ("GraphicsSave.textureQuality");
			skyQuality.value = PlayerPrefs.GetInt ("GraphicsSave.skyQuality");
			antiAliasing.value = PlayerPrefs.GetInt ("GraphicsSave.AA");
			cameraFar.value = PlayerPrefs.GetFloat ("GraphicsSave.cameraFar");
			baseMapDist.value = PlayerPrefs.GetFloat ("GraphicsSave.baseMapDist");
			treeDist.value = PlayerPrefs.GetFloat ("GraphicsSave.treeDist");
			grassDist.value = PlayerPrefs.GetFloat ("GraphicsSave.grassDist");
			ApplyGraphics ();
		} else {
			SM = SystemInfo.systemMemorySize;
			GHZ = SystemInfo.processorFrequency;
			if (GHZ >= 1300 & SM >= 1800) {
				recomendPreset = 1;
				GoogleAnalytics.Instance.LogScreen ("Detected High Performance Device , Was seted Normal Quality");
			} else {
				recomendPreset = 0;
				GoogleAnalytics.Instance.LogScreen ("Detected Low Performance Device , Was seted Fast Quality");
			}
			// On first run the recommended preset goes into the UI and ApplyGraphics saves it,
			// creating the keys checked above.
			presets.value = recomendPreset;
			if (recomendPreset==0) {
				ppFast ();
			}
			if (recomendPreset==1) {
				ppNormal ();
			}
			ApplyGraphics ();
		}
		//LOAD AUDIO
		if (PlayerPrefs.HasKey ("VolumeEffects")) {
			// saveVolume writes all three audio keys together, so the effects key stands for all.
			sliderVolumeEffects.value = PlayerPrefs.GetFloat ("VolumeEffects");
			volumeEffects = sliderVolumeEffects.value;
			sliderVolumeMusic.value = PlayerPrefs.GetFloat ("VolumeMusic");
			volumeMusic = sliderVolumeMusic.value;
			if(PlayerPrefs.GetInt ("Vibro")==0){
				useVibro.isOn = false;
			}else{
				useVibro.isOn = true;
			}
			vibro = useVibro.isOn;
		} else {
			// The effects slider and vibration toggle keep their scene values; if the cached
			// effects volume differs, the first checkVolume saves all three.
			sliderVolumeMusic.value = 0.5f;
			volumeMusic = sliderVolumeMusic.value;
		}
		//Load Controls
		if (PlayerPrefs.HasKey ("tiltControl")) {
			// A missing key leaves tiltControls unchanged.
			if (PlayerPrefs.GetFloat ("tiltControl") == 1) {
				tiltControls = true;
			} else {
				tiltControls = false;
			}
		}
		//Load Sky Cycle
		if (notLevel) {
			// A missing key means on, and syncing the toggle keeps checkDayCycle from saving on
			// the first frame.
			if (PlayerPrefs.HasKey ("DayCycle")) {
				if (PlayerPrefs.GetInt ("DayCycle") == 1) {
					dayCycle = true;
				} else {
					dayCycle = false;
				}
			} else {
				dayCycle = true;
			}
			useDayCycle.isOn = dayCycle;
		}
	}

	/// <summary>
	/// Only writes the UI; engine settings change when ApplyGraphics next reads these controls.
	/// </summary>
	public static void presetsChange(int tq, int sq, int aa, float cf, float bmd, float td, float gd){
		textureQuality.value = tq;
		skyQuality.value = sq;
		antiAliasing.value = aa;
		cameraFar.value = cf;
		baseMapDist.value = bmd;
		treeDist.value = td;
		grassDist.value = gd;
	}

	/// <summary>
	/// checkQuality maps preset dropdown indexes 0 to 3 to these four; ppHigh matches pGood.
	/// </summary>
	public static void ppFast(){
		presetsChange (3,1,0,0f,0f,0f,0f);
	}
	public static void ppNormal(){
		presetsChange (3,2,0,0.25f,0.17f,0.17f,0.18f);
	}
	public static void ppHigh(){
		presetsChange (3,2,0,0.62f,0.59f,0.48f,0.52f);
	}
	public static void ppUltra(){
		presetsChange (3,2,1,1f,1f,1f,1f);
	}

	public static void pVeryLow(){
		presetsChange (0,0,0,0f,0f,0f,0f);
	}
	public static void pLow(){
		presetsChange (1,0,0,0.10f,0.07f,0.092f,0.118f);
	}
	public static void pMedium(){
		presetsChange (2,1,0,0.288f,0.3f,0.23f,0.33f);
	}
	public static void pGood(){
		presetsChange (3,2,0,0.62f,0.59f,0.48f,0.52f);
	}
	public static void pHigh(){
		presetsChange (3,2,1,0.77f,0.79f,0.7f,0.61f);
	}
	public static void pUltra(){
		presetsChange (3,2,2,1f,1f,1f,1f);
	}
	public void checkCustomPlayer(){
		// Counts run only while the graphics window is active; otherwise Custom keeps its value.
		if (graphicsWindow.active) {
			presetCheck [0] = textureQuality.value;
			presetCheck [1] = skyQuality.value;
			presetCheck [2] = antiAliasing.value;
			presetCheck [3] = cameraFar.value;
			presetCheck [4] = baseMapDist.value;
			presetCheck [5] = treeDist.value;
			presetCheck [6] = grassDist.value;
			float verylow = 0;
			float low = 0;
			float medium = 0;
			float high = 0;
			// A counter grows on a match and resets on a mismatch, so it reaches 7 only when all
			// seven values equal that row. Under preset 1, moving only the tree slider to 0.2
			// resets low at index 5, and it ends at 1.
			for (int i = 0; i < 7; i++) {
				if (presetCheck [i] == gp0 [i]) {
					verylow = verylow + 1;
				} else {
					verylow = 0;
				}
				if (presetCheck [i] == gp1 [i]) {
					low = low + 1;
				} else {
					low = 0;
				}
				if (presetCheck [i] == gp2 [i]) {
					medium = medium + 1;
				} else {
					medium = 0;
				}
				if (presetCheck [i] == gp3 [i]) {
					high = high + 1;
				} else {
					high = 0;
				}
			}
			if (!clickCustom) {
				if (verylow == 7 | low == 7 | medium == 7 | high == 7) {
					Custom = false;
				} else {
					Custom=true;
				}
			} else {
				Custom = false;
			}
		}
	}
	private void checkQuality(){
		if (!Custom) {
			// Only the UI is rewritten here; ApplyGraphics is not called.
			if (presets.value == 0){
				ppFast ();
			}
			if (presets.value == 1){
				ppNormal ();
			}
			if (presets.value == 2){
				ppHigh ();
			}
			if (presets.value == 3){
				ppUltra ();
			}
			// Written directly so it can show Custom while the value still holds a preset index.
			presets.captionText.text = presets.options [presets.value].text;
			clickCustom = false;
		} else {
			presets.captionText.text = "    Custom";
		}
	}
	void setValues(){
		// These are static, so with several instances the last Awake wins.
		useDayCycle = useDayCycleM;
		tera = teraM;
		sky = skyM;
		presets = presetsM;
		textureQuality = textureQualityM;
		skyQuality = skyQualityM;
		antiAliasing = antiAliasingM;
		cameraFar = cameraFarM;
		baseMapDist = baseMapDistM;
		treeDist = treeDistM;
		grassDist = grassDistM;
		minfar = minfarM;
		addfar = addfarM;
		baseMapMin = baseMapMinM;
		baseMapAdd = baseMapAddM;
		treeDistMin = treeDistMinM;
		treeDistAdd = treeDistAddM;
		grassDistMin = grassDistMinM;
		grassDistAdd = grassDistAddM;
		sliderVolumeEffects = sliderVolumeEffectsM;
		sliderVolumeMusic = sliderVolumeMusicM;
		useVibro = useVibroM;
	}
	void arraysInput(){
		// Rows 0 to 3 match ppFast, ppNormal, ppHigh and ppUltra.
		arraysSet(0,3,1,0,0,0,0,0);
		arraysSet(1,3,2,0,0.25f,0.17f,0.17f,0.18f);
		arraysSet(2,3,2,0,0.62f,0.59f,0.48f,0.52f);
		arraysSet(3,3,2,1,1,1,1,1);
	}
	void arraysSet(int row, float tq, float sq, float aa, float cf, float bmd, float td, float gd){
		arrayPressets [row,0] = tq;
		arrayPressets [row,1] = sq;
		arrayPressets [row,2] = aa;
		arrayPressets [row,3] = cf;
		arrayPressets [row,4] = bmd;
		arrayPressets [row,5] = td;
		arrayPressets [row,6] = gd;
		// Each call recopies all four rows, so gp0 to gp3 are complete only after the last call.
		for (int d = 0; d < 7; d++) {
			gp0 [d] = arrayPressets [0, d];
		}
		for (int d = 0; d < 7; d++) {
			gp1 [d] = arrayPressets [1, d];
		}
		for (int d = 0; d < 7; d++) {
			gp2 [d] = arrayPressets [2, d];
		}
		for (int d = 0; d < 7; d++) {
			gp3 [d] = arrayPressets [3, d];
		}
	}
}
