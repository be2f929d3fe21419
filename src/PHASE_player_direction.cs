   /// <summary>
   /// Lets the player choose which way the selected unit faces after it has moved, then passes
   /// control to the command window. Start sets up the grid, help bar and cursor. Update draws the
   /// direction picker each frame and acts when A is pressed.
   /// </summary>
   public static class PHASE_player_direction
   {
   
   	public static void Start()
   	{
   		GameScript.GamePhase = GameScript.GamePhaseMode.PHASE_player_direction;
   	
   		GridScript.ResetGrid(64);
   		
   		HelpBarScript.Reset();
   		HelpBarScript.SetHelpTitle(AllTextScript.TXT.BATTLE_MODE);
   		HelpBarScript.AddHelp(HelpBarScript.Control.TOUCH_FINGER,AllTextScript.TXT.SELECT, false);
   		GridScript.ShowCursor(true);
   		GridScript.SetCursor(GridScript.CursorX, GridScript.CursorZ);
   		
   		// This flag is cleared here, and PHASE_player_turn.Start sets it back to true for every
   		// unit at the start of the next turn.
   		GameScript.BoardUnit[GameScript.CurrentBoardUnitSelected].CanMove = false;
   		
   		// Setting JOY_A in JoyRebond makes the press that opened this phase count as handled, so
   		// it does not also pick a direction.
   		TheJoyScript.JoyRebond |= TheJoyScript.JOY_A;
   		
   	}
   
   	public static void Update(float dt)
   	{
   		GameScript.MoveCameraGame(dt, true, 2.0f, 1.0f);
   		GridScript.DrawGrid(dt);
   		GridScript.DrawSelectDirection(dt);
   		
   		if ((TheJoyScript.JoyButton & TheJoyScript.JOY_A)!=0)
   		{
   			TheJoyScript.JoyRebond |= TheJoyScript.JOY_A;
   			int dir=GridScript.RayCastGridSelectDirection();
   			
   			// A negative result means the press hit no direction, so the phase stays active and
   			// waits for another press. Any valid hit plays the cursor sound and opens the command
   			// window, even if it matches the unit's current facing.
   			if (dir>=0)
   			{
   				GameController.PlayExtra2D(GameController.GCO.Sound_Cursor, 0.8f);
   				if (dir!=GameScript.BoardUnit[GameScript.CurrentBoardUnitSelected].Orientation)
   				{
   					GameScript.BoardUnit[GameScript.CurrentBoardUnitSelected].Orientation=dir;
   					CharacterGameScript character = GameScript.BoardUnit[GameScript.CurrentBoardUnitSelected].GameChara3D.GetComponent<CharacterGameScript>();
   					character.GoOriente();
   				}
   				
   				PHASE_command_window.Start();
   			}
   		}
   		
   	}
   }
