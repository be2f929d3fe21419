/*
 * Starts from the selected unit's cell, lights the cells its AP can reach, and then grows or
 * shrinks a waypoint path tap by tap. The path and WayPointLeftAP live in GridScript and move
 * together: each added step costs MoveCostAP and each removed step refunds it. The character's AP
 * changes only when the path's end is tapped, which hands over to PHASE_player_move. B with only
 * the start cell left returns to PHASE_command_window.
 */
using UnityEngine;

/// <summary>
/// The path of a move, built tap by tap on the lit cells next to its end; a tap on its end
/// validates it, B takes the last step back.
/// </summary>
public static class PHASE_command_move
{
	/// <summary>
	/// Board is the board index and CharIndex the character instance index. Both are captured in
	/// Start and read by Update and CanAddStep.
	/// </summary>
	static int Board, CharIndex;

	public static void Start()
	{
		GameScript.GamePhase = GameScript.GamePhaseMode.PHASE_command_move;
		Board = GameScript.CurrentBoardUnitSelected;
		CharIndex = GameScript.BoardUnit[Board].GameCharacterInstanceIndex;
		int x = GameScript.BoardUnit[Board].XCase;
		int z = GameScript.BoardUnit[Board].ZCase;

		GridScript.ClearWayPoint();
		// The unit's own cell is waypoint 0, so while this phase runs TotalWayPoint stays at least
		// 1 and TotalWayPoint - 1 is a valid index.
		GridScript.AddWayPoint(x, z);
		GridScript.WayPointLeftAP = GameScript.GameCharacters[CharIndex].AP;
		SystemDasScript.Reset();

		GridScript.ResetGrid(40);
		GridScript.SetGridSelectColor(new Color32(0, 200, 255, 200), new Color32(255, 255, 160, 255), new Color32(0, 0, 0, 0), false);
		// Reach is counted in whole steps by integer division. For example, 7 AP with MoveCostAP 2
		// gives 3 steps.
		GridScript.GetReachGrid(x, z, GridScript.WayPointLeftAP / GameScript.GameCharacters[CharIndex].MoveCostAP);
		GridScript.SetCursor(x, z);
		GridScript.ShowCursor(true);
		GameScript.MpApPos = new Vector3(1180, 120, 1);

		HelpBarScript.Reset();
		HelpBarScript.SetHelpTitle(AllTextScript.TXT.MOVE_MODE);
		HelpBarScript.AddHelp(HelpBarScript.Control.JOY_DIR_ALL, AllTextScript.TXT.CAMERA);
		HelpBarScript.AddHelp(HelpBarScript.Control.TOUCH_FINGER, AllTextScript.TXT.SELECT);
		HelpBarScript.AddHelp(HelpBarScript.Control.JOY_B, AllTextScript.TXT.BACK);
	}

	/// <summary>
	/// Whether (x, z) may be the next step: lit, next to the path's end, free of units, not
	/// already on the path, and paid by the AP left.
	/// </summary>
	public static bool CanAddStep(int x, int z)
	{
		// n is the index of the path's current end.
		int n = GridScript.TotalWayPoint - 1;
		int ex = GridScript.WayPointX(n), ez = GridScript.WayPointZ(n);
		// A Manhattan distance of 1 accepts only the four orthogonal neighbours, not diagonals.
		// Occupied < 0 means no unit stands on the cell.
		return GridScript.CurrentGrid[x, z].LineIntensity == 255
			&& Mathf.Abs(x - ex) + Mathf.Abs(z - ez) == 1
			&& GridScript.CurrentGrid[x, z].Occupied < 0
			&& !GridScript.IsIntoWayPoint(x, z)
			&& GridScript.WayPointLeftAP >= GameScript.GameCharacters[CharIndex].MoveCostAP;
	}

	public static void Update(float dt)
	{
		GameScript.MoveCameraGame(dt, true, 2.0f, 1.0f);
		GridScript.DrawGrid(dt);
		SystemDasScript.Draw();

		if ((TheJoyScript.JoyButton & TheJoyScript.JOY_A) != 0)
		{
			TheJoyScript.JoyRebond |= TheJoyScript.JOY_A;
			// A tap that hits no grid cell is ignored.
			if (!GridScript.RayCastGridSelection()) return;
			int x = GridScript.CursorX, z = GridScript.CursorZ;
			int n = GridScript.TotalWayPoint - 1;
			// n > 0 keeps a tap on the start cell, before any step is added, from validating an
			// empty move.
			if (n > 0 && x == GridScript.WayPointX(n) && z == GridScript.WayPointZ(n))
			{
				GameController.PlayExtra2D(GameController.GCO.Sound_ValidationShort);
				// This is where the spent AP is written to the character. Until now only
				// WayPointLeftAP changed.
				GameScript.GameCharacters[CharIndex].AP = GridScript.WayPointLeftAP;
				GameScript.MpApPos = GameScript.HiddenPos;
				SystemDasScript.RollDice(Board);
				PHASE_player_move.Start();
				return;
			}
			if (CanAddStep(x, z))
			{
				GridScript.AddWayPoint(x, z);
				GridScript.WayPointLeftAP -= GameScript.GameCharacters[CharIndex].MoveCostAP;
				// Alerts are rebuilt after every path change, both here and after a removal.
				SystemDasScript.BuildAlerts(Board);
			}
			else
			{
				GameController.PlayExtra2D(GameController.GCO.Sound_Bad);
			}
		}

		if ((TheJoyScript.JoyButton & TheJoyScript.JOY_B) != 0)
		{
			TheJoyScript.JoyRebond |= TheJoyScript.JOY_B;
			GameController.PlayExtra2D(GameController.GCO.Sound_Back, 0.5f);
			// Removing a step refunds its cost and moves the cursor back to the new end of the
			// path.
			if (GridScript.TotalWayPoint > 1)
			{
				GridScript.RemoveLastWayPoint();
				GridScript.WayPointLeftAP += GameScript.GameCharacters[CharIndex].MoveCostAP;
				int n = GridScript.TotalWayPoint - 1;
				GridScript.SetCursor(GridScript.WayPointX(n), GridScript.WayPointZ(n));
				SystemDasScript.BuildAlerts(Board);
			}
			else
			{
				// With only the start cell left, B leaves the phase and clears the path, the
				// alerts and the AP panel.
				GridScript.ClearWayPoint();
				SystemDasScript.Reset();
				GameScript.MpApPos = GameScript.HiddenPos;
				PHASE_command_window.Start();
			}
		}
	}
}
