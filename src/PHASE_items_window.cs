/*
 * Each Start builds a fresh ItemsWindowScript and resets the item index and the AP preview. Update
 * keeps only the first positive result, slides the window out, and acts once the window's State
 * drops below 0. Result 1 returns to PHASE_command_window. Any other result computes range and AP,
 * then EQUIP goes straight to PHASE_player_use_item on the unit's own cell and other actions go to
 * PHASE_item_select_target.
 */
using UnityEngine;

/// <summary>
/// The selected unit's carried items; an action chosen on one leads to its target or, for
/// EQUIP, straight to its use.
/// </summary>
public static class PHASE_items_window
{
	public static ItemsWindowScript ItemsWindow;
	static int Result;

	public static void Start()
	{
		GameScript.GamePhase = GameScript.GamePhaseMode.PHASE_items_window;
		int b = GameScript.CurrentBoardUnitSelected;
		// WayPointLeftAP is reloaded from the unit's current AP, as the move phase also does.
		GridScript.WayPointLeftAP = GameScript.GameCharacters[GameScript.BoardUnit[b].GameCharacterInstanceIndex].AP;
		ItemBuilderScript.Current_IndexItemCarry = -1;

		ItemsWindow = new ItemsWindowScript();
		ItemsWindow.Init(110, GameController.SpriteOverlay);
		ItemsWindow.SetDestX(48);
		Result = -1;

		GameScript.InfoWindow[0].SetActiveCharacterIndex(-1, 0);
		GameScript.InfoWindow[1].SetActiveCharacterIndex(-1, 1);
		GameScript.InfoItemWindow.SetActiveItemIndex(-1, 1, 250, 1);

		HelpBarScript.Reset();
		HelpBarScript.SetHelpTitle(AllTextScript.TXT.ITEM_SELECTION_MODE);
		HelpBarScript.AddHelp(HelpBarScript.Control.TOUCH_FINGER, AllTextScript.TXT.SELECT);
		HelpBarScript.AddHelp(HelpBarScript.Control.JOY_B, AllTextScript.TXT.BACK);
	}

	public static void Update(float dt)
	{
		GameScript.MoveCameraGame(dt, true, 2.0f, 1.0f);
		GridScript.DrawGrid(dt);

		int r = ItemsWindow.Run(dt);
		// The Result < 0 test latches only the first result, so later returns are ignored while
		// the window slides out.
		if (r > 0 && Result < 0)
		{
			Result = r;
			ItemsWindow.SetDestX(-1024);
			GameScript.InfoItemWindow.SetActiveItemIndex(-1, 1, 250, 1);
		}

		// Acting only once State is below 0 lets the slide-out play before the phase changes.
		if (Result > 0 && ItemsWindow.State < 0)
		{
			if (Result == 1)
			{
				PHASE_command_window.Start();
				return;
			}
			int b = GameScript.CurrentBoardUnitSelected;
			ItemBuilderScript.CalculMaximumRangeAndApNeeded();
			if (ItemBuilderScript.Current_ItemAction == ItemBuilderScript.Action.EQUIP)
			{
				// EQUIP always targets the unit's own cell, so the cell choice is skipped.
				ItemBuilderScript.SetTarget(b, GameScript.BoardUnit[b].XCase, GameScript.BoardUnit[b].ZCase);
				PHASE_player_use_item.Start();
			}
			else
			{
				PHASE_item_select_target.Start();
			}
		}
	}
}
