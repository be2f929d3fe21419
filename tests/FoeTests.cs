/*
 * Tests foe turns: a far foe walks toward the nearest friend, a foe beside a friend attacks until
 * its AP runs out, a wounded foe heals first, and a fallen foe with nothing to revive it ends at
 * once. SoldierDone waits up to 1500 frames for the soldier's turn to end.
 */
using UnityEngine;
using Xunit;
using C = CharacterDataScript.CharacterID;
using P = GameScript.GamePhaseMode;

public class FoeTests
{
	// Both friends end their turn: the soldier (faster than the brute) plays first.
	static void ToSoldiersTurn()
	{
		GameScript.EndUnitTurn();
		GameScript.EndUnitTurn();
		Assert.Equal(P.PHASE_enemy_unit_turn, Play.Phase);
		Assert.Equal(Play.Board(C.C_Soldier), GameScript.CurrentBoardUnitSelected);
	}

	static void SoldierDone()
	{
		int s = Play.Board(C.C_Soldier);
		Assert.True(Play.Until(() => GameScript.BoardUnit[s].HasPlayedThisTurn, 1500));
	}

	[Fact]
	public void AFarFoeWalksTowardTheNearestFriendAndEndsItsTurn()
	{
		Play.ToInspection();
		ToSoldiersTurn();
		SoldierDone();
		int s = Play.Board(C.C_Soldier);
		// The soldier stops on 3,2, beside Leandre on 3,1, with no AP left to attack.
		Assert.Equal((3, 2), (GameScript.BoardUnit[s].XCase, GameScript.BoardUnit[s].ZCase));
		Assert.Equal(s, GridScript.CurrentGrid[3, 2].Occupied);
		Assert.Equal(0, Play.Chara(C.C_Soldier).AP);
		Assert.Equal(72, Play.Chara(C.C_Leandre).HP);
		Assert.Equal(Play.Board(C.C_Brute), GameScript.CurrentBoardUnitSelected);
	}

	[Fact]
	public void AFoeNextToAFriendAttacksUntilItsApRunsOut()
	{
		Play.ToInspection();
		Play.Place(C.C_Soldier, 3, 2, 1);
		ToSoldiersTurn();
		Assert.True(Play.Until(() => Play.In(P.PHASE_play_attack)));
		// Orientation 2 turns the soldier on 3,2 toward Leandre on 3,1.
		Assert.Equal(2, GameScript.BoardUnit[Play.Board(C.C_Soldier)].Orientation);
		Play.Frames(15);
		Assert.True(Play.Shows("Kick"));
		Assert.True(Play.Shows("-7"));
		SoldierDone();
		// Kick 7, kick 7, punch 5.
		Assert.Equal(72 - 19, Play.Chara(C.C_Leandre).HP);
		Assert.Equal(0, Play.Chara(C.C_Soldier).AP);
	}

	[Fact]
	public void AWoundedFoeHealsItselfFirst()
	{
		Play.ToInspection();
		Play.Chara(C.C_Soldier).HP = 10;
		ToSoldiersTurn();
		Assert.True(Play.Until(() => Play.In(P.PHASE_player_use_item)));
		Assert.True(Play.Until(() => Play.In(P.PHASE_enemy_unit_turn)));
		// 10 HP plus the potion's 30 gives 40, and the used slot reads -1.
		Assert.Equal(40, Play.Chara(C.C_Soldier).HP);
		Assert.Equal(-1, Play.Chara(C.C_Soldier).CarryItemsNB[0]);
		// The soldier starts with 8 AP, as the fallen soldier's untouched count shows, so the
		// potion took 2.
		Assert.Equal(6, Play.Chara(C.C_Soldier).AP);
	}

	[Fact]
	public void AFallenFoeWithNothingToReviveItEndsAtOnce()
	{
		Play.ToInspection();
		Play.Chara(C.C_Soldier).HP = 0;
		GameScript.Chara(Play.Board(C.C_Soldier)).Fall();
		ToSoldiersTurn();
		Play.Frames(25);
		Assert.True(GameScript.BoardUnit[Play.Board(C.C_Soldier)].HasPlayedThisTurn);
		// AP and cell are unchanged: the turn passed without any action.
		Assert.Equal(8, Play.Chara(C.C_Soldier).AP);
		Assert.Equal((3, 6), (GameScript.BoardUnit[Play.Board(C.C_Soldier)].XCase, GameScript.BoardUnit[Play.Board(C.C_Soldier)].ZCase));
	}
}
