/*
 * Calls GameScript and GridScript directly after a started game, rather than through taps, to pin
 * the rules the item and battle screens rely on: carrying and giving stacks, stats from level and
 * accessories, turn order by speed, unit removal and grid geometry.
 */
using Xunit;
using C = CharacterDataScript.CharacterID;
using I = ItemDataScript.ItemID;

public class RulesTests
{
	[Fact]
	public void CarryingTakesAStackOfTheSameItemOrAnEmptySlotOnly()
	{
		Play.ToInspection();
		int ci = GameScript.FindGameCharacters(C.C_Leandre);
		Assert.True(GameScript.CanGameCharacterCarry(ci, I.I_Ring, 1));
		GameScript.EquipeGameCharacter(ci, I.I_Ring, 1);
		// Once the ring and chest are added, even I_None is refused, yet gold still stacks onto
		// slot 3: 12 + 50 = 62.
		GameScript.EquipeGameCharacter(ci, I.I_Chest, 1);
		Assert.False(GameScript.CanGameCharacterCarry(ci, I.I_None, 1));
		Assert.True(GameScript.CanGameCharacterCarry(ci, I.I_GoldBag, 50));
		GameScript.EquipeGameCharacter(ci, I.I_GoldBag, 50);
		Assert.Equal(62, GameScript.GameCharacters[ci].CarryItemsNB[3]);
	}

	[Fact]
	public void GivingAwayAWholeStackEmptiesTheSlotAndTheWeaponWithIt()
	{
		Play.ToInspection();
		ref GameScript.GameCharacter l = ref Play.Chara(C.C_Leandre);
		int ci = GameScript.FindGameCharacters(C.C_Leandre);
		l.CurrentWeaponIndex = 0;
		GameScript.GameCharacterGiveItem(ci, I.I_GoldBag, 5);
		Assert.Equal(7, l.CarryItemsNB[3]);
		// Giving the sword's whole stack of 1 empties slot 0 and unequips it, so weapon power
		// drops to 0.
		GameScript.GameCharacterGiveItem(ci, I.I_Sword, 1);
		Assert.Equal(-1, l.CarryItemsNB[0]);
		Assert.Equal(-1, l.CurrentWeaponIndex);
		Assert.Equal(0, GameScript.WeaponPower(ci));
	}

	[Fact]
	public void StatsComeFromLevelAndAccessoriesRefillApAndCapHp()
	{
		Play.ToInspection();
		ref GameScript.GameCharacter m = ref Play.Chara(C.C_Marianne);
		m.AP = 1;
		// HP 999 is expected to be capped to MAX_HP 49, and AP 1 refilled to 10.
		m.HP = 999;
		GameScript.CalculStatData(ref m);
		// Level 2: DEF 2 + 2/10, the iron ring +3.
		Assert.Equal(5, m.DEF);
		Assert.Equal(49, m.MAX_HP);
		Assert.Equal(49, m.HP);
		Assert.Equal(10, m.AP);
	}

	[Fact]
	public void TurnOrderIsBySpeedAndSkipsUnitsThatPlayedOrLeft()
	{
		Play.ToInspection();
		GameScript.SortBoardUnit();
		// Expected order by speed is Leandre, Soldier, Marianne, Brute.
		int[] order = { Play.Board(C.C_Leandre), Play.Board(C.C_Soldier), Play.Board(C.C_Marianne), Play.Board(C.C_Brute) };
		for (int i = 0; i < 4; i++) Assert.Equal(order[i], GameScript.BoardUnitOrder[i]);
		GameScript.BoardUnit[Play.Board(C.C_Leandre)].HasPlayedThisTurn = true;
		Assert.Equal(Play.Board(C.C_Marianne), GameScript.FindNextUnitToMove(CharacterDataScript.Side.Friend));
		// A dead friend is skipped like one that has played, so with both out no friend is left
		// and -1 comes back.
		Play.Chara(C.C_Marianne).IsDead = true;
		Assert.Equal(-1, GameScript.FindNextUnitToMove(CharacterDataScript.Side.Friend));
	}

	[Fact]
	public void RemovingAUnitKeepsEveryStoredBoardIndexRightAndDropsAChest()
	{
		Play.ToInspection();
		GameScript.SortBoardUnit();
		// Brute is selected before the removal so the test can check that the selection follows it
		// when indices shift.
		GameScript.CurrentBoardUnitSelected = Play.Board(C.C_Brute);
		GameScript.RemoveFromBattle(Play.Board(C.C_Leandre));
		Assert.Equal(3, GameScript.TotalBoardUnit);
		Assert.True(Play.Chara(C.C_Leandre).IsDead);
		// Play.Board searches again after the removal, so each expected index is the shifted one:
		// the selection, the grid's Occupied cells and the turn order must all have been
		// renumbered.
		Assert.True(PHASE_pre_turn.CheckGameOverCondition());
		Assert.Equal(Play.Board(C.C_Brute), GameScript.CurrentBoardUnitSelected);
		Assert.Equal(Play.Board(C.C_Marianne), GridScript.CurrentGrid[4, 1].Occupied);
		Assert.Equal(Play.Board(C.C_Soldier), GridScript.CurrentGrid[3, 6].Occupied);
		int[] order = { Play.Board(C.C_Soldier), Play.Board(C.C_Marianne), Play.Board(C.C_Brute) };
		for (int i = 0; i < 3; i++) Assert.Equal(order[i], GameScript.BoardUnitOrder[i]);
		Assert.Equal(I.I_Chest, GameScript.BoardItem[GridScript.CurrentGrid[3, 1].OccupiedItem].ID);
	}

	[Theory]
	[InlineData(2, 2, 5, 2, 1)]
	[InlineData(2, 2, 0, 3, 3)]
	[InlineData(2, 2, 3, 0, 2)]
	[InlineData(2, 2, 3, 3, 0)]
	public void OrientationFacesTheLargerOffset(int x1, int z1, int x2, int z2, int o)
	{
		Assert.Equal(o, GridScript.GetOrientation(x1, z1, x2, z2));
	}

	[Fact]
	public void ReachWalksAroundUnitsAndAttackLinesLeaveTheBack()
	{
		Play.ToInspection();
		int[,] d = GridScript.Distances(3, 0);
		// Leandre stands on (3,1), so it is unreachable and (3,2) takes a detour of 4 steps.
		Assert.Equal(-1, d[3, 1]);
		Assert.Equal(4, d[3, 2]);
		int s = Play.Board(C.C_Soldier);
		// The Soldier stands on (3,6): (3,4) and (1,6) lie within range 2, while (3,7), one cell
		// away, is expected outside, as are (3,3) at three cells and the diagonal (4,5).
		Assert.True(GridScript.IsInAttackLines(s, 3, 4, 2));
		Assert.True(GridScript.IsInAttackLines(s, 1, 6, 2));
		Assert.False(GridScript.IsInAttackLines(s, 3, 7, 2));
		Assert.False(GridScript.IsInAttackLines(s, 3, 3, 2));
		Assert.False(GridScript.IsInAttackLines(s, 4, 5, 2));
	}
}
