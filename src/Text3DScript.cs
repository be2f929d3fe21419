/*
 * Plays a full-screen animated text banner built from one of four prefabs that Reset loads. Start
 * instantiates the chosen prefab and gathers its children named letter1, letter2 and so on. It
 * records each letter's resting pose, moves the letter to an offset start pose, and sets up the
 * dialog camera and vignetting. Update must then run every frame: it moves Phase from 0 (letters
 * fly in while black bands slide in) to 1 (letters bob until DelayBeforeLeaving passes) to 2
 * (bands and vignetting fade while the camera spins) and finally to 3, after tearing everything
 * down and restoring the camera.
 */
using UnityEngine;

public static class Text3DScript
{

	static GameObject TheText = null;
	/// <summary>
	/// Slots 0 to 3 hold the four resources loaded by Reset, in load order, and Start's index
	/// selects one.
	/// </summary>
	static GameObject[] PreFab = new GameObject[4];
	/// <summary>
	/// Per-letter arrays, all sized in Start to the number of letterN children and sharing one
	/// index per letter.
	/// </summary>
	static GameObject[] TheLetters = null;
	static Vector3[] DestPosition = null;
	/// <summary>
	/// Per-letter fly-in progress, used as the Lerp factor from StartPosition to DestPosition; it
	/// can start negative, which keeps the letter at its start pose for a while.
	/// </summary>
	static float[] DestValue = null;
	static float[] DestSpeed = null;
	static Vector3[] StartPosition = null;
	static Vector3[] StartAngles = null;

	/// <summary>
	/// delay drives the sine bobbing from Start onward; delay2 times the shown phase.
	/// </summary>
	static float delay = 0;
	static float delay2 = 0;

	/// <summary>
	/// 0 arrival, 1 shown, 2 leaving, 3 finished; Update returns it.
	/// </summary>
	static byte Phase = 0;

	/// <summary>
	/// Height of each black band in overlay pixels; it is capped at 170 (2 * 42.5 * 2) and eased
	/// toward 0 when leaving.
	/// </summary>
	static float YBand = 0;
	static float YBandSpeed = 0;
	static float GlowIntensity = 0;

	static float VignetValue = 0;

	static Color GlowColor = Color.white;
	
	static int CopyIndex = 0;
	/// <summary>
	/// Dialog camera position saved in Start before index 0 moves the camera, and put back on
	/// teardown.
	/// </summary>
	static Vector3 CopyPosCameraDialog;

	/// <summary>
	/// Seconds since Start; OldTimeTransition keeps its value from the previous GetTimeTransition
	/// call.
	/// </summary>
	static float TimeTransition = 0.0f;
	static float OldTimeTransition = 0.0f;

	/// <summary>
	/// Seconds to stay in phase 1; CloseNow sets it to zero.
	/// </summary>
	static float DelayBeforeLeaving = 2.0f;

	/// <summary>
	/// Extra shift applied to both bands, 90 only for index 0, where the camera is also moved.
	/// </summary>
	static float OffsetY = 0;


	public static void Reset()
	{
		// Start's index picks one of these four slots, so Reset must run before Start.
		PreFab[0] = Resources.Load("GameOverPrefab") as GameObject;
		PreFab[1] = Resources.Load("PlayerTurnPrefab") as GameObject;
		PreFab[2] = Resources.Load("EnemyTurnPrefab") as GameObject;
		PreFab[3] = Resources.Load("LevelClearPrefab") as GameObject;
		TheLetters = null;
	}

	/// <summary>
	/// Only case 0 exists; it is the fly-in that Start uses for every banner.
	/// </summary>
	static void BuildAnimation(int n)
	{
		int i;
		switch (n)
		{
		case 0:

			for (i = 0; i < TheLetters.Length; i++)
			{
				// The letter's placement in the prefab becomes its destination, so letters must be
				// laid out in the prefab as they should end up.
				DestPosition[i] = TheLetters[i].transform.position;
				
				TheLetters[i].transform.position += new Vector3(100, 100, -400);
				// Start pose: offset by (100, 100, -400) and turned 300 degrees per letter about
				// Y, e.g. letter 2 starts at 600 degrees and lerps to 180.
				StartAngles[i] = new Vector3(0 * i, 300 * i, 0 * i);
				TheLetters[i].transform.rotation = Quaternion.Euler(StartAngles[i]);
				StartPosition[i] = TheLetters[i].transform.position;
				
				// Staggers arrival: letter 0 starts at 0.3, letter 3 at 0, letter 5 at -0.2. At
				// 0.8 per second letter 0 lands after 0.875 s and letter 5 after 1.5 s; negative
				// values hold a letter at its start because Vector3.Lerp clamps the factor.
				DestValue[i] = 0.3f - i * 0.1f;
				DestSpeed[i] = 0.8f;
			}
			break;
		}
	}

	public static void CloseNow()
	{
		// Ends phase 1 on its next Update; the fly-in and the leaving phase still play.
		DelayBeforeLeaving = 0;
	}

	/// <summary>
	/// index selects prefab and glow color (0 to 3); delaybfleaving is the time spent in phase 1.
	/// </summary>
	public static void Start(int index, float delaybfleaving)
	{
		int i;

		CopyIndex = index;
		TheText = (GameObject)GameObject.Instantiate(PreFab[index], new Vector3(0, 0, 100), Quaternion.Euler(0, 180, 0));
		TimeTransition = 0;
		OldTimeTransition = 0;
		DelayBeforeLeaving = delaybfleaving;

		delay = 0;

		// Counts children letter1, letter2, ... up to the first missing name, so numbering must be
		// contiguous from 1; letter1 to letter4 present and letter5 absent gives 4.
		i = 0;
		while (GameController.GetChild(TheText, "letter" + (i + 1).ToString()) != null)
			i++;
		TheLetters = new GameObject[i];
		DestPosition = new Vector3[i];
		StartPosition = new Vector3[i];
		StartAngles = new Vector3[i];
		DestValue = new float[i];
		DestSpeed = new float[i];
		for (i = 0; i < TheLetters.Length; i++)
		{
			TheLetters[i] = GameController.GetChild(TheText, "letter" + (i + 1).ToString());
		}

		// Must follow the allocations above, since it fills those arrays from the letters' current
		// transforms.
		BuildAnimation(0);

		Phase = 0;
		delay = 0;
		GlowIntensity = 0;
		YBand = 0;
		YBandSpeed = 2 * 128;
		GameController.TheCameraDialog.camera.enabled = true;
		GameController.TheCameraDialog.transform.rotation = Quaternion.identity;
		CopyPosCameraDialog = GameController.TheCameraDialog.transform.position;

		OffsetY = 0;
		if (CopyIndex == 0)
		{
			GameController.TheCameraDialog.transform.position = new Vector3(0, -10, 0);
			OffsetY = 90;
		}
		
		// Vignetting starts at 15 and is eased toward 0 in phase 2; teardown waits for it to drop
		// below 1.
		VignetValue = 15;
		GameController.SetCameraVignetting(true, VignetValue, 0);
		GameController.SetCameraVignettingBlur(20000);
		switch (index)
		{
		case 0:
			GlowColor = new Color(1.0f, 0, 0, 1);
			break;
		case 2:
			GlowColor = new Color(0.5f, 0, 0, 1);
			break;
		case 1:
			GlowColor = new Color(0.5f, 0, 0.5f, 1);
			break;
		case 3:
			GlowColor = new Color(1.0f, 0.5f, 0, 1);
			break;
		}
	}

	/// <summary>
	/// Returns true on the call where TimeTransition first reaches t since the previous call:
	/// previous 0.48, now 0.52 and t = 0.5 gives true, and the next call gives false. Every call
	/// updates OldTimeTransition, so a second query in the same frame sees no crossing.
	/// </summary>
	public static bool GetTimeTransition(float t)
	{
		bool ret = false;
		if (OldTimeTransition < t && TimeTransition >= t)
			ret = true;
		OldTimeTransition = TimeTransition;
		return ret;
	}

	/// <summary>
	/// Call once per frame after Start; returns the phase after this step, where 3 means the banner
	/// is gone. At phase 3 only the timers advance.
	/// </summary>
	public static int Update(float dt)
	{
		int i;
		bool totalarrival = true;
		
		delay += dt;
		delay2 += dt;
		TimeTransition += dt;
		
		switch (Phase)
		{
		case 0: // arrival

			for (i = 0; i < TheLetters.Length; i++)
			{
				// insound records that the letter had not landed before this frame, so the glow
				// flash fires only on the frame it lands.
				bool insound = false;

				if (DestValue[i] < 1.0f)
					insound = true;
				
				DestValue[i] += DestSpeed[i] * dt;
				if (DestValue[i] >= 1.0f)
				{
					DestValue[i] = 1.0f;
					if (insound)
						GlowIntensity = 1.0f;
				}
				else
					totalarrival = false;
				
				// Bob offset in -1..1; the phase shifts by 2 radians per letter, so neighbouring
				// letters move out of step.
				float totalmove = Mathf.Sin((delay + i) * 2);
				TheLetters[i].transform.position = Vector3.Lerp(StartPosition[i], DestPosition[i], DestValue[i]) + new Vector3(0, 1, 0) * totalmove;
				// Rotation lerps from the start angles to 180 degrees about Y, plus a small sway
				// tied to the same bob.
				Vector3 Angles = Vector3.Lerp(StartAngles[i], new Vector3(0, 180, 0), DestValue[i]) + new Vector3(0, 6, 2) * totalmove;
				
				TheLetters[i].transform.rotation = Quaternion.Euler(Angles);
			}
			// Decays at 5 per second, so each landing flash lasts 0.2 s.
			GlowIntensity -= dt * 5;
			if (GlowIntensity < 0)
				GlowIntensity = 0;
			GameController.SpriteOverlay.SetRenderingParametersIndex(3);
			Color32[] cols = new Color32[4];
			cols[0] = new Color32(0, 0, 0, 100); cols[1] = new Color32(0, 0, 0, 100); cols[2] = new Color32(0, 0, 0, 255); cols[3] = new Color32(0, 0, 0, 255);
			// Top band starts at y -10 - OffsetY and is YBand tall, with a 2 pixel line at its
			// inner edge. The bottom band and its line mirror it, ending at y 730 and taking
			// OffsetY extra height.
			GameController.SpriteOverlay.Insert2DBox32(new Vector3(-10, -10 - OffsetY, 1), 1300, YBand, cols);
			cols[0] = new Color32(255, 255, 255, 0); cols[1] = new Color32(255, 255, 255, 255); cols[2] = new Color32(255, 255, 255, 255); cols[3] = new Color32(255, 255, 255, 0);
			GameController.SpriteOverlay.Insert2DBox32(new Vector3(-10, -10 - OffsetY + YBand, 1), 1300, 2, cols);
			cols[0] = new Color32(0, 0, 0, 255); cols[1] = new Color32(0, 0, 0, 255); cols[2] = new Color32(0, 0, 0, 100); cols[3] = new Color32(0, 0, 0, 100);
			GameController.SpriteOverlay.Insert2DBox32(new Vector3(-10, 730 - OffsetY - YBand, 1), 1300, YBand + OffsetY, cols);
			cols[0] = new Color32(255, 255, 255, 0); cols[1] = new Color32(255, 255, 255, 255); cols[2] = new Color32(255, 255, 255, 255); cols[3] = new Color32(255, 255, 255, 0);
			GameController.SpriteOverlay.Insert2DBox32(new Vector3(-10, 730 - OffsetY - YBand, 1), 1300, 2, cols);
			if (CopyIndex == 0)
			{
				// For index 0, sprite 108 is drawn twice, first as a translucent black copy offset
				// by (16, 8). Its y is 1068 - 2 * YBand, so it moves 2 pixels for each band pixel.
				GameController.SpriteOverlay.SetRenderingParametersIndex(5);
				
				GameController.SpriteOverlay.Insert2DSprite32(new Vector3(656, 898 - YBand + 170 - YBand, 1), new Color32(0, 0, 0, 80), 108);
				GameController.SpriteOverlay.Insert2DSprite32(new Vector3(640, 890 - YBand + 170 - YBand, 1), 108);
			}

			// Band bounce: the speed starts at 256 and gains 1024 per second, and the position
			// moves by twice the speed. At the 170 cap a positive speed is reversed and halved,
			// and is zeroed once under 64, so the band settles at 170; hitting the cap at 600
			// sends it back at -300.
			YBand += YBandSpeed * dt * 2;
			YBandSpeed += dt * 2 * 4 * 128;
			if (YBand > 2 * 42.5f * 2)
			{
				YBand = 2 * 42.5f * 2;
				if (YBandSpeed > 0)
				{
					YBandSpeed = -YBandSpeed * 0.5f;
					if (Mathf.Abs(YBandSpeed) < 2 * 32)
						YBandSpeed = 0;
				}
			}
			// Phase 1 starts only when every letter has DestValue 1; delay2 restarts to time the
			// display.
			if (totalarrival)
			{
				Phase = 1;
				delay2 = 0;
			}
			break;
		case 1: // shown
			for (i = 0; i < TheLetters.Length; i++)
			{
				float totalmove = Mathf.Sin((delay + i) * 2);
				// Letters rest at DestPosition with the same bob and sway as during arrival.
				TheLetters[i].transform.position = DestPosition[i] + new Vector3(0, 1, 0) * totalmove;
				Vector3 Angles = new Vector3(0, 180, 0) + new Vector3(0, 6, 2) * totalmove;

				TheLetters[i].transform.rotation = Quaternion.Euler(Angles);
			}
			// Same band drawing and bounce as phase 0, so bands still settling keep moving.
			GameController.SpriteOverlay.SetRenderingParametersIndex(3);
			Color32[] cols2 = new Color32[4];
			cols2[0] = new Color32(0, 0, 0, 100); cols2[1] = new Color32(0, 0, 0, 100); cols2[2] = new Color32(0, 0, 0, 255); cols2[3] = new Color32(0, 0, 0, 255);
			GameController.SpriteOverlay.Insert2DBox32(new Vector3(-10, -10 - OffsetY, 1), 1300, YBand, cols2);
			cols2[0] = new Color32(255, 255, 255, 0); cols2[1] = new Color32(255, 255, 255, 255); cols2[2] = new Color32(255, 255, 255, 255); cols2[3] = new Color32(255, 255, 255, 0);
			GameController.SpriteOverlay.Insert2DBox32(new Vector3(-10, -10 - OffsetY + YBand, 1), 1300, 2, cols2);
			cols2[0] = new Color32(0, 0, 0, 255); cols2[1] = new Color32(0, 0, 0, 255); cols2[2] = new Color32(0, 0, 0, 100); cols2[3] = new Color32(0, 0, 0, 100);
			GameController.SpriteOverlay.Insert2DBox32(new Vector3(-10, 730 - OffsetY - YBand, 1), 1300, YBand + OffsetY, cols2);
			cols2[0] = new Color32(255, 255, 255, 0); cols2[1] = new Color32(255, 255, 255, 255); cols2[2] = new Color32(255, 255, 255, 255); cols2[3] = new Color32(255, 255, 255, 0);
			GameController.SpriteOverlay.Insert2DBox32(new Vector3(-10, 730 - OffsetY - YBand, 1), 1300, 2, cols2);
			if (CopyIndex == 0)
			{
				GameController.SpriteOverlay.SetRenderingParametersIndex(5);
				
				GameController.SpriteOverlay.Insert2DSprite32(new Vector3(656, 898 - YBand + 170 - YBand, 1), new Color32(0, 0, 0, 80), 108);
				GameController.SpriteOverlay.Insert2DSprite32(new Vector3(640, 890 - YBand + 170 - YBand, 1), 108);
			}
			YBand += YBandSpeed * dt * 2;
			YBandSpeed += dt * 2 * 4 * 128;
			if (YBand > 2 * 42.5f * 2)
			{
				YBand = 2 * 42.5f * 2;
				if (YBandSpeed > 0)
				{
					YBandSpeed = -YBandSpeed * 0.5f;
					if (Mathf.Abs(YBandSpeed) < 2 * 32)
						YBandSpeed = 0;
				}
			}
			delay2 += dt;
			// Leaving starts once delay2 exceeds DelayBeforeLeaving, with a sound played at the
			// switch.
			if (delay2 > DelayBeforeLeaving)
			{
				delay2 = 0;
				Phase = 2;
				GameController.PlayExtra2D(GameController.GCO.Sound_Fouit, 1.0f, 0.5f, 0);
			}
			break;
		case 2: // going outside
			for (i = 0; i < TheLetters.Length; i++)
			{
				float totalmove = Mathf.Sin((delay + i) * 2);
				TheLetters[i].transform.position = DestPosition[i] + new Vector3(0, 1, 0) * totalmove;
				Vector3 Angles = new Vector3(0, 180, 0) + new Vector3(0, 6, 2) * totalmove;
				
				TheLetters[i].transform.rotation = Quaternion.Euler(Angles);
			}
			GameController.SpriteOverlay.SetRenderingParametersIndex(3);
			Color32[] cols3 = new Color32[4];
			cols3[0] = new Color32(0, 0, 0, 255); cols3[1] = new Color32(0, 0, 0, 255); cols3[2] = new Color32(0, 0, 0, 255); cols3[3] = new Color32(0, 0, 0, 255);
			// Eases YBand and VignetValue toward 0 with factors dt*16 and dt*8. At 60 frames per
			// second the bands fall from 170 below 2 in about 15 frames and the vignetting from 15
			// below 1 in about 19. A large dt makes Mathf.Lerp clamp straight to 0.
			YBand = Mathf.Lerp(YBand, 0, dt * 8 * 2);
			VignetValue = Mathf.Lerp(VignetValue, 0, dt * 8);
			GameController.SetCameraVignetting(true, VignetValue, 0);
			GameController.SpriteOverlay.Insert2DBox32(new Vector3(-10, -10 - OffsetY, 1), 1300, YBand, cols3);
			cols3[0] = new Color32(0, 0, 0, 255); cols3[1] = new Color32(0, 0, 0, 255); cols3[2] = new Color32(0, 0, 0, 255); cols3[3] = new Color32(0, 0, 0, 255);
			GameController.SpriteOverlay.Insert2DBox32(new Vector3(-10, 730 - OffsetY - YBand, 1), 1300, YBand + OffsetY, cols3);

			// The dialog camera turns about the up axis only while the bands are still at least 2
			// pixels tall.
			if (YBand >= 2 )
			{
				GameController.TheCameraDialog.transform.RotateAround(Vector3.up, dt * 5);
			}

			// Teardown waits for both the bands and the vignetting to nearly vanish. Letter slots
			// are nulled but the arrays are kept, so further Update calls at phase 3 do not touch
			// them.
			if (YBand < 2 && VignetValue < 1.0f)
			{
				GameObject.Destroy(TheText);
				TheText = null;
				GameController.SetCameraDialogMotionBlur(false);
				GameController.TheCameraDialog.camera.enabled = false;
				GameController.TheCameraDialog.transform.rotation = Quaternion.identity;
				GameController.TheCameraDialog.transform.position = CopyPosCameraDialog;
				for (i = 0; i < TheLetters.Length; i++)
					TheLetters[i] = null;
				GameController.SetCameraVignetting(false, 3, 3);
				GameController.SetCameraVignettingBlur(0);
				Phase = 3;
			}
			break;
		}
		return Phase;
	}

	public static void Free()
	{
		// Camera and effects are restored here only if a banner object still exists; reaching
		// phase 3 has already destroyed it and done this.
		if (TheText != null)
		{
			GameObject.Destroy(TheText);
			TheText = null;
			GameController.SetCameraDialogMotionBlur(false);
			GameController.TheCameraDialog.camera.enabled = false;
			GameController.TheCameraDialog.transform.rotation = Quaternion.identity;
			GameController.TheCameraDialog.transform.position = CopyPosCameraDialog;
			for (int i = 0; i < TheLetters.Length; i++)
				TheLetters[i] = null;
			GameController.SetCameraVignetting(false, 3, 3);
			GameController.SetCameraVignettingBlur(0);
		}
		// Prefabs are dropped too, so Reset must reload them before the next Start.
		for (int i = 0; i < PreFab.Length; i++)
			PreFab[i] = null;
		TheLetters = null;
		DestPosition = null;
		DestValue = null;
		StartPosition = null;
		StartAngles = null;
		DestSpeed = null;
	}

}
