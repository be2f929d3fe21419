/*
 * Tests what follows a fall and the end of a battle. A fallen unit counts down three turns, then
 * leaves the board and a chest that a friend opens by walking onto it. Felling every foe wins and
 * leads through the ending and the tutorial to a fresh battle. Leandre's count running out is game
 * over. Fell and NextTurn drive these states without attacks.
 */
using UnityEngine;
using Xunit;
using C = CharacterDataScript.CharacterID;
using I = ItemDataScript.ItemID;
using P = GameScript.GamePhaseMode;

public class EndOfBattleTests
{
	static void Fell(C id)
	{
		Play.Chara(id).HP = 0;
		GameScript.Chara(Play.Board(id)).Fall();
	}

	// Ends every unit's turn until the next player turn's inspection.
	static void NextTurn()
	{
		int turn = GameScript.CurrentTurn;
		// Ends each player unit's turn while the turn number holds, letting foe turns run frame by
		// frame; game over also stops the loop.
		while (GameScript.CurrentTurn == turn && GameScript.GamePhase != P.PHASE_game_over)
		{
			if (Play.In(P.PHASE_player_unit_turn)) GameScript.EndUnitTurn();
			Host.RunFrame();
		}
		Play.Until(() => Play.In(P.PHASE_player_unit_turn) || GameScript.GamePhase == P.PHASE_game_over);
	}

	[Fact]
	public void AFallenUnitCountsDownThenLeavesAChestThatAFriendOpens()
	{
		Play.ToInspection(5);
		Fell(C.C_Soldier);
		NextTurn();
		Assert.Equal(2, Play.Chara(C.C_Soldier).SoulfighterTurn);
		NextTurn();
		Assert.Equal(1, Play.Chara(C.C_Soldier).SoulfighterTurn);
		Assert.Equal(4, GameScript.TotalBoardUnit);
		NextTurn();
		Assert.Equal(3, GameScript.TotalBoardUnit);
		Assert.True(Play.Chara(C.C_Soldier).IsDead);
		Assert.Equal(-1, Play.Board(C.C_Soldier));
		Assert.Equal(-1, GridScript.CurrentGrid[3, 6].Occupied);
		int brute = Play.Board(C.C_Brute);
		// After the soldier leaves, the brute's cell must still hold the brute's board index.
		Assert.Equal(brute, GridScript.CurrentGrid[GameScript.BoardUnit[brute].XCase, GameScript.BoardUnit[brute].ZCase].Occupied);

		// The fallen soldier's cell now holds a chest with its contents.
		int chest = GridScript.CurrentGrid[3, 6].OccupiedItem;
		Assert.Equal(I.I_Chest, GameScript.BoardItem[chest].ID);
		ItemGameScript content = GameScript.ItemScript(chest);
		Assert.True(content.ContainerSize > 0);
		Play.Frames(60);
		Play.TapCell(3, 6);
		Play.Frames(20);
		Assert.True(Play.Shows("Value: ?? (Resale: ??)"));

		Play.Place(C.C_Leandre, 3, 5, 0);
		GridScript.SetCursor(3, 5);
		Play.Frames(30);
		Play.OpenCommands();
		Play.Command(0);
		Play.TapCell(3, 6);
		// The second tap on 3,6 confirms the one-step path onto the chest.
		Play.TapCell(3, 6);
		Assert.True(Play.Until(() => PHASE_player_move.ChestWindow.CharIndex >= 0));
		Play.Frames(40);
		Assert.True(Play.Shows("Found the following"));
		Assert.True(Play.Shows(ItemDataScript.GetName(content.ContainerID[0])));
		Assert.Equal(-1, GridScript.CurrentGrid[3, 6].OccupiedItem);
		// The OK button is tapped 30 pixels left of its text.
		Play.Tap(Play.Text("OK").X - 30, Play.Text("OK").Y);
		Assert.True(Play.Until(() => Play.In(P.PHASE_player_direction), 60));
	}

	[Fact]
	public void LevelClearLeadsToTheEndingThenTheTutorialThenAFreshBattle()
	{
		Play.ToInspection();
		// With the brute fallen and the soldier at 1 HP, one kick leaves no foe standing, which
		// wins even though the brute's count has not run out.
		Fell(C.C_Brute);
		Play.Place(C.C_Leandre, 3, 5, 0);
		Play.Chara(C.C_Soldier).HP = 1;
		GridScript.SetCursor(3, 5);
		Play.Frames(30);
		Play.OpenCommands();
		Play.Command(1);
		Play.TapCell(3, 6);
		Play.Frames(10);
		Play.TapCell(3, 6);
		Play.Frames(30);
		Play.Tap(200, 280);  // kick
		Play.Tap(560, 595);
		Assert.True(Play.Until(() => Play.In(P.PHASE_game_over)));
		Assert.True(GameScript.BattleWon);
		Assert.True(Play.Until(() => GameController.CurrentMode == GameController.Mode.ENDING && GameController.InitPhaseGameDone));
		Play.Frames(30);
		Play.Tap(100, 620);
		Assert.True(Play.Until(() => GameController.CurrentMode == GameController.Mode.TUTORIAL && GameController.InitPhaseGameDone));
		Play.Frames(30);
		Play.Tap(640, 520);
		Play.Frames(5);
		Play.Tap(640, 520);
		Play.ToTitle();
		Play.PickLanguage(0);
		Assert.True(Play.Until(() => Play.In(P.PHASE_show_conditions)));
		// The fresh battle has its starting 4 units, 2 items, turn 0 and no win.
		Assert.Equal(4, GameScript.TotalBoardUnit);
		Assert.Equal(2, GameScript.TotalBoardItem);
		Assert.Equal(0, GameScript.CurrentTurn);
		Assert.False(GameScript.BattleWon);
	}

	[Fact]
	public void LeandreFallenAndCountedDownIsGameOverAndTheTutorialOpens()
	{
		Play.ToInspection();
		Fell(C.C_Leandre);
		// Three turns run Leandre's count down to the end.
		for (int i = 0; i < 3; i++) NextTurn();
		Assert.True(Play.Until(() => Play.In(P.PHASE_game_over)));
		Assert.True(PHASE_pre_turn.CheckGameOverCondition());
		Assert.False(GameScript.BattleWon);
		Assert.True(Play.Until(() => GameController.CurrentMode == GameController.Mode.TUTORIAL));
	}
}
