/*
 * Moves the game camera around one board unit through a 90 degree travel. Start records the unit,
 * mode and flags and resets the angle. Update advances the angle by Speed times dt, then ends or
 * wraps the travel. It places TheCamera in front of the unit, aimed at a point half its model
 * height up. A busy travel holds GameScript.GameBusyCpt at 0.1 or more each frame, so the battle
 * waits.
 */
using UnityEngine;

/// <summary>
/// Camera travels around a unit. While one runs it places the game camera; a busy travel keeps
/// the battle waiting until it ends, a looped one runs until Stop.
/// </summary>
public static class CameraCinemaScript
{
	public enum CineMode
	{
		Traveling_Presentation_Bottom_Up = 0,
		Traveling_Presentation_Right_Left,
		Equipe_Weapon,
	}

	static bool Active;
	static int Board;
	static CineMode Mode;
	static float Speed;
	static bool Busy;
	static bool Loop;
	static float Angle;

	// Every travel turns through this many degrees.
	const float Travel = 90;

	public static void Start(int boardIndex, CineMode mode, float speed, bool busy, bool loop = false)
	{
		Active = true;
		Board = boardIndex;
		Mode = mode;
		Speed = speed;
		Busy = busy;
		Loop = loop;
		Angle = 0;
		if (Busy) GameScript.GameBusyCpt = Mathf.Max(GameScript.GameBusyCpt, 0.1f);
	}

	public static void Stop()
	{
		Active = false;
	}

	public static bool IsActive()
	{
		return Active;
	}

	public static void Update(float dt)
	{
		if (!Active || Board < 0 || Board >= GameScript.TotalBoardUnit) return;

		Angle += Speed * dt;
		// Speed is in degrees per second, so at 45 a travel ends after 2 s. A looped travel
		// subtracts 90 and keeps the overshoot.
		if (Angle >= Travel)
		{
			if (!Loop)
			{
				Active = false;
				return;
			}
			Angle -= Travel;
		}
		if (Busy) GameScript.GameBusyCpt = Mathf.Max(GameScript.GameBusyCpt, 0.1f);

		GameScript.BoardUnitData b = GameScript.BoardUnit[Board];
		float h = CharacterDataScript.GetGridMinimumY(GameScript.GameCharacters[b.GameCharacterInstanceIndex].ID);
		Vector3 center = b.GameChara3D.transform.position + new Vector3(0, h * 0.5f, 0);
		// Each orientation step of 0 to 3 turns 90 degrees; the extra 180 puts the camera before
		// the unit's face instead of behind it.
		float front = 90 * b.Orientation + 180;
		Vector3 rot = Vector3.zero;
		float dist = 4;
		switch (Mode)
		{
			case CineMode.Traveling_Presentation_Bottom_Up:
				// Pitch rises from -5 to 40 degrees as the angle goes from 0 to 90.
				rot = new Vector3(-5 + 45 * Angle / Travel, front, 0);
				break;
			case CineMode.Traveling_Presentation_Right_Left:
				rot = new Vector3(15, front + 45 - Angle, 0);
				break;
			case CineMode.Equipe_Weapon:
				rot = new Vector3(20, front + Angle * 2, 0);
				dist = 3;
				break;
		}
		Transform t = GameController.TheCamera.transform;
		t.position = center + Quaternion.Euler(rot) * new Vector3(0, 0, -dist);
		t.rotation = Quaternion.LookRotation(center - t.position);
	}
}
