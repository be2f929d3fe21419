/*
 * Runs the game's screens as modes, each with an init, a per-frame update and a free step, and
 * owns the shared cameras, sprite renderers, audio sources and pooled objects. Awake resets the
 * static state and builds four cameras and two sprite renderers that share eight rendering
 * parameter sets. Each Update calls the current mode's init on every frame until InitPhaseGameDone
 * is set, runs the mode, ages pooled effects and draws the fade box. A screen ends once WantExit
 * is set and the fade is opaque. Its free step then runs once, and when FreeAsync is null or done,
 * NextMode picks the next screen and the flags reset.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The game's start: owns the cameras, the sprite renderers, the sounds and the pools, and runs
/// the screens in turn (logo, title, battle, ending, tutorial) with a fade between them.
/// </summary>
public class GameController : MonoBehaviour
{
	public enum Mode
	{
		LOGO = 0,
		TITLE,
		GAME,
		ENDING,
		TUTORIAL,
	}

	/// <summary>
	/// Layer numbers handed to the 2D overlay and 3D effect renderers in Awake.
	/// </summary>
	public static class LAYER
	{
		public const int SPRITE2D = 8;
		public const int SPRITE3D = 9;
	}

	public class Options
	{
		public int ControlMode = 0;
	}

	public const string LogoMovieFile = "HyperLogo.mp4";

	/// <summary>
	/// Set in Awake; PlayExtra2D and PlayExtra3D go through it, so they need a live GameController.
	/// </summary>
	public static GameController GCO;
	public static Mode CurrentMode;
	/// <summary>
	/// Column read by AllTextScript.Get and the CharacterDataScript names; values outside 0 to 2
	/// read as English.
	/// </summary>
	public static int CurrentLanguage = AllTextScript.LANGUAGE.ENGLISH;
	public static Options DataOption = new Options();

	public static SpriteRenderer SpriteOverlay;
	public static SpriteRenderer SpriteEffect;
	public static GameObject TheCamera;
	public static GameObject TheCamera2D;
	public static GameObject TheCameraDialog;
	public static GameObject TheCameraCutScene;

	/// <summary>
	/// Copied from Time.deltaTime at the start of each Update, so every script reads the same frame
	/// time.
	/// </summary>
	public static float DeltaTimeFloat;
	/// <summary>
	/// Alpha 1 is full black. Awake starts it at 1, so a negative SpeedFade fades the first screen
	/// in. SpeedFade is alpha per second: at 2, a fade from 0 to 1 takes 0.5 s.
	/// </summary>
	public static Color ColorFade;
	public static float SpeedFade;
	public static bool WantExit;
	public static bool InitPhaseGameDone;
	public static int VblCounter_Display;
	public static int VblCounter_Display2;
	public static bool EscapeIsQuit;
	/// <summary>
	/// The switch to the next mode waits until this load is done; null means nothing to wait for.
	/// </summary>
	public static AsyncOperation FreeAsync;
	public static float AndroidTVOverscan = 1;
	public static float AndroidTVOverscanOffsetPixelX = 0;
	public static float AndroidTVOverscanOffsetPixelY = 0;

	// Image effects of the cameras belong to the renderer; their settings are kept here.
	public static bool Vignetting, SpeedLine, CutScene, MotionBlur, DialogMotionBlur;
	public static float VignettingValue, VignettingSpeed, VignettingBlur;

	public AudioClip Sound_PlayerTurn, Sound_Fouit, Sound_Change, Sound_ValidationShort, Sound_Bad, Sound_Back;
	public AudioClip Sound_Barrier, Sound_Flash, Sound_ChocBoss, Sound_Break, Sound_Cursor, Sound_Open, FootStepHeavy;

	public AudioSource Audio2D;
	public AudioSource Music;

	/// <summary>
	/// Keeps the free step from running again while FreeAsync needs several frames.
	/// </summary>
	bool Freeing;

	/// <summary>
	/// Life counts down each frame; at 0 or below the object is turned off and GetEffect may reuse
	/// it for an effect of the same name.
	/// </summary>
	struct Effect
	{
		public GameObject Obj;
		public float Life;
	}

	/// <summary>
	/// These pools are static, so Awake clears them, and FreePools destroys their objects.
	/// </summary>
	static List<Effect> Effects = new List<Effect>();
	static List<GameObject> Rings = new List<GameObject>();
	static List<GameObject> Arrows = new List<GameObject>();

	static GameObject NewCamera(string name, bool enabled)
	{
		GameObject g = new GameObject(name);
		g.AddComponent<Camera>().enabled = enabled;
		return g;
	}

	void Awake()
	{
		GCO = this;
		CurrentMode = Mode.LOGO;
		WantExit = false;
		InitPhaseGameDone = false;
		EscapeIsQuit = true;
		ColorFade = new Color(0, 0, 0, 1);
		SpeedFade = 0;
		FreeAsync = null;
		Effects.Clear();
		Rings.Clear();
		Arrows.Clear();

		TheCamera = NewCamera("TheCamera", true);
		TheCamera2D = NewCamera("TheCamera2D", true);
		TheCameraDialog = NewCamera("TheCameraDialog", false);
		TheCameraCutScene = NewCamera("TheCameraCutScene", false);

		// The index of a set is the argument of SetRenderingParametersIndex. Sets 1 and 4 blend
		// additively, and the arrow arcs draw with 1. Render queue 4000 + i draws set 6, the fade
		// box, after sets 0 to 5.
		SpriteRenderer.RenderingParameters[] Param = new SpriteRenderer.RenderingParameters[8];
		for (int i = 0; i < Param.Length; i++)
		{
			Param[i].blending = (i == 1 || i == 4) ? SpriteRenderer.Blending.AlphaAdditive : SpriteRenderer.Blending.Alpha;
			Param[i].renderQueue = 4000 + i;
			Param[i].autoResetList = true;
			Param[i].quadCount = 512;
		}
		SpriteOverlay = TheCamera2D.AddComponent<SpriteRenderer>();
		SpriteOverlay.Initialize(SpriteRenderer.CameraType.CameraType2D, LAYER.SPRITE2D, 2048, Param, 8);
		SpriteOverlay.AddInfo(overlaySpriteInfo.spriteInfo, new Texture2D[] { new Texture2D() });
		SpriteEffect = TheCamera.AddComponent<SpriteRenderer>();
		SpriteEffect.Initialize(SpriteRenderer.CameraType.CameraType3D, LAYER.SPRITE3D, 1024, Param, 2);
		SpriteEffect.AddInfo(overlaySpriteInfo.spriteInfo, new Texture2D[] { new Texture2D() });

		Audio2D = gameObject.AddComponent<AudioSource>();
		Music = gameObject.AddComponent<AudioSource>();
		MusicManagerScript.CurrentMood = MusicManagerScript.Mood.None;

		TheJoyScript.Init();
	}

	void Update()
	{
		DeltaTimeFloat = Time.deltaTime;
		float dt = DeltaTimeFloat;

		TheJoyScript.Run();
		VblCounter_Display++;
		VblCounter_Display2++;

		// EscapeIsQuit is set true in Awake, so Escape quits until a mode clears it.
		if (EscapeIsQuit && Input.GetKey(KeyCode.Escape))
			Application.Quit();

		if (!InitPhaseGameDone)
		{
			switch (CurrentMode)
			{
				case Mode.LOGO: HyperLogoScript.init_logo(LogoMovieFile); break;
				case Mode.TITLE: ShowImageScript.Init(0); break;
				case Mode.TUTORIAL: TutorialScript.Init(); break;
				case Mode.GAME: GameScript.Init(); break;
				case Mode.ENDING: ShowImageScript.Init(1); break;
			}
		}

		// The update runs in the same frame as the init above, right after it.
		switch (CurrentMode)
		{
			case Mode.LOGO: HyperLogoScript.update_logo(); break;
			case Mode.TITLE:
			case Mode.ENDING: ShowImageScript.Update(dt); break;
			case Mode.TUTORIAL: TutorialScript.Update(dt); break;
			case Mode.GAME: GameScript.Update(dt); break;
		}

		UpdateEffects(dt);

		// The alpha is clamped to 0..1: at 0.9 with SpeedFade 2 and dt 0.1 it stops at 1, not 1.1.
		ColorFade.a = Mathf.Clamp01(ColorFade.a + SpeedFade * dt);
		if (ColorFade.a > 0)
		{
			SpriteOverlay.SetRenderingParametersIndex(6);
			// The box from -10,-10, 1300 by 740 units, covers a 1280 by 720 screen with a margin
			// on every side.
			SpriteOverlay.Insert2DBox(new Vector3(-10, -10, 1), 1300, 740, ColorFade);
		}

		// A requested exit waits until the screen is fully faded, so the free step and the next
		// mode's init happen unseen.
		if (WantExit && ColorFade.a >= 1)
		{
			if (!Freeing)
			{
				Freeing = true;
				switch (CurrentMode)
				{
					case Mode.LOGO: HyperLogoScript.free_logo(); break;
					case Mode.TITLE:
					case Mode.ENDING: ShowImageScript.Free(); break;
					case Mode.TUTORIAL: TutorialScript.Free(); break;
					case Mode.GAME: GameScript.Free(); break;
				}
			}
			if (FreeAsync == null || FreeAsync.isDone)
			{
				CurrentMode = NextMode(CurrentMode);
				FreeAsync = null;
				Freeing = false;
				WantExit = false;
				InitPhaseGameDone = false;
			}
		}
	}

	/// <summary>
	/// LOGO goes to TITLE, then TITLE to GAME. GAME goes to ENDING when BattleWon is set, otherwise
	/// to TUTORIAL, and ENDING goes to TUTORIAL. TUTORIAL, through the default case, returns to
	/// TITLE.
	/// </summary>
	static Mode NextMode(Mode m)
	{
		switch (m)
		{
			case Mode.LOGO: return Mode.TITLE;
			case Mode.TITLE: return Mode.GAME;
			case Mode.GAME: return GameScript.BattleWon ? Mode.ENDING : Mode.TUTORIAL;
			case Mode.ENDING: return Mode.TUTORIAL;
			default: return Mode.TITLE;
		}
	}

	/// <summary>
	/// Pitch and pan are set on the shared Audio2D source before PlayOneShot, so they stay for
	/// later sounds on it until changed.
	/// </summary>
	public static void PlayExtra2D(AudioClip clip, float volume = 1, float pitch = 1, float pan = 0)
	{
		GCO.Audio2D.pitch = pitch;
		GCO.Audio2D.panStereo = pan;
		GCO.Audio2D.PlayOneShot(clip, volume);
	}

	/// <summary>
	/// Plays through the same 2D source with the pan reset to centre.
	/// </summary>
	public static void PlayExtra3D(Vector3 pos, AudioClip clip, float volume = 1, float pitch = 1)
	{
		GCO.Audio2D.pitch = pitch;
		GCO.Audio2D.panStereo = 0;
		GCO.Audio2D.PlayOneShot(clip, volume);
	}

	/// <summary>
	/// First descendant with that name, searched depth first, or null.
	/// </summary>
	public static GameObject GetChild(GameObject g, string name)
	{
		// Depth first means that, with children A and B both before any match, a child "X" under A
		// is returned ahead of a B named "X".
		Transform t = g.transform;
		for (int i = 0; i < t.childCount; i++)
		{
			GameObject c = t.GetChild(i).gameObject;
			if (c.name == name) return c;
			GameObject d = GetChild(c, name);
			if (d != null) return d;
		}
		return null;
	}

	/// <summary>
	/// Takes the last inactive pooled object with that name, or makes a new one. The object goes
	/// back to the end of the list with a fresh life, so one name is shared only by effects whose
	/// life has ended.
	/// </summary>
	static GameObject GetEffect(string name, Vector3 pos, float life)
	{
		GameObject g = null;
		foreach (Effect e in Effects)
			if (e.Obj.name == name && !e.Obj.activeSelf) g = e.Obj;
		if (g == null) g = new GameObject(name);
		else Effects.RemoveAll(e => e.Obj == g);
		g.SetActive(true);
		g.transform.position = pos;
		Effects.Add(new Effect { Obj = g, Life = life });
		return g;
	}

	static void UpdateEffects(float dt)
	{
		for (int i = 0; i < Effects.Count; i++)
		{
			Effect e = Effects[i];
			// Entries already at 0 or below are skipped, so a turned-off object is not counted
			// down again before GetEffect reuses it.
			if (e.Life <= 0) continue;
			e.Life -= dt;
			Effects[i] = e;
			if (e.Life <= 0) e.Obj.SetActive(false);
		}
	}

	public static void GetSmallSmokeFromPool(Vector3 pos)
	{
		GetEffect("SmallSmoke", pos, 0.5f);
	}

	public static void GetPowerUpFromPool(Vector3 pos)
	{
		GetEffect("PowerUp", pos, 1.0f);
	}

	/// <summary>
	/// Returns the first inactive object, turned back on, or adds a new one. The name is given only
	/// to new objects, so each pool holds one kind.
	/// </summary>
	static GameObject FromList(List<GameObject> pool, string name)
	{
		foreach (GameObject g in pool)
		{
			if (!g.activeSelf)
			{
				g.SetActive(true);
				return g;
			}
		}
		GameObject n = new GameObject(name);
		pool.Add(n);
		return n;
	}

	public static GameObject GetRingFromPool(Vector3 pos, Color color)
	{
		GameObject g = FromList(Rings, "Ring");
		g.transform.position = pos;
		// A pooled ring gets its MeshRenderer once; the colour is set on every use.
		if (g.GetComponent<MeshRenderer>() == null) g.AddComponent<MeshRenderer>();
		g.GetComponent<MeshRenderer>().material.color = color;
		return g;
	}

	public static GameObject GetArrowIndicatorFromPool(Vector3 from, Vector3 to, float width, Color color)
	{
		GameObject g = FromList(Arrows, "ArrowIndicator");
		ArrowIndicatorScript a = g.GetComponent<ArrowIndicatorScript>();
		// The arrow component is added once per pooled object; Set restarts it on every use.
		if (a == null) a = g.AddComponent<ArrowIndicatorScript>();
		a.Set(from, to, width, color);
		return g;
	}

	/// <summary>
	/// An ambient rat on a random free cell of the battle grid; it lives as long as the effects.
	/// </summary>
	public static GameObject GetRatFromPool()
	{
		// Cells are drawn until one has no unit and no item, so the grid must hold at least one
		// such cell.
		int x, z;
		do
		{
			x = Random.Range(0, GridScript.SizeX);
			z = Random.Range(0, GridScript.SizeZ);
		}
		while (GridScript.CurrentGrid[x, z].Occupied >= 0 || GridScript.CurrentGrid[x, z].OccupiedItem >= 0);
		// A life of a million seconds keeps the rat active until FreePools destroys it.
		return GetEffect("Rat", GridScript.CurrentGrid[x, z].Center, 1000000f);
	}

	/// <summary>
	/// Takes back every pooled object, for the end of a battle.
	/// </summary>
	public static void FreePools()
	{
		// Objects are destroyed, not turned off, so the next battle starts with empty pools.
		foreach (Effect e in Effects) Object.Destroy(e.Obj);
		foreach (GameObject g in Rings) Object.Destroy(g);
		foreach (GameObject g in Arrows) Object.Destroy(g);
		Effects.Clear();
		Rings.Clear();
		Arrows.Clear();
	}

	/// <summary>
	/// Only the settings are stored here for the renderer's image effects to read.
	/// </summary>
	public static void SetCameraVignetting(bool on, float value, float speed)
	{
		Vignetting = on;
		VignettingValue = value;
		VignettingSpeed = speed;
	}

	public static void SetCameraVignettingBlur(float blur)
	{
		VignettingBlur = blur;
	}

	public static void SetSpeedLine(bool on, int type, Color c1, Color c2)
	{
		SpeedLine = on;
	}

	public static void SetCameraCutScene(bool on, bool exclusive)
	{
		CutScene = on;
		// The cutscene camera is switched on and off with the flag.
		TheCameraCutScene.camera.enabled = on;
	}

	public static void SetMotionBlur(bool on)
	{
		MotionBlur = on;
	}

	public static void SetCameraDialogMotionBlur(bool on)
	{
		DialogMotionBlur = on;
	}
}
