/// <summary>
/// Steps through every board unit between turns, counting down and removing dead units, then starts
/// either game over or the next player turn. Phase 0 handles one unit index per frame. Phase 1
/// holds the camera on a unit being removed until the busy timer runs out. RemoveBattle carries the
/// pending removal between the two phases.
/// </summary>
public static class PHASE_pre_turn
{
	/// <summary>
	/// Returns true, meaning game over, when C_Leandre is not among the game characters or is dead.
	/// </summary>
	public static bool CheckGameOverCondition()
	{
		int index = GameScript.FindGameCharacters(CharacterDataScript.CharacterID.C_Leandre);
		if (index <0)
		{
			return true;
		}
		if (GameScript.GameCharacters[index].IsDead)
		{
			return true;
		}
		
		return false;
	}

	static int Phase;
	static int CurrentBoardIndex = 0;
	static bool RemoveBattle;
	
	public static void Start()
	{
		GameScript.GamePhase = GameScript.GamePhaseMode.PHASE_pre_turn;
		
		// Reset Turn_Bar
		TurnBarScript.YDestTurnBar = -300.0f;
		
		GridScript.ResetGrid(0);
		HelpBarScript.Reset();
		HelpBarScript.SetHelpTitle(AllTextScript.TXT.BATTLE_MODE);
		GridScript.ShowCursor(false);
		
		CurrentBoardIndex = 0;
		Phase = 0;
		RemoveBattle = false;
	}	
		
	public static void Update(float dt)
	{
		if (Phase == 0)
		{
			if (CurrentBoardIndex >= GameScript.TotalBoardUnit)
			{
				if (CheckGameOverCondition())
				{
					PHASE_game_over.Start();
				}
				else
				{
					PHASE_player_turn.Start();
				}
			}
			else
			{
				CharacterGameScript character = GameScript.BoardUnit[CurrentBoardIndex].GameChara3D.GetComponent<CharacterGameScript>();
				int gameCharIndex = GameScript.BoardUnit[CurrentBoardIndex].GameCharacterInstanceIndex;
				
				RemoveBattle = false;
				
				// A WaitingDead unit loses one SoulfighterTurn per pre-turn. From 2 it drops to 1
				// and only rebuilds its counter object. From 1 it drops to 0 and the removal
				// sequence starts.
				if (character.Etat == CharacterGameScript.State.WaitingDead && GameScript.GameCharacters[gameCharIndex].SoulfighterTurn >0)
				{
					GameScript.GameCharacters[gameCharIndex].SoulfighterTurn--;
					if (GameScript.GameCharacters[gameCharIndex].SoulfighterTurn >0)
					{
						character.BuildSoulfighterTurnObj(false);
					}
					else
					{
						
						character.GoRemoveDead();
						
						RemoveBattle = true;
						
						GameScript.CurrentBoardUnitSelected = CurrentBoardIndex;
						GridScript.SetCursor(GameScript.BoardUnit[CurrentBoardIndex].XCase, GameScript.BoardUnit[CurrentBoardIndex].ZCase);
						
						GameScript.GameBusyCpt=2.0f;
						
						// The Phase 1 block below runs in this same frame, since its check comes
						// after this one.
						Phase=1;
						
					}
					

				}
				
				
				// A unit already in the Over state is removed at once, without the camera pause.
				if (character.Etat == CharacterGameScript.State.Over)
				{
					GameScript.GameBusyCpt =0.0f;
					GameScript.RemoveFromBattle(CurrentBoardIndex);
					RemoveBattle = true;
					
				}
				
				// After a removal the index is not advanced, so the same index is checked again on
				// a later Phase 0 frame.
				if (!RemoveBattle)
				{
					CurrentBoardIndex++;
				}
			}
		
		}
		
		if (Phase == 1)
		{
			GameScript.MoveCameraGame(dt, true, 2.0f,2.0f);
			GridScript.DrawGrid(dt);
			
			if (GameScript.GameBusyCpt<=0.0f)
			{
				Phase = 0;
				GridScript.ShowCursor(false);
				
				if (RemoveBattle)
				{
					GameScript.RemoveFromBattle(CurrentBoardIndex);
					RemoveBattle = false;
				}	
			}
			
		}
	}
}
