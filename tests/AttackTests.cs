/*
 * Tests the attack command. Picking a target lights the cells in reach and turns the attacker
 * toward it. The attack window queues attacks only within AP and range. Playing the queue deals
 * hits plus STR and weapon less DEF, at least 1, until the target falls. Setup puts Leandre two
 * cells from the soldier and opens the command window.
 */
using Xunit;
using C = CharacterDataScript.CharacterID;
using P = GameScript.GamePhaseMode;

public class AttackTests
{
	// Leandre on 3,4 facing the soldier on 3,6 (two cells away), the command window open.
	static int Setup()
	{
		Play.ToInspection();
		Play.Place(C.C_Leandre, 3, 4, 0);
		GridScript.SetCursor(3, 4);
		Play.Frames(40);
		Play.OpenCommands();
		return Play.Board(C.C_Leandre);
	}

	[Fact]
	public void TargetLightsTheLinesAimsThenOpensTheWindowAndBackRestoresFacing()
	{
		int b = Setup();
		// Facing 1 first lets the test see aiming turn Leandre to 0 and BACK restore 1.
		GameScript.BoardUnit[b].Orientation = 1;
		Play.Command(1);
		Assert.Equal(P.PHASE_attack_select_target, Play.Phase);
		Assert.Equal(255, GridScript.CurrentGrid[3, 6].LineIntensity);
		Assert.False(GridScript.CurrentGrid[3, 6].UseAlternateSelectColor);
		Assert.True(GridScript.CurrentGrid[3, 5].UseAlternateSelectColor);
		Assert.NotEqual(255, GridScript.CurrentGrid[2, 4].LineIntensity);

		// The first tap on the target aims at it; a second tap, as in the next tests, opens the
		// attack window.
		Play.TapCell(3, 6);
		Play.Frames(20);
		int soldier = Play.Board(C.C_Soldier);
		Assert.Equal(soldier, PHASE_attack_select_target.indexboardselected);
		Assert.Equal(0, GameScript.BoardUnit[b].Orientation);
		Assert.True(GameScript.Chara(soldier).SilhouetteOn);
		Assert.True(Play.Shows("Soldier"));

		Play.TapBack();
		Assert.Equal(P.PHASE_command_window, Play.Phase);
		Assert.Equal(1, GameScript.BoardUnit[b].Orientation);
		Assert.False(GameScript.Chara(soldier).SilhouetteOn);
	}

	[Fact]
	public void NoTargetInRangeWarnsAndReturnsAfterThreeSeconds()
	{
		Play.ToInspection();
		Play.OpenCommands();
		Play.Command(1);
		Play.Frames(2);
		Assert.True(Play.Shows("No target in range"));
		// At Time.deltaTime's 1/30 s per frame, 62 frames is about two seconds, so the warning
		// still holds the phase; the next 60 frames cover the third second.
		Play.Frames(60);
		Assert.Equal(P.PHASE_attack_select_target, Play.Phase);
		Assert.True(Play.Until(() => Play.In(P.PHASE_command_window), 60));
	}

	[Fact]
	public void AttackWindowQueuesWithinApAndRangeAndBackRefunds()
	{
		int b = Setup();
		Play.Command(1);
		Play.TapCell(3, 6);
		Play.Frames(10);
		Play.TapCell(3, 6);
		Assert.Equal(P.PHASE_attack_window, Play.Phase);
		Play.Frames(30);
		Assert.Equal(60, Play.Text("Punch").Color.a);  // range 1, the soldier is 2 away

		// Button spots on the 1280 by 720 screen: ATTACK at 560,595, BACK at 420,595, jump kick at
		// 200,420.
		Play.Tap(560, 595);  // ATTACK with an empty queue
		Play.Frames(5);
		Assert.Equal(P.PHASE_attack_window, Play.Phase);
		Play.Tap(200, 420);  // jump kick, 4 AP
		Play.Tap(200, 420);
		Assert.Equal(2, AttackBuilderScript.TotalAttackSelected);
		// Leandre starts with 10 AP: two jump kicks at 4 each leave 10 - 8 = 2, too few for a
		// third.
		Assert.Equal(2, Play.Chara(C.C_Leandre).AP);
		Play.Tap(200, 420);  // 2 AP left: refused
		Assert.Equal(2, AttackBuilderScript.TotalAttackSelected);
		Play.Tap(420, 595);  // BACK takes the last one back
		Assert.Equal(1, AttackBuilderScript.TotalAttackSelected);
		// BACK refunds the removed kick's 4 AP: 2 + 4 = 6.
		Assert.Equal(6, Play.Chara(C.C_Leandre).AP);
	}

	[Fact]
	public void TheAttackHurtsByTheRuleAndAFallenTargetStopsTheQueue()
	{
		Setup();
		Play.Chara(C.C_Leandre).AP = 20;
		Play.Command(1);
		Play.TapCell(3, 6);
		Play.Frames(10);
		Play.TapCell(3, 6);
		Play.Frames(30);
		for (int i = 0; i < 3; i++) Play.Tap(200, 420);
		Play.Tap(560, 595);
		Assert.True(Play.Until(() => Play.In(P.PHASE_play_attack)));
		Play.Frames(15);
		Assert.True(Play.Shows("Jump kick"));
		// 4 x 1 + STR 7 - DEF 2
		Assert.Equal(44 - 9, Play.Chara(C.C_Soldier).HP);
		Assert.True(Play.Shows("-9"));
		// At 5 HP the second 9-point kick fells the soldier, HP stops at 0, and the third kick is
		// not played.
		Play.Chara(C.C_Soldier).HP = 5;
		Assert.True(Play.Until(() => Play.In(P.PHASE_command_window)));
		Assert.Equal(0, Play.Chara(C.C_Soldier).HP);
		Assert.Equal(CharacterGameScript.State.WaitingDead, GameScript.Chara(Play.Board(C.C_Soldier)).Etat);
		Assert.Equal(3, Play.Chara(C.C_Soldier).SoulfighterTurn);
		Assert.True(Play.Shows("3"));
		// Two of the three attacks played, each worth 8 weapon XP.
		Assert.Equal(16, Play.Chara(C.C_Leandre).XpWeapon[(int)AttackDataScript.AttackCategory.Kick]);
		// 8 is 20 less all three queued kicks at 4 AP each, so the unplayed kick is not refunded.
		Assert.Equal(8, Play.Chara(C.C_Leandre).AP);
	}

	[Theory]
	[InlineData(0, 2, 1)]     // Punch 3 + STR 2 - DEF 9: at least 1
	[InlineData(4, 7, 19)]    // Slash 6 + STR 7 + sword 6 - DEF 0
	public void DamageIsHitsPlusStrengthAndWeaponLessDefenceAtLeastOne(int attack, int str, int expected)
	{
		Play.ToInspection();
		ref GameScript.GameCharacter l = ref Play.Chara(C.C_Leandre);
		l.STR = str;
		// Weapon index 0 arms Leandre for the Slash row; -1 leaves him unarmed for the Punch row.
		l.CurrentWeaponIndex = attack == 4 ? 0 : -1;
		Play.Chara(C.C_Soldier).DEF = attack == 4 ? 0 : 9;
		Assert.Equal(expected, PHASE_play_attack.Damage(attack, GameScript.FindGameCharacters(C.C_Leandre), GameScript.FindGameCharacters(C.C_Soldier)));
	}
}
