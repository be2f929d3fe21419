using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Action Breaks: path cells that a living foe watches get an alert with the odds of being
/// stopped; on validation the dice decide the first alert, and a break stops the walker there
/// for the foe's attacks.
/// </summary>
public static class SystemDasScript
{
	struct Alert
	{
		public int X, Z, Foe, Percent, Step;
	}

	static List<Alert> Alerts = new List<Alert>();

	public static int BreakFoe = -1;
	static int BreakX, BreakZ;

	public static void Reset()
	{
		Alerts.Clear();
		BreakFoe = -1;
	}

	/// <summary>
	/// Odds in percent that the watcher stops the mover: 50 + 5 per point of the watcher's AWR
	/// over the mover's STH, kept within 5..95.
	/// </summary>
	public static int GetPercent(int foe, int mover)
	{
		int awr = GameScript.GameCharacters[GameScript.BoardUnit[foe].GameCharacterInstanceIndex].AWR;
		int sth = GameScript.GameCharacters[GameScript.BoardUnit[mover].GameCharacterInstanceIndex].STH;
		return Mathf.Clamp(50 + 5 * (awr - sth), 5, 95);
	}

	/// <summary>
	/// Rebuilds the alerts along the path (its first point is the mover's own cell).
	/// </summary>
	public static void BuildAlerts(int mover)
	{
		Alerts.Clear();
		CharacterDataScript.Side side = GameScript.GameCharacters[GameScript.BoardUnit[mover].GameCharacterInstanceIndex].SIDE;
		for (int i = 1; i < GridScript.TotalWayPoint; i++)
		{
			int x = GridScript.WayPointX(i), z = GridScript.WayPointZ(i);
			for (int f = 0; f < GameScript.TotalBoardUnit; f++)
			{
				GameScript.GameCharacter c = GameScript.GameCharacters[GameScript.BoardUnit[f].GameCharacterInstanceIndex];
				if (c.SIDE == side || c.HP <= 0 || c.IsDead) continue;
				AttackBuilderScript.CalculMaximumRange(f);
				if (GridScript.IsInAttackLines(f, x, z, AttackBuilderScript.MaximumRange))
				{
					Alerts.Add(new Alert { X = x, Z = z, Foe = f, Percent = GetPercent(f, mover), Step = i });
					break;
				}
			}
		}
	}

	public static void Draw()
	{
		SpriteRenderer s = GameController.SpriteOverlay;
		s.SetRenderingParametersIndex(0);
		foreach (Alert a in Alerts)
		{
			Vector3 c = GridScript.CurrentGrid[a.X, a.Z].Center;
			GameController.SpriteEffect.Insert3DSprite32(c + new Vector3(0, 0.06f, 0), new Vector3(1, 1, 1), new Color32(255, 0, 0, 200), 9);
			s.Insert2DFont32(0, GameScript.ScreenPos(c + new Vector3(0, 0.5f, 0)), new Vector3(0.7f, 0.7f, 1), new Color32(255, 64, 64, 255), new Color32(255, 255, 0, 255),
				AllTextScript.Get(AllTextScript.TXT.ACTION_BREAK) + " " + a.Percent + "%", FontStyle.Bold, true);
		}
	}

	/// <summary>
	/// Throws the dice for the first alert of the path. Under the odds the path is cut at the
	/// alert and the walker will stop there.
	/// </summary>
	public static void RollDice(int mover)
	{
		BreakFoe = -1;
		if (Alerts.Count == 0) return;
		Alert a = Alerts[0];
		int roll = Random.Range(0, 100);
		bool hit = roll < a.Percent;
		MessageScript.MessageString(mover, roll + " / " + a.Percent + "% " + (hit ? AllTextScript.Get(AllTextScript.TXT.ACTION_BREAK) : "OK"),
			new Color32(255, 255, 255, 255), hit ? new Color32(255, 0, 0, 255) : new Color32(0, 255, 0, 255));
		if (!hit) return;
		BreakFoe = a.Foe;
		BreakX = a.X;
		BreakZ = a.Z;
		GridScript.CutWayPoint(a.Step + 1);
	}

	public static bool CheckBreak(int x, int z)
	{
		return BreakFoe >= 0 && x == BreakX && z == BreakZ;
	}

	/// <summary>
	/// The watcher faces the stopped unit and queues the attacks its AP allows.
	/// </summary>
	public static void BuildPossibleAttack()
	{
		int foe = BreakFoe;
		int mover = GameScript.CurrentBoardUnitSelected;
		GameScript.BoardUnit[foe].Orientation = GridScript.GetOrientation(GameScript.BoardUnit[foe].XCase, GameScript.BoardUnit[foe].ZCase, GameScript.BoardUnit[mover].XCase, GameScript.BoardUnit[mover].ZCase);
		GameScript.Chara(foe).GoOriente();
		AttackBuilderScript.SetTarget(foe, mover);
		AttackBuilderScript.BuildListAttack();
		int ci = GameScript.BoardUnit[foe].GameCharacterInstanceIndex;
		AttackBuilderScript.QueueAffordableAttacks(ref GameScript.GameCharacters[ci].AP);
	}
}
