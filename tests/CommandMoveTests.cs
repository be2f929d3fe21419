/*
 * Tests the command window and the move command. A disabled command ignores taps. Each waypoint
 * must touch the path's end, be free and be paid for in AP, and BACK drops the last one. A second
 * tap on the end walks the path, picks up items and asks for a facing. END hands play to the next
 * friend, then the foes, then turn two.
 */
using System.Linq;
using Xunit;
using C = CharacterDataScript.CharacterID;
using I = ItemDataScript.ItemID;
using P = GameScript.GamePhaseMode;

public class CommandMoveTests
{
	[Fact]
	public void CommandWindowListsTheFourCommandsAndIgnoresADisabledOne()
	{
		Play.ToInspection(1, 2);
		Play.Chara(C.C_Leandre).AP = 0;
		Play.OpenCommands();
		Play.Frames(15);
		Assert.True(Play.Shows("DEPLACER") && Play.Shows("ATTAQUER") && Play.Shows("OBJETS") && Play.Shows("TERMINER"));
		Assert.True(Play.Shows("Leandre"));
		// With AP at 0 the move label is dimmed to alpha 48.
		Assert.Equal(48, Play.Text("DEPLACER").Color.a);

		Play.Tap(176, 216);
		Play.Frames(20);
		Assert.Equal(P.PHASE_command_window, Play.Phase);

		Play.TapBack();
		Assert.Equal(P.PHASE_player_unit_turn, Play.Phase);
		Play.Frames(30);
		Assert.False(GameScript.CommandWindow.Enable);
	}

	[Fact]
	public void MovePathRefusesBadStepsThenWalksPicksUpAndFaces()
	{
		Play.ToInspection();
		Play.OpenCommands();
		Play.Command(0);
		Assert.Equal(P.PHASE_command_move, Play.Phase);

		Play.TapCell(3, 3);  // not next to the path's end
		Play.TapCell(4, 1);  // Marianne stands there
		// TotalWayPoint counts the start cell, so 1 means neither tap was taken.
		Assert.Equal(1, GridScript.TotalWayPoint);
		Play.TapCell(3, 2);
		Play.TapCell(2, 2);
		Play.TapCell(2, 3);  // the potions lie here
		Assert.Equal(4, GridScript.TotalWayPoint);
		// Each step costs one AP: 10 less 3 steps is 7, and dropping a step gives 1 back.
		Assert.Equal(7, GridScript.WayPointLeftAP);
		Play.TapBack();
		Assert.Equal(3, GridScript.TotalWayPoint);
		Assert.Equal(8, GridScript.WayPointLeftAP);
		Play.TapCell(2, 3);

		// AP is forced to 0 to test the cost rule, then put back to 7.
		GridScript.WayPointLeftAP = 0;
		Play.TapCell(2, 4);  // no AP left for it
		Assert.Equal(4, GridScript.TotalWayPoint);
		GridScript.WayPointLeftAP = 7;

		Play.TapCell(2, 3);
		Assert.Equal(P.PHASE_player_move, Play.Phase);
		Assert.Equal(7, Play.Chara(C.C_Leandre).AP);
		Assert.True(Play.Until(() => Play.In(P.PHASE_player_direction)));
		int b = Play.Board(C.C_Leandre);
		Assert.Equal((2, 3), (GameScript.BoardUnit[b].XCase, GameScript.BoardUnit[b].ZCase));
		Assert.Equal(b, GridScript.CurrentGrid[2, 3].Occupied);
		Assert.Equal(-1, GridScript.CurrentGrid[3, 1].Occupied);
		Assert.Equal(5, Play.Chara(C.C_Leandre).CarryItemsNB[1]);
		// There are two board items before the move and one after the potions are picked up.
		Assert.Equal(1, GameScript.TotalBoardItem);

		Play.Frames(20);
		Play.TapCell(1, 3);
		// Facing toward 1,3 from 2,3 is orientation 3.
		Assert.Equal(3, GameScript.BoardUnit[b].Orientation);
		Play.Frames(15);
		Assert.Equal(P.PHASE_command_window, Play.Phase);
		Assert.Equal(48, Play.Text("MOVE").Color.a);
		Assert.Equal("7", SpriteRenderer.Texts.Last(t => t.X == 120 && t.Y == 129).Text);  // the AP left
	}

	[Fact]
	public void EndPassesToTheNextFriendThenTheFoesThenTurnTwo()
	{
		Play.ToInspection();
		Play.OpenCommands();
		Play.Command(3);
		Assert.Equal(P.PHASE_player_unit_turn, Play.Phase);
		Assert.Equal(Play.Board(C.C_Marianne), GameScript.CurrentBoardUnitSelected);
		Play.Frames(30);
		Play.OpenCommands();
		Play.Command(3);
		Assert.Equal(P.PHASE_enemy_unit_turn, Play.Phase);
		Assert.Equal(CharacterDataScript.Side.Enemy, GameScript.CurrentSideBoardUnitSelected);
		Assert.True(Play.Until(() => Play.In(P.PHASE_player_turn), 3000));
		Assert.Equal(2, GameScript.CurrentTurn);
		// AP refills to 10 at turn two.
		Assert.Equal(10, Play.Chara(C.C_Leandre).AP);
		Assert.True(Play.Until(() => Play.In(P.PHASE_player_unit_turn)));
		Assert.Equal(Play.Board(C.C_Leandre), GameScript.CurrentBoardUnitSelected);
	}
}
