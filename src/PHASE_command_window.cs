/*
 * Opens the four-entry command window for the selected unit, fills its status panel, clears the
 * info windows and marks occupied cells. Each frame it runs the window and starts the phase that
 * matches the chosen entry's index. B slides the window away and returns to
 * PHASE_player_unit_turn.
 */
using UnityEngine;

/// <summary>
/// The selected unit's commands: MOVE, ATTACK, ITEMS and END, with its status panel.
/// </summary>
public static class PHASE_command_window
{
	/// <summary>
	/// A shared panel: Start fills it through GetData and Update draws it.
	/// </summary>
	public static StatusNameWindowScript StatusWindow = new StatusNameWindowScript();

	public static void Start()
	{
		GameScript.GamePhase = GameScript.GamePhaseMode.PHASE_command_window;

		int b = GameScript.CurrentBoardUnitSelected;
		int ci = GameScript.BoardUnit[b].GameCharacterInstanceIndex;
		GameScript.GameCharacter c = GameScript.GameCharacters[ci];

		string[] commands = { AllTextScript.Get(AllTextScript.TXT.MOVE), AllTextScript.Get(AllTextScript.TXT.ATTACK), AllTextScript.Get(AllTextScript.TXT.ITEMS), AllTextScript.Get(AllTextScript.TXT.END) };
		// Entries match commands by index. MOVE needs CanMove, AP for at least one step and HP
		// above 0. ATTACK needs HP above 0. ITEMS and END are always enabled. For example, AP 1
		// with MoveCostAP 2 greys out MOVE.
		bool[] enabled = { GameScript.BoardUnit[b].CanMove && c.AP >= c.MoveCostAP && c.HP > 0, c.HP > 0, true, true };
		GameScript.CommandWindow.Init(commands, enabled, 200, GameController.SpriteOverlay);
		GameScript.CommandWindow.Enable = true;
		GameScript.CommandWindow.SetDestX(48);

		StatusWindow.GetData(b);

		GameScript.InfoWindow[0].SetActiveCharacterIndex(-1, 0);
		GameScript.InfoWindow[1].SetActiveCharacterIndex(-1, 1);
		GameScript.InfoItemWindow.SetActiveItemIndex(-1);
		GameScript.MpApPos = GameScript.HiddenPos;

		GridScript.ResetGrid(70);
		GridScript.GetOccupiedGrid(200);
		GridScript.SetCursor(GameScript.BoardUnit[b].XCase, GameScript.BoardUnit[b].ZCase);
		GridScript.ShowCursor(true);

		HelpBarScript.Reset();
		HelpBarScript.SetHelpTitle(AllTextScript.TXT.COMMAND_MODE);
		HelpBarScript.AddHelp(HelpBarScript.Control.TOUCH_FINGER, AllTextScript.TXT.SELECT);
		HelpBarScript.AddHelp(HelpBarScript.Control.JOY_B, AllTextScript.TXT.BACK);
	}

	public static void Update(float dt)
	{
		GameScript.MoveCameraGame(dt, true, 2.0f, 1.0f);
		GridScript.DrawGrid(dt);
		StatusWindow.Draw(new Vector3(48, 40, 1), GameController.SpriteOverlay, dt);

		// Cases 0 to 3 follow the order of the commands array. Any other return value falls
		// through to the B check below.
		switch (GameScript.CommandWindow.Run(dt))
		{
			case 0: PHASE_command_move.Start(); return;
			case 1: PHASE_attack_select_target.Start(); return;
			case 2: PHASE_items_window.Start(); return;
			case 3: GameScript.EndUnitTurn(); return;
		}

		if ((TheJoyScript.JoyButton & TheJoyScript.JOY_B) != 0)
		{
			TheJoyScript.JoyRebond |= TheJoyScript.JOY_B;
			GameController.PlayExtra2D(GameController.GCO.Sound_Back, 0.5f);
			// -400 slides the window off to the left before the phase changes.
			GameScript.CommandWindow.SetDestX(-400);
			PHASE_player_unit_turn.Start();
		}
	}
}
