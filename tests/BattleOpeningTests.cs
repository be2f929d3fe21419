/*
 * Tests the battle's opening and the inspection phase: the conditions screen while units drop in,
 * turn one starting on Leandre, the cursor showing a unit or an item and a foe's reach, and the
 * pad arrows moving the camera without leaving the phase.
 */
using Xunit;
using C = CharacterDataScript.CharacterID;
using P = GameScript.GamePhaseMode;

public class BattleOpeningTests
{
	[Fact]
	public void OpeningShowsConditionsWhileUnitsDropThenTurnOneStartsOnTheFastestFriend()
	{
		Play.NewGame();
		Play.ToTitle();
		Play.PickLanguage(0);
		Play.Until(() => Play.In(P.PHASE_show_conditions));
		Play.Frames(2);
		Assert.True(Play.Shows("Battle of the bridge"));
		Assert.True(Play.Shows("Victory: defeat every enemy"));
		Assert.True(Play.Shows("Defeat: Leandre falls"));
		Assert.Equal(CharacterGameScript.State.Arriving, GameScript.Chara(0).Etat);
		// Forty frames end the arrival, leaving the first unit at the center of cell 3,1.
		Play.Frames(40);
		Assert.Equal(CharacterGameScript.State.Idle, GameScript.Chara(0).Etat);
		Assert.Equal(GridScript.CurrentGrid[3, 1].Center, GameScript.BoardUnit[0].GameChara3D.transform.position);

		// A tap at the screen's center, 640,360, dismisses the conditions.
		Play.Tap(640, 360);
		Assert.True(Play.Until(() => Play.In(P.PHASE_player_turn)));
		Assert.Equal(1, GameScript.CurrentTurn);
		Assert.True(Play.Until(() => Play.In(P.PHASE_player_unit_turn)));
		Assert.Equal(Play.Board(C.C_Leandre), GameScript.CurrentBoardUnitSelected);
		Play.Frames(30);
		Assert.True(Play.Shows("1") && Play.Shows("20"));
	}

	[Fact]
	public void InspectionShowsUnitsAndItemsUnderTheCursorAndLightsAFoesReach()
	{
		Play.ToInspection();
		Play.TapCell(3, 6);
		Play.Frames(20);
		Assert.Equal((3, 6), (GridScript.CursorX, GridScript.CursorZ));
		Assert.True(Play.Shows("Soldier") && Play.Shows("Royal guard"));
		// The soldier on 3,6 reaches 3,4 and 4,6 but not 3,7.
		Assert.Equal(255, GridScript.CurrentGrid[3, 4].LineIntensity);
		Assert.Equal(255, GridScript.CurrentGrid[4, 6].LineIntensity);
		Assert.NotEqual(255, GridScript.CurrentGrid[3, 7].LineIntensity);

		Play.TapCell(2, 3);
		Play.Frames(20);
		Assert.False(Play.Shows("Soldier"));
		Assert.True(Play.Shows("Potion") && Play.Shows("x2") && Play.Shows("Type: Item"));
		Assert.True(Play.Shows("Value: 40 G (Resale: 20 G)") && Play.Shows("Restores 30 HP"));

		Play.TapCell(1, 4);
		Play.Frames(20);
		Assert.False(Play.Shows("Potion"));

		Play.TapCell(3, 1);
		Assert.True(Play.In(P.PHASE_command_window));
	}

	[Fact]
	public void PadArrowsTurnAndZoomTheCamera()
	{
		Play.ToInspection();
		float yaw = GameScript.CameraYawDest, dist = GameScript.CameraDistanceDest;
		// A tap at 1092,560 turns the camera 90 degrees, and one at 1160,492 moves it 2 units
		// closer.
		Play.Tap(1092, 560);
		Assert.Equal(yaw - 90, GameScript.CameraYawDest);
		Play.Tap(1160, 492);
		Assert.Equal(dist - 2, GameScript.CameraDistanceDest);
		Play.Frames(60);
		// Once the camera settles the phase is unchanged, so a tap on Leandre's cell still opens
		// the commands.
		Assert.Equal(P.PHASE_player_unit_turn, Play.Phase);
		Play.TapCell(3, 1);
		Assert.True(Play.In(P.PHASE_command_window));
	}
}
