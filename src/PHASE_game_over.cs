/// <summary>
/// The end of the battle: the GAME OVER banner when it is lost, LEVEL CLEAR when no foe stands;
/// then the screen fades out to the next screen.
/// </summary>
public static class PHASE_game_over
{
	public static void Start()
	{
		GameScript.GamePhase = GameScript.GamePhaseMode.PHASE_game_over;
		bool lost = PHASE_pre_turn.CheckGameOverCondition();
		GameScript.BattleWon = !lost && GameScript.CountStanding(CharacterDataScript.Side.Enemy) == 0;
		GameScript.Start3DText(GameScript.BattleWon ? 3 : 0, 3.0f);

		TurnBarScript.YDestTurnBar = -300.0f;
		GridScript.ResetGrid(0);
		GridScript.ShowCursor(false);
		HelpBarScript.Reset();
		GameScript.MpApPos = GameScript.HiddenPos;
	}

	public static void Update(float dt)
	{
		GameScript.MoveCameraGame(dt, false);
		if (Text3DScript.Update(dt) == 3 && !GameController.WantExit)
		{
			GameController.WantExit = true;
			GameController.SpeedFade = 1f;
		}
	}
}
