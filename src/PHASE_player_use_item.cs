/// <summary>
/// Plays out an item action chosen through ItemBuilderScript, then returns control to the side that
/// acted. Start charges the AP cost and launches the matching animation. Update waits for the
/// animations, busy timer and async requests to finish. It then opens the command window for a
/// friendly side, or starts the enemy unit turn otherwise.
/// </summary>
public static class PHASE_player_use_item
{
	public static void Start()
    {
    	GameScript.GamePhase = GameScript.GamePhaseMode.PHASE_player_use_item; 	
		
		CharacterGameScript character = GameScript.BoardUnit[ItemBuilderScript.IndexBoardUnit_from].GameChara3D.GetComponent<CharacterGameScript>();
		// The AP cost is taken from the currently selected unit's character, while the animations
		// play on IndexBoardUnit_from.
		GameScript.GameCharacters[GameScript.BoardUnit[GameScript.CurrentBoardUnitSelected].GameCharacterInstanceIndex].AP-=ItemBuilderScript.ApNeeded;		
		
		// Any action not listed here starts no animation and changes nothing in this method.
		switch(ItemBuilderScript.Current_ItemAction)
		{
			case ItemBuilderScript.Action.GIVE:
			case ItemBuilderScript.Action.GIVEx5:
			case ItemBuilderScript.Action.GIVEx10:
				character.GoThrowItem();
				break;
			case ItemBuilderScript.Action.EQUIP:
				character.GoEquipWeapon();
				CameraCinemaScript.Start(ItemBuilderScript.IndexBoardUnit_from, CameraCinemaScript.CineMode.Equipe_Weapon, 32.0F, true);
				break;
			case ItemBuilderScript.Action.USE:
				CharacterGameScript dest = GameScript.BoardUnit[ItemBuilderScript.indexBoardUnit_to].GameChara3D.GetComponent<CharacterGameScript>();
				dest.GoUseItem();
				
				// For USE, the target unit plays its use animation. GameCharacterGiveItem is
				// called with the source unit's character, the item ID and the carried count.
				GameScript.GameCharacterGiveItem(GameScript.BoardUnit[ItemBuilderScript.IndexBoardUnit_from].GameCharacterInstanceIndex, ItemBuilderScript.TheID, ItemBuilderScript.Current_ItemCarryNb);
				break;
		
		}
   		
   		GridScript.ResetGrid(0);
   		HelpBarScript.Reset();
   		HelpBarScript.SetHelpTitle(AllTextScript.TXT.BATTLE_MODE);
   		GridScript.ShowCursor(false);   		
    }	
    
    public static void Update(float dt)
   	{
   		GameScript.MoveCameraGame(dt, true, 2.0f,2.0f);
   		
   		CharacterGameScript character = GameScript.BoardUnit[ItemBuilderScript.IndexBoardUnit_from].GameChara3D.GetComponent<CharacterGameScript>();
   		
   		// targetBusy applies only to USE, since only that action animates the unit at
   		// indexBoardUnit_to.
   		bool targetBusy = ItemBuilderScript.Current_ItemAction == ItemBuilderScript.Action.USE && GameScript.BoardUnit[ItemBuilderScript.indexBoardUnit_to].GameChara3D.GetComponent<CharacterGameScript>().Etat == CharacterGameScript.State.UseItem;
   		// It waits until the source unit is idle, a USE target's animation is over, the busy timer is
   		// finished and no async requests remain, so the next phase does not start mid-action.
   		if (character.Etat == CharacterGameScript.State.Idle && !targetBusy && GameScript.GameBusyCpt <= 0.0f && AsyncReqScript.TotalAsyncSlot==0)
   		{
   			if (GameScript.CurrentSideBoardUnitSelected == CharacterDataScript.Side.Friend)
				{
					PHASE_command_window.Start();
				}
			else
			{
				PHASE_enemy_unit_turn.Start();
			}
   		}
   		
   		
   		
   	}
}
