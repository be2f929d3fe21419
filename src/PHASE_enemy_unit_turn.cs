using UnityEngine;

/// <summary>
/// A foe's turn, decided again after each of its actions: heal itself when hurt, else attack a
/// friend in reach, else walk toward the nearest friend, else end its turn.
/// </summary>
public static class PHASE_enemy_unit_turn
{
	static float Pause;
	static bool Walking;

	public static void Start()
	{
		GameScript.GamePhase = GameScript.GamePhaseMode.PHASE_enemy_unit_turn;
		int b = GameScript.CurrentBoardUnitSelected;
		TurnBarScript.YDestTurnBar = -50.0f;
		GridScript.ResetGrid(0);
		GridScript.SetCursor(GameScript.BoardUnit[b].XCase, GameScript.BoardUnit[b].ZCase);
		GridScript.ShowCursor(true);
		GameScript.MpApPos = GameScript.HiddenPos;
		GameScript.RestorePlayerCamera();
		HelpBarScript.Reset();
		HelpBarScript.SetHelpTitle(AllTextScript.TXT.BATTLE_MODE);
		Pause = 0.6f;
		Walking = false;
	}

	public static void Update(float dt)
	{
		GameScript.MoveCameraGame(dt, true, 2.0f, 1.0f);
		GridScript.DrawGrid(dt);
		int b = GameScript.CurrentBoardUnitSelected;

		if (Walking)
		{
			if (GameScript.Chara(b).Etat != CharacterGameScript.State.Idle || GameScript.GameBusyCpt > 0) return;
			Walking = false;
			Pause = 0.4f;
		}
		Pause -= dt;
		if (Pause > 0 || GameScript.GameBusyCpt > 0) return;

		if (UseItem(b)) return;
		if (Attack(b)) return;
		if (Walk(b)) return;
		GameScript.EndUnitTurn();
	}

	/// <summary>
	/// Fallen with an item usable when dead, or under half HP with a healing item: uses it on
	/// itself.
	/// </summary>
	static bool UseItem(int b)
	{
		int ci = GameScript.BoardUnit[b].GameCharacterInstanceIndex;
		GameScript.GameCharacter c = GameScript.GameCharacters[ci];
		if (c.HP * 2 >= c.MAX_HP) return false;
		for (int i = 0; i < c.CarryItemsID.Length; i++)
		{
			ItemDataScript.ItemID id = c.CarryItemsID[i];
			if (c.CarryItemsNB[i] <= 0 || ItemDataScript.GetType(id) != ItemDataScript.Type.Item || ItemDataScript.GetPower(id) <= 0) continue;
			if (c.HP == 0 && !ItemDataScript.GetCanBeUsedWhenDead(id)) continue;
			if (c.AP < ItemDataScript.GetApNeeded(id)) continue;
			ItemBuilderScript.Current_IndexItemCarry = i;
			ItemBuilderScript.CalculMaximumRangeAndApNeeded();
			ItemBuilderScript.Current_ItemAction = ItemBuilderScript.Action.USE;
			ItemBuilderScript.Current_ItemCarryNb = 1;
			ItemBuilderScript.SetTarget(b, GameScript.BoardUnit[b].XCase, GameScript.BoardUnit[b].ZCase);
			PHASE_player_use_item.Start();
			return true;
		}
		return false;
	}

	/// <summary>
	/// A living friend on its front or side lines within reach: faces it and plays the attacks its
	/// AP allows.
	/// </summary>
	static bool Attack(int b)
	{
		int ci = GameScript.BoardUnit[b].GameCharacterInstanceIndex;
		if (GameScript.GameCharacters[ci].HP <= 0) return false;
		AttackBuilderScript.CalculMaximumRange(b);
		for (int t = 0; t < GameScript.TotalBoardUnit; t++)
		{
			GameScript.GameCharacter c = GameScript.GameCharacters[GameScript.BoardUnit[t].GameCharacterInstanceIndex];
			if (c.SIDE == GameScript.GameCharacters[ci].SIDE || c.HP <= 0 || c.IsDead) continue;
			if (!GridScript.IsInAttackLines(b, GameScript.BoardUnit[t].XCase, GameScript.BoardUnit[t].ZCase, AttackBuilderScript.MaximumRange)) continue;
			AttackBuilderScript.SetTarget(b, t);
			AttackBuilderScript.BuildListAttack();
			AttackBuilderScript.QueueAffordableAttacks(ref GameScript.GameCharacters[ci].AP);
			if (AttackBuilderScript.TotalAttackSelected == 0) continue;
			GameScript.BoardUnit[b].Orientation = GridScript.GetOrientation(GameScript.BoardUnit[b].XCase, GameScript.BoardUnit[b].ZCase, GameScript.BoardUnit[t].XCase, GameScript.BoardUnit[t].ZCase);
			GameScript.Chara(b).GoOriente();
			PHASE_play_attack.Start(false);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Walks toward the cell next to the nearest living friend, keeping the AP of its cheapest
	/// attack when the whole way can be paid with it.
	/// </summary>
	static bool Walk(int b)
	{
		int ci = GameScript.BoardUnit[b].GameCharacterInstanceIndex;
		GameScript.GameCharacter me = GameScript.GameCharacters[ci];
		if (!GameScript.BoardUnit[b].CanMove || me.HP <= 0 || me.AP < me.MoveCostAP) return false;

		int x = GameScript.BoardUnit[b].XCase, z = GameScript.BoardUnit[b].ZCase;
		int[,] d = GridScript.Distances(x, z);
		int bx = -1, bz = -1;
		for (int t = 0; t < GameScript.TotalBoardUnit; t++)
		{
			GameScript.GameCharacter c = GameScript.GameCharacters[GameScript.BoardUnit[t].GameCharacterInstanceIndex];
			if (c.SIDE == me.SIDE || c.HP <= 0 || c.IsDead) continue;
			for (int k = 0; k < 4; k++)
			{
				int nx = GameScript.BoardUnit[t].XCase + GridScript.DirX[k];
				int nz = GameScript.BoardUnit[t].ZCase + GridScript.DirZ[k];
				if (!GridScript.Inside(nx, nz) || d[nx, nz] < 0) continue;
				if (bx < 0 || d[nx, nz] < d[bx, bz]) { bx = nx; bz = nz; }
			}
		}
		if (bx < 0 || d[bx, bz] == 0) return false;

		int cheapest = int.MaxValue;
		AttackBuilderScript.CalculMaximumRange(b);
		for (int i = 0; i < AttackBuilderScript.TotalAttackPossible; i++)
			cheapest = Mathf.Min(cheapest, AttackDataScript.Attacks[AttackBuilderScript.ListPossibleAttackID[i]].ApNeeded);
		int steps = me.AP / me.MoveCostAP;
		if (d[bx, bz] * me.MoveCostAP + cheapest <= me.AP) steps = d[bx, bz];
		steps = Mathf.Min(steps, d[bx, bz]);

		// The path back from the goal, one step down the distances each time.
		int[] px = new int[d[bx, bz] + 1], pz = new int[d[bx, bz] + 1];
		int cx = bx, cz = bz;
		for (int s = d[bx, bz]; s >= 0; s--)
		{
			px[s] = cx;
			pz[s] = cz;
			for (int k = 0; k < 4 && s > 0; k++)
			{
				int nx = cx + GridScript.DirX[k], nz = cz + GridScript.DirZ[k];
				if (GridScript.Inside(nx, nz) && d[nx, nz] == s - 1) { cx = nx; cz = nz; break; }
			}
		}
		GridScript.ClearWayPoint();
		for (int s = 0; s <= steps; s++) GridScript.AddWayPoint(px[s], pz[s]);
		GameScript.GameCharacters[ci].AP -= steps * me.MoveCostAP;
		GameScript.BoardUnit[b].CanMove = false;
		GameScript.Chara(b).GoMove();
		Walking = true;
		return true;
	}
}
