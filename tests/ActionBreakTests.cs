/*
 * Tests the action break: a path cell in front of a foe shows an ACTION BREAK alert with its odds.
 * A roll under the odds halts the walker there for the foe's attacks, and a roll over lets it
 * finish. The odds weigh the foe's AWR against the walker's STH, kept between 5 and 95 percent.
 */
using Xunit;
using C = CharacterDataScript.CharacterID;
using P = GameScript.GamePhaseMode;

public class ActionBreakTests
{
	/// <summary>
	/// Opens the command window, picks command 0 (move) and taps the cells, given as flat x,z
	/// pairs.
	/// </summary>
	static void Path(params int[] cells)
	{
		Play.OpenCommands();
		Play.Command(0);
		for (int i = 0; i < cells.Length; i += 2) Play.TapCell(cells[i], cells[i + 1]);
	}

	[Fact]
	public void APathInFrontOfAFoeShowsTheAlertAndItsOdds()
	{
		Play.ToInspection();
		Path(2, 1, 2, 2, 2, 3);
		Assert.DoesNotContain(SpriteRenderer.Texts, t => t.Text.StartsWith("ACTION BREAK"));
		// Three BACK taps drop the three waypoints, so the next path starts again from Leandre's
		// cell.
		Play.TapBack();
		Play.TapBack();
		Play.TapBack();
		Play.TapCell(3, 2);
		Play.TapCell(3, 3);
		Play.TapCell(3, 4);
		// One alert, on 3,4: soldier AWR 9 against Leandre's STH 5.
		Assert.Single(SpriteRenderer.Texts, t => t.Text.StartsWith("ACTION BREAK"));
		Assert.True(Play.Shows("ACTION BREAK ! 70%"));
	}

	[Fact]
	public void ARollUnderTheOddsStopsTheWalkerForTheFoesAttacks()
	{
		Play.ToInspection();
		Play.Chara(C.C_Soldier).AWR = 100;
		// The second tap on 2,4, the path's end, confirms the path and starts the walk.
		Path(3, 2, 3, 3, 3, 4, 2, 4, 2, 4);
		Assert.True(Play.Until(() => Play.In(P.PHASE_action_break_animation)));
		int l = Play.Board(C.C_Leandre);
		// Leandre is halted on 3,4, where the alert stood, short of 2,4.
		Assert.Equal((3, 4), (GameScript.BoardUnit[l].XCase, GameScript.BoardUnit[l].ZCase));
		Assert.True(Play.Until(() => Play.In(P.PHASE_play_attack)));
		Assert.Equal(Play.Board(C.C_Soldier), AttackBuilderScript.IndexBoardUnit_from);
		Assert.True(AttackBuilderScript.TotalAttackSelected > 0);
		Assert.True(Play.Until(() => Play.In(P.PHASE_player_direction)));
		Assert.True(Play.Chara(C.C_Leandre).HP < 72);
		Assert.Equal(-1, SystemDasScript.BreakFoe);
		Play.Frames(20);
		Play.TapCell(2, 4);
		Play.Frames(5);
		Assert.Equal(P.PHASE_command_window, Play.Phase);
	}

	[Fact]
	public void ARollOverTheOddsWalksTheWholePath()
	{
		Play.ToInspection();
		Play.Chara(C.C_Soldier).AWR = -100;
		Path(3, 2, 3, 3, 3, 4, 2, 4, 2, 4);
		Assert.True(Play.Until(() => Play.In(P.PHASE_player_direction)));
		int l = Play.Board(C.C_Leandre);
		Assert.Equal((2, 4), (GameScript.BoardUnit[l].XCase, GameScript.BoardUnit[l].ZCase));
		Assert.Equal(72, Play.Chara(C.C_Leandre).HP);
	}

	[Theory]
	[InlineData(9, 5, 70)]
	[InlineData(30, 0, 95)]
	[InlineData(0, 30, 5)]
	public void OddsFollowAwarenessAgainstStealthWithinFiveAndNinetyFive(int awr, int sth, int percent)
	{
		Play.ToInspection();
		Play.Chara(C.C_Soldier).AWR = awr;
		Play.Chara(C.C_Leandre).STH = sth;
		Assert.Equal(percent, SystemDasScript.GetPercent(Play.Board(C.C_Soldier), Play.Board(C.C_Leandre)));
	}
}
