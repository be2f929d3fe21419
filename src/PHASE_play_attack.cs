/*
 * Plays AttackBuilderScript's selected attacks from IndexBoardUnit_from onto indexBoardUnit_to
 * through a step machine timed by Cpt. Step 0 shows the name and starts the swing, step 1 applies
 * damage and weapon XP after 0.3 s, step 2 moves to the next attack after 0.9 s, and step 3
 * finishes after 0.6 s. Finish clears the selection and picks the next phase: game over when no
 * enemy stands, PHASE_player_direction when actionBreak was set, the command window for a friendly
 * attacker, otherwise the enemy turn.
 */
using UnityEngine;

/// <summary>
/// Plays the queued attacks one by one on the target: the banner, the swing, the damage and the
/// weapon XP. A target that falls ends the queue.
/// </summary>
public static class PHASE_play_attack
{
	/// <summary>
	/// Index into AttackBuilderScript.ListSelectedAttackID of the attack being played.
	/// </summary>
	public static int CurrentAttackPlaying;
	/// <summary>
	/// Weapon XP per queued attack, twice its AP cost. For example, ApNeeded 3 gives 6 XP.
	/// </summary>
	public static int[] CurrentWXP = new int[5];

	static SkillNameWindowScript SkillWindow = new SkillNameWindowScript();
	/// <summary>
	/// Chosen by the caller of Start. The enemy turn passes false.
	/// </summary>
	static bool ActionBreak;
	static int Step;
	static float Cpt;
	static bool TargetFell;

	public static void Start(bool actionBreak)
	{
		GameScript.GamePhase = GameScript.GamePhaseMode.PHASE_play_attack;
		ActionBreak = actionBreak;
		CurrentAttackPlaying = 0;
		Step = 0;
		Cpt = 0;
		TargetFell = false;
		for (int i = 0; i < AttackBuilderScript.TotalAttackSelected; i++)
			CurrentWXP[i] = AttackDataScript.Attacks[AttackBuilderScript.ListSelectedAttackID[i]].ApNeeded * 2;

		GridScript.ResetGrid(0);
		GridScript.ShowCursor(false);
		GameScript.MpApPos = GameScript.HiddenPos;
		HelpBarScript.Reset();
		HelpBarScript.SetHelpTitle(AllTextScript.TXT.BATTLE_MODE);
		GameScript.InfoWindow[0].SetActiveCharacterIndex(GameScript.BoardUnit[AttackBuilderScript.IndexBoardUnit_from].GameCharacterInstanceIndex, 0);
		GameScript.InfoWindow[1].SetActiveCharacterIndex(GameScript.BoardUnit[AttackBuilderScript.indexBoardUnit_to].GameCharacterInstanceIndex, 1);
	}

	/// <summary>
	/// HitValue x HitNumber + the attacker's STR and weapon power - the target's DEF, at least 1.
	/// </summary>
	public static int Damage(int attackId, int ciFrom, int ciTo)
	{
		AttackDataScript.AttackData a = AttackDataScript.Attacks[attackId];
		// Worked example: HitValue 4, HitNumber 2, STR 5, weapon 6 and DEF 10 give 8 + 5 + 6 - 10
		// = 9. With DEF 30 the sum is -11, which is raised to 1.
		int d = a.HitValue * a.HitNumber + GameScript.GameCharacters[ciFrom].STR + GameScript.WeaponPower(ciFrom) - GameScript.GameCharacters[ciTo].DEF;
		return Mathf.Max(1, d);
	}

	public static void Update(float dt)
	{
		int from = AttackBuilderScript.IndexBoardUnit_from;
		int to = AttackBuilderScript.indexBoardUnit_to;
		// The camera aims at the midpoint between the two units, one unit up.
		GameScript.CameraGameCenterTargetDest = (GameScript.BoardUnit[from].GameChara3D.transform.position + GameScript.BoardUnit[to].GameChara3D.transform.position) * 0.5f + new Vector3(0, 1, 0);
		GameScript.MoveCameraGame(dt, false);
		SkillWindow.Update(dt, GameController.SpriteOverlay);
		Cpt += dt;

		switch (Step)
		{
			case 0:
				// This also catches an empty queue, which goes straight to the closing pause.
				if (CurrentAttackPlaying >= AttackBuilderScript.TotalAttackSelected)
				{
					Step = 3;
					Cpt = 0;
					break;
				}
				SkillWindow.ShowAttackName(AttackBuilderScript.ListSelectedAttackID[CurrentAttackPlaying]);
				GameScript.Chara(from).GoAttack();
				GameController.PlayExtra2D(GameController.GCO.Sound_Fouit, 0.7f);
				Step = 1;
				Cpt = 0;
				break;
			case 1:
				if (Cpt < 0.3f) break;
				int ciFrom = GameScript.BoardUnit[from].GameCharacterInstanceIndex;
				int ciTo = GameScript.BoardUnit[to].GameCharacterInstanceIndex;
				int id = AttackBuilderScript.ListSelectedAttackID[CurrentAttackPlaying];
				int dmg = Damage(id, ciFrom, ciTo);
				// HP is clamped at 0 so the HP == 0 check below detects the fall.
				GameScript.GameCharacters[ciTo].HP = Mathf.Max(0, GameScript.GameCharacters[ciTo].HP - dmg);
				// XP goes to the slot of the attack's category and is granted even when this hit
				// fells the target.
				GameScript.GameCharacters[ciFrom].XpWeapon[(int)AttackDataScript.Attacks[id].Category] += CurrentWXP[CurrentAttackPlaying];
				MessageScript.MessageString(to, "-" + dmg, new Color32(255, 255, 255, 255), new Color32(255, 0, 0, 255));
				GameController.PlayExtra2D(GameController.GCO.Sound_ChocBoss, 0.6f);
				GameScript.Chara(to).GoHit();
				if (GameScript.GameCharacters[ciTo].HP == 0)
				{
					GameScript.Chara(to).Fall();
					TargetFell = true;
				}
				CharacterGameScript.RefreshInfoWindows(ciTo);
				Step = 2;
				Cpt = 0;
				break;
			case 2:
				if (Cpt < 0.9f) break;
				SkillWindow.RemoveAttackName();
				// A fallen target moves the index past the end, so step 0 goes to step 3 and the
				// remaining attacks are skipped.
				CurrentAttackPlaying = TargetFell ? AttackBuilderScript.TotalAttackSelected : CurrentAttackPlaying + 1;
				Step = 0;
				break;
			case 3:
				if (Cpt < 0.6f) break;
				Finish(from);
				break;
		}
	}

	/// <summary>
	/// The enemy count is checked first, so a win takes precedence over every other branch.
	/// </summary>
	static void Finish(int from)
	{
		GameScript.InfoWindow[0].SetActiveCharacterIndex(-1, 0);
		GameScript.InfoWindow[1].SetActiveCharacterIndex(-1, 1);
		AttackBuilderScript.TotalAttackSelected = 0;
		if (GameScript.CountStanding(CharacterDataScript.Side.Enemy) == 0)
		{
			PHASE_game_over.Start();
		}
		else if (ActionBreak)
		{
			PHASE_player_direction.Start();
			SystemDasScript.Reset();
		}
		else if (GameScript.GameCharacters[GameScript.BoardUnit[from].GameCharacterInstanceIndex].SIDE == CharacterDataScript.Side.Friend)
		{
			PHASE_command_window.Start();
		}
		else
		{
			PHASE_enemy_unit_turn.Start();
		}
	}
}
