/*
 * Opens a player turn. It shows a turn banner, advances the turn counter and refreshes every
 * unit's flags and stats. It then selects the first friendly unit and starts a presentation camera
 * on it. Update keeps the camera moving and starts PHASE_player_unit_turn once the 3D text update
 * returns 3.
 */
using UnityEngine;

public static class PHASE_player_turn
{

	
	public static void Start()
	{
		CameraCinemaScript.Stop();
		GameScript.Start3DText(1,2.0f);
		GameController.PlayExtra2D(GameController.GCO.Sound_PlayerTurn,0.3f);

		GameScript.GamePhase = GameScript.GamePhaseMode.PHASE_player_turn;
		
		// Reset Turn_Bar
		TurnBarScript.YDestTurnBar = -300.0f;
		
		GameScript.RestorePlayerCamera();
		
		GameScript.CurrentTurn++;
		GameScript.SortBoardUnit();
		
		TurnBarScript.Prepare();
		
		for (int b = 0; b < GameScript.TotalBoardUnit; b++)
		{
			GameScript.BoardUnit[b].HasPlayedThisTurn = false;
			GameScript.BoardUnit[b].CanMove = true;
			GameScript.BoardUnit[b].CanOriente = true;
			
			int charIndex = GameScript.BoardUnit[b].GameCharacterInstanceIndex;
			GameScript.CalculStatData(ref GameScript.GameCharacters[charIndex]);
		}
		
		GameScript.CurrentBoardUnitSelected = -1;

		GameScript.CommandWindow.Enable = false;
		// FindNextUnitToMove must leave CurrentBoardUnitSelected on a valid unit. It was set to -1
		// just above, and the lines below index BoardUnit with it.
		GameScript.FindNextUnitToMove(CharacterDataScript.Side.Friend);
		
		int select_X = GameScript.BoardUnit[GameScript.CurrentBoardUnitSelected].XCase;
		int select_Z = GameScript.BoardUnit[GameScript.CurrentBoardUnitSelected].ZCase;
		int charIndex2 = GameScript.BoardUnit[GameScript.CurrentBoardUnitSelected].GameCharacterInstanceIndex;
		float gridYOffset = CharacterDataScript.GetGridMinimumY(GameScript.GameCharacters[charIndex2].ID);
		
		// Define intro camera
	
		GameScript.CameraGameCenterTargetDest=GameScript.CameraIntroCenterTarget=GridScript.CurrentGrid[select_X, select_Z].Center + new Vector3(0.0f,gridYOffset*0.5f,0);
		GameScript.CameraIntroRotation=GameScript.CameraIntroRotationDest;
		GameScript.CameraIntroOffset=GameScript.CameraIntroOffsetDest;
		
		// Random.Range with ints never returns 100. Values 51 to 99 (49 of 100) pick the bottom-up
		// shot, and values 0 to 50 (51 of 100) pick the right-left shot.
		if (Random.Range(0,100) > 50)
		{
			CameraCinemaScript.Start(GameScript.CurrentBoardUnitSelected, CameraCinemaScript.CineMode.Traveling_Presentation_Bottom_Up, 32.0f, false, true);
		}
		else
		{
			CameraCinemaScript.Start(GameScript.CurrentBoardUnitSelected, CameraCinemaScript.CineMode.Traveling_Presentation_Right_Left, 32.0f, false, true);
		}
		
		
	}

	public static void Update(float dt)
	{
		GameScript.MoveCameraGame(dt, false, 1.0f, 1.0f);
		
		if (Text3DScript.GetTimeTransition(0.5f))
		{
			MusicManagerScript.ChangeMood(MusicManagerScript.Mood.PlayerTurn, false);
		}
		
		int res = Text3DScript.Update(dt);
		
		// Until Text3DScript.Update returns 3, the banner and camera keep running and the unit
		// turn does not begin.
		if (res == 3)
		{
			PHASE_player_unit_turn.Start();
		}
		
		
	}
}
