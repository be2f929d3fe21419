/*
 * Lights the cells within ItemBuilderScript.MaximumRange of the selected unit and handles taps in
 * two stages. A tap on a new lit cell aims there: it sets ItemBuilderScript's target and
 * indicators and shows any unit there in the second info window. A second tap on the aimed cell
 * checks CanTarget and starts PHASE_player_use_item. It relies on the items window having already
 * chosen the item and action and computed the range. B clears the indicators and returns to the
 * items window.
 */
using UnityEngine;

/// <summary>
/// The cell an item goes to: a first tap aims, a tap on the aimed cell confirms.
/// </summary>
public static class PHASE_item_select_target
{
	/// <summary>
	/// The aimed cell, set to -1 in Start so the first tap can only aim and never confirm.
	/// </summary>
	static int AimX, AimZ;

	public static void Start()
	{
		GameScript.GamePhase = GameScript.GamePhaseMode.PHASE_item_select_target;
		int b = GameScript.CurrentBoardUnitSelected;
		int x = GameScript.BoardUnit[b].XCase, z = GameScript.BoardUnit[b].ZCase;

		GridScript.ResetGrid(40);
		GridScript.SetGridSelectColor(new Color32(255, 200, 0, 200), new Color32(255, 255, 160, 255), new Color32(0, 0, 0, 0), false);
		GridScript.GetRangeGrid(x, z, ItemBuilderScript.MaximumRange);
		GridScript.SetCursor(x, z);
		GridScript.ShowCursor(true);
		AimX = AimZ = -1;

		HelpBarScript.Reset();
		HelpBarScript.SetHelpTitle(AllTextScript.TXT.TARGET_SELECTION_MODE);
		HelpBarScript.AddHelp(HelpBarScript.Control.JOY_DIR_ALL, AllTextScript.TXT.CAMERA);
		HelpBarScript.AddHelp(HelpBarScript.Control.TOUCH_FINGER, AllTextScript.TXT.SELECT);
		HelpBarScript.AddHelp(HelpBarScript.Control.JOY_B, AllTextScript.TXT.BACK);
	}

	/// <summary>
	/// USE needs a unit on the cell; a give goes to another cell, onto a unit or a cell free of
	/// items; a fallen user can only reach itself.
	/// </summary>
	public static bool CanTarget(int b, int x, int z)
	{
		// self is true when the target cell is the user's own cell.
		bool self = GameScript.BoardUnit[b].XCase == x && GameScript.BoardUnit[b].ZCase == z;
		// A user with HP 0 or below can only target its own cell.
		if (GameScript.GameCharacters[GameScript.BoardUnit[b].GameCharacterInstanceIndex].HP <= 0 && !self) return false;
		// For USE, indexBoardUnit_to comes from the SetTarget call made when the cell was aimed. A
		// value of 0 or more means a unit stands there.
		if (ItemBuilderScript.Current_ItemAction == ItemBuilderScript.Action.USE) return ItemBuilderScript.indexBoardUnit_to >= 0;
		// A give needs a different cell that holds either a unit or no item (OccupiedItem < 0).
		return !self && (ItemBuilderScript.indexBoardUnit_to >= 0 || GridScript.CurrentGrid[x, z].OccupiedItem < 0);
	}

	public static void Update(float dt)
	{
		GameScript.MoveCameraGame(dt, true, 2.0f, 1.0f);
		GridScript.DrawGrid(dt);
		int b = GameScript.CurrentBoardUnitSelected;

		if ((TheJoyScript.JoyButton & TheJoyScript.JOY_A) != 0)
		{
			TheJoyScript.JoyRebond |= TheJoyScript.JOY_A;
			if (!GridScript.RayCastGridSelection()) return;
			int x = GridScript.CursorX, z = GridScript.CursorZ;
			// A cell outside the lit range is refused and leaves the current aim unchanged.
			if (GridScript.CurrentGrid[x, z].LineIntensity < 255)
			{
				GameController.PlayExtra2D(GameController.GCO.Sound_Bad);
			}
			else if (x == AimX && z == AimZ)
			{
				if (CanTarget(b, x, z))
				{
					ItemBuilderScript.ResetItemsIndicators();
					PHASE_player_use_item.Start();
					return;
				}
				// A refused confirm keeps the aim, so repeated taps on the same cell replay the
				// bad sound.
				GameController.PlayExtra2D(GameController.GCO.Sound_Bad);
			}
			else
			{
				AimX = x;
				AimZ = z;
				ItemBuilderScript.SetTarget(b, x, z);
				ItemBuilderScript.SetItemsIndicators(b, x, z);
				GameController.PlayExtra2D(GameController.GCO.Sound_Flash);
				int t = ItemBuilderScript.indexBoardUnit_to;
				// Shows the target's character, or clears the window when no unit stands on the
				// cell.
				GameScript.InfoWindow[1].SetActiveCharacterIndex(t >= 0 ? GameScript.BoardUnit[t].GameCharacterInstanceIndex : -1, 1);
			}
		}

		if ((TheJoyScript.JoyButton & TheJoyScript.JOY_B) != 0)
		{
			TheJoyScript.JoyRebond |= TheJoyScript.JOY_B;
			GameController.PlayExtra2D(GameController.GCO.Sound_Back, 0.5f);
			ItemBuilderScript.ResetItemsIndicators();
			GameScript.InfoWindow[1].SetActiveCharacterIndex(-1, 1);
			PHASE_items_window.Start();
		}
	}
}
