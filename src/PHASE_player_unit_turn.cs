/*
 * Runs the inspection mode, where the player moves a cursor over the board to look at units and
 * items before acting. Start resets the grid to a neutral highlight and marks occupied cells.
 * Update shows info windows for whatever is under the cursor and tints the grid by the hovered
 * unit's side. It also adds an attack range for any other living unit, and restores the neutral
 * grid once the cursor leaves units. NeedRedrawGrid links these paths, and pressing A on the
 * selected unit's own cell opens the command window.
 */
using UnityEngine;

   public static class PHASE_player_unit_turn
   {
   	/// <summary>
   	/// Set when a unit's info and tinted grid are shown, so the neutral grid is rebuilt only once
   	/// after the cursor moves off all units.
   	/// </summary>
   	static bool NeedRedrawGrid;
   	
   	public static void Start()
   	{
   		GameScript.GamePhase = GameScript.GamePhaseMode.PHASE_player_unit_turn;
   		
   		TurnBarScript.YDestTurnBar = -50.0f;
   		
   		GridScript.ClearWayPoint();
   		
   		GridScript.ResetGrid(70);
   		GridScript.SetGridSelectColor(new Color32(  0,  0,  0,  0 ),
   									  new Color32(255,255,160,255 ),
   	                                  new Color32(  0,  0,  0,  0 ),
   	                                  false
   	                                  );
   	                                  
   		GridScript.GetOccupiedGrid(200);

   		HelpBarScript.Reset();
   		HelpBarScript.SetHelpTitle(AllTextScript.TXT.INSPECTION_MODE);
   		HelpBarScript.AddHelp(HelpBarScript.Control.JOY_DIR_ALL, AllTextScript.TXT.CAMERA, false);
   		HelpBarScript.AddHelp(HelpBarScript.Control.TOUCH_FINGER,AllTextScript.TXT.SELECT, false);
   		GridScript.SetCursor(GameScript.BoardUnit[GameScript.CurrentBoardUnitSelected].XCase, GameScript.BoardUnit[GameScript.CurrentBoardUnitSelected].ZCase);
   	    GridScript.ShowCursor(true);
   	    
   
   		NeedRedrawGrid = false;
   		
   		GameScript.RestorePlayerCamera();
   	}
   
   	public static void Update(float dt)
   	{
   		GameScript.MoveCameraGame(dt, true, 2.0f,1.0f);
   		
   		if (GameScript.CommandWindow.Enable)
	   	{
	   		GameScript.CommandWindow.Run(dt);
	   	}
   		
   		// This first A check runs the selection raycast before CursorX and CursorZ are read below.
   		// The second A check at the end acts on the FoundBoard computed from them.
   		if ((TheJoyScript.JoyButton & TheJoyScript.JOY_A)!=0)
   		{
   			TheJoyScript.JoyRebond |= TheJoyScript.JOY_A;
   	    	GridScript.RayCastGridSelection();
   	    }
   		
   		GridScript.DrawGrid(dt);
   		
   		{
   			int FoundItem = -1;
   			// Every board item is scanned and the last one on the cursor cell is kept, so with two
   			// items on one cell the higher index is shown.
   			for (int b = 0; b < GameScript.TotalBoardItem; b++)
   			{
   				if (GameScript.BoardItem[b].XCase == GridScript.CursorX && GameScript.BoardItem[b].ZCase == GridScript.CursorZ)
   				{
   					FoundItem = b;
   				}
   			}
   			if (FoundItem >=0) 
   			{
   				// The item window is changed only when its content would differ, not on every
   				// frame.
   				if (!GameScript.InfoItemWindow.IsThisItemActiveIndex(FoundItem,0))
		        {
		       		GameScript.InfoItemWindow.SetActiveItemIndex(FoundItem,0,430);
		       	}
   			}
   			else 
	   		{
	   			if (!GameScript.InfoItemWindow.IsThisItemActiveIndex(-1))
   				{
		   			GameScript.InfoItemWindow.SetActiveItemIndex(-1);
   				}
			}
   		}
   		
   		int FoundBoard = -1;
   		
   		// Occupied is used as the board unit index on that cell, with a negative value meaning the
   		// cell is empty.
   		FoundBoard = GridScript.CurrentGrid[GridScript.CursorX, GridScript.CursorZ].Occupied;
   		
   		if (FoundBoard >= 0)
   		{
   			
   			int charIndex = GameScript.BoardUnit[FoundBoard].GameCharacterInstanceIndex;
			
			int iw = 1;
			bool IsFriend = false;
			// Friends get the blue tint and other sides the red one.
			if (GameScript.GameCharacters[charIndex].SIDE == CharacterDataScript.Side.Friend)
			{
				iw = 0;
				IsFriend = true;
			}
			// iw ends as 0 for every side, so window 0 shows the unit and window 1 (reached by
			// iw^=1 below) is cleared. IsFriend still chooses the tint.
			iw=0;
			
   			// The grid is rebuilt only when the hovered unit changes, which keeps it from being
   			// reset on every frame.
   			if (!GameScript.InfoWindow[iw].IsThisCharacterIndexActive(GameScript.BoardUnit[FoundBoard].GameCharacterInstanceIndex))
   			{
   				GameScript.InfoWindow[iw].SetActiveCharacterIndex(GameScript.BoardUnit[FoundBoard].GameCharacterInstanceIndex, iw);
   				NeedRedrawGrid=true;
   				if (IsFriend)
   				{
   					GridScript.SetGridSelectColor(new Color32(  0,  0, 55,200 ),
	   												new Color32(255,255,160,255 ),
	   	                                  			new Color32(128,160,255,240 ),
	   	                                  			false
	   	                                  		);
   				}
   				else 
   				{
	   				GridScript.SetGridSelectColor(new Color32( 55,  0,  0,200 ),
	   												new Color32(255,255,160,255 ),
	   	                                  			new Color32(255,160,128,240 ),
	   	                                  			false
	   	                                  		);
   				}
     						
				GridScript.ResetGrid(70);
   				GridScript.GetOccupiedGrid(200);

   				int charHP = GameScript.GameCharacters[charIndex].HP;
   				
				// The attack grid is added only for a unit other than the selected one, and only
				// while its HP is above zero. SetCursor runs again after the grid rebuild.
				if (FoundBoard!=GameScript.CurrentBoardUnitSelected)
				{
					if (charHP > 0)
					{
						GridScript.GetAttackGrid(GameScript.BoardUnit[FoundBoard].XCase, GameScript.BoardUnit[FoundBoard].ZCase, FoundBoard);
					}
					GridScript.SetCursor(GridScript.CursorX,GridScript.CursorZ);
				}
   			}
   			iw^=1;
   			if (!GameScript.InfoWindow[iw].IsThisCharacterIndexActive(-1))
   			{
   				GameScript.InfoWindow[iw].SetActiveCharacterIndex(-1,iw);
   			}
   			
   		}
   		else 
   		{
   			// With no unit under the cursor, both info windows are emptied.
   			if (!GameScript.InfoWindow[0].IsThisCharacterIndexActive(-1))
   			{
   				GameScript.InfoWindow[0].SetActiveCharacterIndex(-1,0);
   			}
			if (!GameScript.InfoWindow[1].IsThisCharacterIndexActive(-1))
   			{
   				GameScript.InfoWindow[1].SetActiveCharacterIndex(-1,1);
   			}
   				
			if (NeedRedrawGrid)
			{
				GridScript.ResetGrid(70);
				GridScript.SetGridSelectColor(new Color32(  0,  0,  0,  0 ),
	   									  new Color32(255,255,160,255 ),
	   	                                  new Color32(  0,  0,  0,  0 ),
	   	                                  false
	   	                                  );
   				GridScript.GetOccupiedGrid(200);
   				NeedRedrawGrid=false;
   				
   				GridScript.SetCursor(GridScript.CursorX,GridScript.CursorZ);
   			}
   		}
   		if ((TheJoyScript.JoyButton & TheJoyScript.JOY_A)!=0)
   		{
   			TheJoyScript.JoyRebond |= TheJoyScript.JOY_A;
   			// A confirms only on the selected unit's own cell, and only when RayCastGridCursor
   			// also returns true. A press on any other cell does nothing here.
   			if (FoundBoard == GameScript.CurrentBoardUnitSelected)
   			{
   	    		if (GridScript.RayCastGridCursor())
	   		    {
	   	    		PHASE_command_window.Start();
	   		    }
   			}
   		}
   		
   	}
   }
