   /// <summary>
   /// Waits while the selected unit plays its move animation and a chest window may be open, then
   /// switches to choosing a facing. Start launches the move and hides the cursor. Update polls the
   /// character state, the shared busy timer and ChestWindow every frame.
   /// </summary>
   public static class PHASE_player_move
   {
   	public static ChestItemWindowScript ChestWindow = new ChestItemWindowScript();
   	
   	public static void Start()
   	{
   		GameScript.GamePhase = GameScript.GamePhaseMode.PHASE_player_move;
   		
   		CharacterGameScript character = GameScript.BoardUnit[GameScript.CurrentBoardUnitSelected].GameChara3D.GetComponent<CharacterGameScript>();
   		character.GoMove();
   		
   		GridScript.ResetGrid(0);
   		HelpBarScript.Reset();
   		HelpBarScript.SetHelpTitle(AllTextScript.TXT.BATTLE_MODE);
   		GridScript.ShowCursor(false);
   		
   		GameScript.BoardUnit[GameScript.CurrentBoardUnitSelected].CanMove = false;
   		
   		ChestWindow.Reset(-1);
   	}
   
   	public static void Update(float dt)
   	{
   		GameScript.MoveCameraGame(dt, true, 2.0f,2.0f);
   		
   		CharacterGameScript character = GameScript.BoardUnit[GameScript.CurrentBoardUnitSelected].GameChara3D.GetComponent<CharacterGameScript>();
   		
   		// Reset(-1) in Start leaves CharIndex negative. The phase ends only when CharIndex is
   		// still negative, the unit is Idle and the busy timer has run out. ChestWindow.Update
   		// below still runs in the frame of the switch.
   		if (character.Etat == CharacterGameScript.State.Idle && GameScript.GameBusyCpt <= 0.0f && ChestWindow.CharIndex<0)
   		{
   			PHASE_player_direction.Start();
   			SystemDasScript.Reset();
   		}
   		
   		
   		ChestWindow.Update(dt);
   		
   	}
   }
