/*
 * Plays the items window through Play's taps from a new game's first inspection: the ITEMS
 * command, a carried-item row, a button, then a target cell, checking stacks, HP, AP and board
 * items once the phase returns to the command window. Every test calls ToInspection, so the AP, HP
 * and stack counts it overwrites hold only within that test.
 */
using Xunit;
using C = CharacterDataScript.CharacterID;
using I = ItemDataScript.ItemID;
using P = GameScript.GamePhaseMode;

public class ItemTests
{
	// Leandre carries: 0 sword, 1 potion x3, 2 phoenix feather, 3 gold x12.
	static void PickRow(int row)
	{
		// Command(2) waits for the command window and picks ITEMS; rows sit 60 apart from y 160,
		// so row 3 taps y 340.
		Play.Command(2);
		Play.Frames(20);
		Play.Tap(200, 160 + 60 * row);
		Play.Frames(30);
	}

	static void Button(int n)
	{
		// Buttons sit 280 apart from x 860: button 0 at 860, button 1 at 1140.
		Play.Tap(860 + 280 * n, 480);
		Play.Frames(20);
	}

	static void ItemOnCell(int x, int z)
	{
		// The cell is tapped twice; on an empty cell the phase stays at target selection, as
		// UseHeals... checks.
		Play.Until(() => Play.In(P.PHASE_item_select_target));
		Play.TapCell(x, z);
		Play.Frames(10);
		Play.TapCell(x, z);
	}

	[Fact]
	public void ItemsWindowShowsTheStacksAndTheButtonsOfEachType()
	{
		Play.ToInspection();
		// With 1 AP the potion row is expected faded to alpha 60, while GIVE x10 stays bright
		// because the gold stack holds 12.
		Play.Chara(C.C_Leandre).AP = 1;
		Play.OpenCommands();
		PickRow(3);
		Assert.True(Play.Shows("Sword") && Play.Shows("Potion") && Play.Shows("Phoenix feather"));
		Assert.Equal(60, Play.Text("Potion").Color.a);
		Assert.True(Play.Shows("GIVE x5") && Play.Shows("GIVE x10"));
		Assert.True(Play.Text("GIVE x10").Color.a > 250);

		// Row 1 at y 220 is the faded potion; the selection must stay on row 3.
		Play.Tap(200, 220);  // faded: refused
		Play.Frames(30);
		Assert.Equal(3, ItemBuilderScript.Current_IndexItemCarry);
		Play.Tap(560, 510);  // BACK
		Assert.True(Play.Until(() => Play.In(P.PHASE_command_window), 60));

		Play.Chara(C.C_Leandre).AP = 10;
		// With 7 gold, fewer than 10, GIVE x10 is expected to dim below alpha 200.
		Play.Chara(C.C_Leandre).CarryItemsNB[3] = 7;
		PickRow(3);
		Assert.True(Play.Text("GIVE x10").Color.a < 200);
		Play.Tap(200, 160);
		Play.Frames(30);
		Assert.True(Play.Shows("EQUIP") && Play.Shows("GIVE"));
	}

	[Fact]
	public void UseHealsWithinMaxHpRevivesAFallenFriendAndNeedsAUnit()
	{
		Play.ToInspection();
		Play.Chara(C.C_Leandre).HP = 50;
		Play.OpenCommands();
		PickRow(1);
		Button(0);
		// Cell (3,1) is Leandre's own cell, where RulesTests expects his chest.
		ItemOnCell(2, 1);  // nobody there: refused
		Assert.Equal(P.PHASE_item_select_target, Play.Phase);
		Play.TapCell(3, 1);
		Play.Frames(10);
		Play.TapCell(3, 1);
		Assert.Equal(P.PHASE_player_use_item, Play.Phase);
		Assert.True(Play.Until(() => Play.In(P.PHASE_command_window)));
		// A potion takes HP from 50 to 72, the stack from 3 to 2 and leaves AP at 8.
		Assert.Equal(72, Play.Chara(C.C_Leandre).HP);
		Assert.Equal(2, Play.Chara(C.C_Leandre).CarryItemsNB[1]);
		Assert.Equal(8, Play.Chara(C.C_Leandre).AP);

		int m = Play.Board(C.C_Marianne);
		Play.Chara(C.C_Marianne).HP = 0;
		// Marianne is knocked down by hand so the phoenix feather on row 2 has a fallen friend at
		// (4,1); it is expected to bring her back at 25 HP, idle, and leave the slot at -1, the
		// empty mark.
		GameScript.Chara(m).Fall();
		PickRow(2);
		Button(0);
		ItemOnCell(4, 1);
		Assert.True(Play.Until(() => Play.In(P.PHASE_command_window)));
		Assert.Equal(25, Play.Chara(C.C_Marianne).HP);
		Assert.Equal(CharacterGameScript.State.Idle, GameScript.Chara(m).Etat);
		Assert.Equal(-1, Play.Chara(C.C_Leandre).CarryItemsNB[2]);
	}

	[Fact]
	public void GiveThrowsGoldToAFriendAndAnItemOntoAnEmptyCellWhereItCanBePickedUp()
	{
		Play.ToInspection();
		Play.OpenCommands();
		PickRow(3);
		Button(0);
		// GIVE x5 on Marianne's cell: 12 - 5 = 7 gold stay, and she gets 5 in her slot 2.
		ItemOnCell(4, 1);
		Assert.True(Play.Until(() => Play.In(P.PHASE_command_window)));
		Assert.Equal(7, Play.Chara(C.C_Leandre).CarryItemsNB[3]);
		ref GameScript.GameCharacter mar = ref Play.Chara(C.C_Marianne);
		Assert.Equal(I.I_GoldBag, mar.CarryItemsID[2]);
		Assert.Equal(5, mar.CarryItemsNB[2]);

		PickRow(1);
		// Button 1 gives a potion onto the empty cell (3,3), which must then hold a board item.
		Button(1);
		ItemOnCell(3, 3);
		Assert.True(Play.Until(() => Play.In(P.PHASE_command_window)));
		int it = GridScript.CurrentGrid[3, 3].OccupiedItem;
		Assert.True(it >= 0);
		Assert.Equal(I.I_Potion, GameScript.BoardItem[it].ID);
		Assert.Equal(2, Play.Chara(C.C_Leandre).CarryItemsNB[1]);

		// MOVE through (3,2) onto (3,3) picks the potion up again: the stack is back to 3 and the
		// cell's item is -1.
		Play.Command(0);
		Play.TapCell(3, 2);
		Play.TapCell(3, 3);
		Play.TapCell(3, 3);
		Assert.True(Play.Until(() => Play.In(P.PHASE_player_direction)));
		Assert.Equal(3, Play.Chara(C.C_Leandre).CarryItemsNB[1]);
		Assert.Equal(-1, GridScript.CurrentGrid[3, 3].OccupiedItem);
	}

	[Fact]
	public void EquipMakesTheSwordTheWeaponAndOpensTheSwordAttacks()
	{
		Play.ToInspection();
		Play.OpenCommands();
		PickRow(0);
		Button(0);
		// EQUIP plays a camera cinema and holds the use-item phase for at least 30 frames.
		Assert.Equal(P.PHASE_player_use_item, Play.Phase);
		Assert.True(CameraCinemaScript.IsActive());
		Play.Frames(30);
		Assert.Equal(P.PHASE_player_use_item, Play.Phase);
		Assert.True(Play.Until(() => Play.In(P.PHASE_command_window)));
		Assert.Equal(0, Play.Chara(C.C_Leandre).CurrentWeaponIndex);

		AttackBuilderScript.CalculMaximumRange(Play.Board(C.C_Leandre));
		// Once the sword is weapon 0, seven attacks are expected, and reopening the sword row
		// shows EQUIP dimmed.
		Assert.Equal(7, AttackBuilderScript.TotalAttackPossible);
		PickRow(0);
		Assert.True(Play.Text("EQUIP").Color.a < 200);
	}
}
