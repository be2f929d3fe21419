/*
 * Keeps the whole battle in static arrays with running counts and advances it one frame at a time.
 * Init resets the shared systems and builds the grid first, because units and items read their
 * cells from it. It then adds characters and their carried items, places board units and ground
 * items, and hands over to the condition phase. Update counts the busy timer down, runs the phase
 * GamePhase names, then draws the overlay HUD. Grid cells hold board unit and item indices, so
 * removing one shifts the arrays and lowers the larger indices stored in the grid and play order.
 */
using UnityEngine;

/// <summary>
/// The battle: its characters, the units and items on the board, the current phase, the
/// windows and the cameras. Init builds the level, Update runs the phase and draws the HUD.
/// </summary>
public static class GameScript
{
	public struct GameCharacter
	{
		/// <summary>
		/// Identity and side come from the creator; every number below is rebuilt by CalculStatData
		/// from the base data and LVL, except HP, which is kept.
		/// </summary>
		public CharacterDataScript.CharacterID ID;
		public CharacterDataScript.Side SIDE;
		public int HP, MAX_HP, LVL, EXP, AP, MAX_AP;
		public int STR, DEF, DEX, INT, LUK, AWR, SPD, STH;
		public int MoveCostAP;
		/// <summary>
		/// Parallel to CarryItemsNB: slot i holds CarryItemsNB[i] items of CarryItemsID[i], and a
		/// count of 0 or less marks the slot empty.
		/// </summary>
		public ItemDataScript.ItemID[] CarryItemsID;
		public int[] CarryItemsNB;
		/// <summary>
		/// Slot index into the carry arrays, or -1 when nothing is held; WeaponPower reads it and
		/// removing the last item of that slot resets it.
		/// </summary>
		public int CurrentWeaponIndex;
		public int[] XpWeapon;
		public bool IsDead;
		public int SoulfighterTurn;
	}

	public struct BoardUnitData
	{
		/// <summary>
		/// Index into GameCharacters, so several board lists can refer to one character's stats.
		/// </summary>
		public int GameCharacterInstanceIndex;
		public int XCase, ZCase;
		/// <summary>
		/// Facing 0 to 3; the 3D object turns 90 degrees of yaw per step, so 2 faces the opposite
		/// way from 0.
		/// </summary>
		public int Orientation;
		public bool HasPlayedThisTurn, CanMove, CanOriente;
		public GameObject GameChara3D;
	}

	public struct BoardItemData
	{
		public ItemDataScript.ItemID ID;
		public int Nb;
		public int XCase, ZCase;
		public int Orientation;
		public GameObject Obj;
	}

	public enum GamePhaseMode
	{
		PHASE_show_conditions = 0,
		PHASE_pre_turn,
		PHASE_player_turn,
		PHASE_player_unit_turn,
		PHASE_command_window,
		PHASE_command_move,
		PHASE_player_move,
		PHASE_player_direction,
		PHASE_attack_select_target,
		PHASE_attack_window,
		PHASE_play_attack,
		PHASE_action_break_animation,
		PHASE_items_window,
		PHASE_item_select_target,
		PHASE_player_use_item,
		PHASE_enemy_unit_turn,
		PHASE_game_over,
	}

	/// <summary>
	/// Size of both carry arrays given to each character by AddCharacter.
	/// </summary>
	public const int MAX_CARRY = 6;

	public static GameCharacter[] GameCharacters = new GameCharacter[8];
	public static int TotalGameCharacter;
	public static BoardUnitData[] BoardUnit = new BoardUnitData[32];
	public static int TotalBoardUnit;
	/// <summary>
	/// Board indices in play order, rebuilt by SortBoardUnit and compacted by RemoveFromBattle;
	/// only the first TotalBoardUnit entries count.
	/// </summary>
	public static int[] BoardUnitOrder = new int[32];
	public static BoardItemData[] BoardItem = new BoardItemData[64];
	public static int TotalBoardItem;

	/// <summary>
	/// -1 means no unit is selected; FindNextUnitToMove and RemoveFromBattle both reset it to -1.
	/// </summary>
	public static int CurrentBoardUnitSelected = -1;
	public static CharacterDataScript.Side CurrentSideBoardUnitSelected;
	public static int CurrentTurn;
	public static int MaxTurn;
	public static GamePhaseMode GamePhase;
	/// <summary>
	/// Lowered by dt every Update and held at 0, never below.
	/// </summary>
	public static float GameBusyCpt;
	public static bool BattleWon;

	public static CommandWindowScript CommandWindow = new CommandWindowScript();
	public static AttackWindowScript AttackWindow = new AttackWindowScript();
	public static InfoWindowScript[] InfoWindow = new InfoWindowScript[2];
	public static InfoItemWindowScript InfoItemWindow = new InfoItemWindowScript();
	public static WindowButtonScript[] AllWindowButtons = new WindowButtonScript[64];
	public static int TotalWindowButton;
	/// <summary>
	/// The AP number is drawn here only while y is under 720, so parking it at HiddenPos (y 1000)
	/// hides it.
	/// </summary>
	public static Vector3 MpApPos;

	public static Vector3 CameraGameCenterTargetDest;
	public static Vector3 CameraIntroCenterTarget;
	public static Vector3 CameraIntroRotation, CameraIntroRotationDest;
	public static Vector3 CameraIntroOffset, CameraIntroOffsetDest;
	public static float CameraShaderClipperMinimumY, CameraShaderClipperMinimumY2;

	// Game camera: it looks at CameraCenter from CameraDistance at a fixed pitch; the pad turns
	// CameraYawDest by quarter turns and zooms CameraDistanceDest.
	public static Vector3 CameraCenter;
	public static float CameraYaw, CameraYawDest, CameraDistance, CameraDistanceDest;
	const float CameraPitch = 40;
	/// <summary>
	/// Off-screen position: its y of 1000 lies below the 720-high overlay.
	/// </summary>
	public static Vector3 HiddenPos = new Vector3(96, 1000, 1);

	static int AddCharacter(CharacterDataScript.CharacterID id, CharacterDataScript.Side side, int lvl)
	{
		GameCharacter c = new GameCharacter();
		c.ID = id;
		c.SIDE = side;
		c.LVL = lvl;
		// Counts start at -1, the empty marker, so CarrySlot and EquipeGameCharacter see six free
		// slots.
		c.CarryItemsID = new ItemDataScript.ItemID[MAX_CARRY];
		c.CarryItemsNB = new int[MAX_CARRY];
		for (int i = 0; i < MAX_CARRY; i++) c.CarryItemsNB[i] = -1;
		c.CurrentWeaponIndex = -1;
		c.XpWeapon = new int[3];
		// Stats are computed before HP is set; HP is still 0 here, so the MAX_HP clamp does
		// nothing and the next line fills HP.
		CalculStatData(ref c);
		c.HP = c.MAX_HP;
		GameCharacters[TotalGameCharacter] = c;
		// Returns the slot just written, then advances the count, so the first character gets 0.
		return TotalGameCharacter++;
	}

	static void AddBoardUnit(int ci, int x, int z, int orientation)
	{
		BoardUnitData b = new BoardUnitData();
		b.GameCharacterInstanceIndex = ci;
		b.XCase = x;
		b.ZCase = z;
		b.Orientation = orientation;
		b.CanMove = b.CanOriente = true;
		b.GameChara3D = new GameObject(CharacterDataScript.GetName(GameCharacters[ci].ID));
		b.GameChara3D.transform.position = GridScript.CurrentGrid[x, z].Center;
		b.GameChara3D.transform.rotation = Quaternion.Euler(0, 90 * orientation, 0);
		b.GameChara3D.AddComponent<CharacterGameScript>();
		// The cell records the board index this unit will take, which is TotalBoardUnit before the
		// increment below.
		GridScript.CurrentGrid[x, z].Occupied = TotalBoardUnit;
		// Order starts as board order until SortBoardUnit reorders it.
		BoardUnitOrder[TotalBoardUnit] = TotalBoardUnit;
		BoardUnit[TotalBoardUnit++] = b;
	}

	/// <summary>
	/// The level: a flat 8 x 8 grid, two friends facing two foes, a stack of potions and a gold bag
	/// on the ground.
	/// </summary>
	public static void Init()
	{
		// Clears the window buttons and resets the shared systems before anything is built, so
		// nothing from a previous battle carries over.
		GameController.InitPhaseGameDone = true;
		GameController.VblCounter_Display = 0;
		GameController.WantExit = false;

		TotalGameCharacter = 0;
		TotalBoardUnit = 0;
		TotalBoardItem = 0;
		CurrentBoardUnitSelected = -1;
		CurrentSideBoardUnitSelected = CharacterDataScript.Side.Friend;
		CurrentTurn = 0;
		MaxTurn = 20;
		GameBusyCpt = 0;
		BattleWon = false;
		AllWindowButtons = new WindowButtonScript[64];
		TotalWindowButton = 0;
		MpApPos = HiddenPos;
		AsyncReqScript.Reset();
		MessageScript.Reset();
		SystemDasScript.Reset();
		CameraCinemaScript.Stop();

		CommandWindow = new CommandWindowScript();
		AttackWindow = new AttackWindowScript();
		for (int i = 0; i < 2; i++)
		{
			InfoWindow[i] = new InfoWindowScript();
			InfoWindow[i].Init();
		}
		InfoItemWindow = new InfoItemWindowScript();
		InfoItemWindow.Init();
		PHASE_player_move.ChestWindow = new ChestItemWindowScript();

		// Must run before AddBoardUnit and AddItemToBattle, which read cell centres and write
		// occupancy in CurrentGrid.
		GridScript.Init(8, 8);

		// Items are equipped after AddCharacter; a matching stack is added to, and an item with no
		// free slot is dropped silently.
		int leandre = AddCharacter(CharacterDataScript.CharacterID.C_Leandre, CharacterDataScript.Side.Friend, 3);
		EquipeGameCharacter(leandre, ItemDataScript.ItemID.I_Sword, 1);
		EquipeGameCharacter(leandre, ItemDataScript.ItemID.I_Potion, 3);
		EquipeGameCharacter(leandre, ItemDataScript.ItemID.I_Phoenix, 1);
		EquipeGameCharacter(leandre, ItemDataScript.ItemID.I_GoldBag, 12);
		int marianne = AddCharacter(CharacterDataScript.CharacterID.C_Marianne, CharacterDataScript.Side.Friend, 2);
		EquipeGameCharacter(marianne, ItemDataScript.ItemID.I_Potion, 2);
		EquipeGameCharacter(marianne, ItemDataScript.ItemID.I_Ring, 1);
		int soldier = AddCharacter(CharacterDataScript.CharacterID.C_Soldier, CharacterDataScript.Side.Enemy, 2);
		EquipeGameCharacter(soldier, ItemDataScript.ItemID.I_Potion, 1);
		EquipeGameCharacter(soldier, ItemDataScript.ItemID.I_GoldBag, 5);
		int brute = AddCharacter(CharacterDataScript.CharacterID.C_Brute, CharacterDataScript.Side.Enemy, 2);
		EquipeGameCharacter(brute, ItemDataScript.ItemID.I_GoldBag, 8);
		EquipeGameCharacter(brute, ItemDataScript.ItemID.I_Ring, 1);

		AddBoardUnit(leandre, 3, 1, 0);
		AddBoardUnit(marianne, 4, 1, 0);
		AddBoardUnit(soldier, 3, 6, 2);
		AddBoardUnit(brute, 5, 6, 2);

		AddItemToBattle(ItemDataScript.ItemID.I_Potion, 2, 2, 3, 0, null);
		AddItemToBattle(ItemDataScript.ItemID.I_GoldBag, 10, 4, 3, 1, null);

		// One entry per index 0 to 2, here given in three languages.
		PHASE_show_condition.SetConditions("Battle of the bridge", "Victory: defeat every enemy", "Defeat: Leandre falls", 0);
		PHASE_show_condition.SetConditions("橋の戦い", "勝利条件: 敵を全滅させる", "敗北条件: レアンドルが倒れる", 1);
		PHASE_show_condition.SetConditions("La bataille du pont", "Victoire: vaincre tous les ennemis", "Defaite: Leandre tombe", 2);

		CameraShaderClipperMinimumY = -1;
		CameraShaderClipperMinimumY2 = -2;
		CameraIntroCenterTarget = new Vector3(3.5f, 0, 3.5f);
		CameraIntroRotation = new Vector3(10, 200, 0);
		// The intro ends at pitch CameraPitch, yaw 45 and distance 11, the same pose set for the
		// game camera below, so the handover causes no jump.
		CameraIntroRotationDest = new Vector3(CameraPitch, 45, 0);
		CameraIntroOffset = new Vector3(0, 0, -25);
		CameraIntroOffsetDest = new Vector3(0, 0, -11);
		CameraCenter = CameraGameCenterTargetDest = CameraIntroCenterTarget;
		CameraYaw = CameraYawDest = 45;
		CameraDistance = CameraDistanceDest = 11;

		TurnBarScript.Reset();
		Text3DScript.Reset();
		HelpBarScript.Reset();

		PHASE_show_condition.Start();
	}

	public static void Free()
	{
		Text3DScript.Free();
		CameraCinemaScript.Stop();
		AttackBuilderScript.ResetAttackIndicators();
		ItemBuilderScript.ResetItemsIndicators();
		// Board objects are destroyed before the counts are zeroed, because the loops need the old
		// counts.
		for (int i = 0; i < TotalBoardUnit; i++) Object.Destroy(BoardUnit[i].GameChara3D);
		for (int i = 0; i < TotalBoardItem; i++) Object.Destroy(BoardItem[i].Obj);
		TotalBoardUnit = 0;
		TotalBoardItem = 0;
		AllWindowButtons = new WindowButtonScript[64];
		TotalWindowButton = 0;
		AsyncReqScript.Reset();
		MessageScript.Reset();
		HelpBarScript.Reset();
		TurnBarScript.Reset();
		GameController.FreePools();
		MusicManagerScript.ChangeMood(MusicManagerScript.Mood.None);
		// The AsyncOperation from Resources.UnloadUnusedAssets is kept so its progress can be
		// followed.
		GameController.FreeAsync = Resources.UnloadUnusedAssets();
	}

	public static void Update(float dt)
	{
		GameBusyCpt -= dt;
		if (GameBusyCpt < 0) GameBusyCpt = 0;
		AsyncReqScript.Update(dt);

		// Exactly one phase runs per frame; a phase moves on by starting the next one, for example
		// EndUnitTurn.
		switch (GamePhase)
		{
			case GamePhaseMode.PHASE_show_conditions: PHASE_show_condition.Update(dt); break;
			case GamePhaseMode.PHASE_pre_turn: PHASE_pre_turn.Update(dt); break;
			case GamePhaseMode.PHASE_player_turn: PHASE_player_turn.Update(dt); break;
			case GamePhaseMode.PHASE_player_unit_turn: PHASE_player_unit_turn.Update(dt); break;
			case GamePhaseMode.PHASE_command_window: PHASE_command_window.Update(dt); break;
			case GamePhaseMode.PHASE_command_move: PHASE_command_move.Update(dt); break;
			case GamePhaseMode.PHASE_player_move: PHASE_player_move.Update(dt); break;
			case GamePhaseMode.PHASE_player_direction: PHASE_player_direction.Update(dt); break;
			case GamePhaseMode.PHASE_attack_select_target: PHASE_attack_select_target.Update(dt); break;
			case GamePhaseMode.PHASE_attack_window: PHASE_attack_window.Update(dt); break;
			case GamePhaseMode.PHASE_play_attack: PHASE_play_attack.Update(dt); break;
			case GamePhaseMode.PHASE_action_break_animation: PHASE_action_break_animation.Update(dt, GameController.SpriteOverlay); break;
			case GamePhaseMode.PHASE_items_window: PHASE_items_window.Update(dt); break;
			case GamePhaseMode.PHASE_item_select_target: PHASE_item_select_target.Update(dt); break;
			case GamePhaseMode.PHASE_player_use_item: PHASE_player_use_item.Update(dt); break;
			case GamePhaseMode.PHASE_enemy_unit_turn: PHASE_enemy_unit_turn.Update(dt); break;
			case GamePhaseMode.PHASE_game_over: PHASE_game_over.Update(dt); break;
		}

		CameraCinemaScript.Update(dt);

		SpriteRenderer s = GameController.SpriteOverlay;
		s.SetRenderingParametersIndex(0);
		TurnBarScript.Draw(s, dt);
		InfoWindow[0].Draw(s, dt);
		InfoWindow[1].Draw(s, dt);
		InfoItemWindow.Draw(s, dt);
		MessageScript.Update(dt, s);

		// Null slots are skipped. After the loop only trailing nulls are trimmed, so a null in the
		// middle keeps its place and the count.
		for (int i = 0; i < TotalWindowButton; i++)
		{
			if (AllWindowButtons[i] != null) AllWindowButtons[i].Update(dt);
		}
		while (TotalWindowButton > 0 && AllWindowButtons[TotalWindowButton - 1] == null) TotalWindowButton--;

		// WayPointLeftAP is drawn centred (align 1) in yellow.
		if (MpApPos.y < 720) AfficheDigit(s, MpApPos, GridScript.WayPointLeftAP, new Vector3(1, 1, 1), new Color32(255, 255, 0, 255), 1);
		HelpBarScript.Draw(s, dt);
	}

	public static void Start3DText(int index, float delay)
	{
		// Resets before starting, so only one 3D text plays at a time.
		Text3DScript.Reset();
		Text3DScript.Start(index, delay);
	}

	/// <summary>
	/// Where a world point shows on the 1280 x 720 overlay (y down); z is its depth.
	/// </summary>
	public static Vector3 ScreenPos(Vector3 world)
	{
		// Scales Unity screen pixels to the 1280 x 720 overlay and flips y. On a 1920 x 1080
		// screen, a point at (960, 270) maps to (640, 720 - 180) = (640, 540).
		Vector3 p = GameController.TheCamera.camera.WorldToScreenPoint(world);
		return new Vector3(p.x * 1280f / Screen.width, 720f - p.y * 720f / Screen.height, p.z);
	}

	static void PlaceCamera(Vector3 center, Vector3 rotation, Vector3 offset)
	{
		Transform t = GameController.TheCamera.transform;
		// The offset is turned by the rotation and added to the centre; then the camera looks back
		// at the centre. With offset (0, 0, -d), the camera sits d units behind the centre along
		// the rotated forward axis.
		t.position = center + Quaternion.Euler(rotation) * offset;
		t.rotation = Quaternion.LookRotation(center - t.position);
	}

	/// <summary>
	/// Stopping the cinema camera lets MoveCameraGame place the camera again, since it only calls
	/// PlaceCamera while no cinema is active.
	/// </summary>
	public static void RestorePlayerCamera()
	{
		CameraCinemaScript.Stop();
	}

	public static void MoveCameraGame(float dt, bool followCursor, float speedPos = 1, float speedRot = 1)
	{
		if ((TheJoyScript.JoyButton & TheJoyScript.JOY_LEFT) != 0) CameraYawDest -= 90;
		if ((TheJoyScript.JoyButton & TheJoyScript.JOY_RIGHT) != 0) CameraYawDest += 90;
		// Zoom moves in steps of 2 and is clamped to 6..17: from 11, three presses give 9, 7, then
		// 6.
		if ((TheJoyScript.JoyButton & TheJoyScript.JOY_UP) != 0) CameraDistanceDest = Mathf.Max(6, CameraDistanceDest - 2);
		if ((TheJoyScript.JoyButton & TheJoyScript.JOY_DOWN) != 0) CameraDistanceDest = Mathf.Min(17, CameraDistanceDest + 2);
		// The direction bits pressed this frame are ORed into JoyRebond.
		TheJoyScript.JoyRebond |= TheJoyScript.JoyButton & (TheJoyScript.JOY_UP | TheJoyScript.JOY_DOWN | TheJoyScript.JOY_LEFT | TheJoyScript.JOY_RIGHT);

		if (followCursor)
			CameraGameCenterTargetDest = GridScript.CurrentGrid[GridScript.CursorX, GridScript.CursorZ].Center + new Vector3(0, 0.8f, 0);

		// Mathf.Lerp clamps its factor to 0..1. At dt = 1/60, the centre covers 1/30 of the
		// remaining gap and yaw and distance cover 1/15, so each eases in without overshoot.
		CameraCenter = Vector3.Lerp(CameraCenter, CameraGameCenterTargetDest, dt * 2 * speedPos);
		CameraYaw = Mathf.Lerp(CameraYaw, CameraYawDest, dt * 4 * speedRot);
		CameraDistance = Mathf.Lerp(CameraDistance, CameraDistanceDest, dt * 4 * speedRot);

		if (!CameraCinemaScript.IsActive())
			PlaceCamera(CameraCenter, new Vector3(CameraPitch, CameraYaw, 0), new Vector3(0, 0, -CameraDistance));
	}

	public static void MoveCameraIntroMode(float dt)
	{
		CameraIntroRotation = Vector3.Lerp(CameraIntroRotation, CameraIntroRotationDest, dt);
		CameraIntroOffset = Vector3.Lerp(CameraIntroOffset, CameraIntroOffsetDest, dt);
		PlaceCamera(CameraIntroCenterTarget, CameraIntroRotation, CameraIntroOffset);
		// The game camera's centre follows the intro target, so MoveCameraGame starts from the
		// point the intro shows.
		CameraCenter = CameraIntroCenterTarget;
	}

	/// <summary>
	/// Play order for the turn: the fastest unit first; equal speeds keep board order.
	/// </summary>
	public static void SortBoardUnit()
	{
		for (int i = 0; i < TotalBoardUnit; i++) BoardUnitOrder[i] = i;
		// Insertion sort on SPD with a strict comparison, so equal speeds never swap. With SPD 5,
		// 8, 5 for units 0, 1, 2, the order becomes 1, 0, 2.
		for (int i = 1; i < TotalBoardUnit; i++)
		{
			int n = BoardUnitOrder[i];
			int j = i - 1;
			while (j >= 0 && Spd(BoardUnitOrder[j]) < Spd(n))
			{
				BoardUnitOrder[j + 1] = BoardUnitOrder[j];
				j--;
			}
			BoardUnitOrder[j + 1] = n;
		}
	}

	/// <summary>
	/// SPD of board unit b, read through its character index.
	/// </summary>
	static int Spd(int b)
	{
		return GameCharacters[BoardUnit[b].GameCharacterInstanceIndex].SPD;
	}

	/// <summary>
	/// Walks BoardUnitOrder, so it picks the fastest living unit of that side that has not played.
	/// It also sets CurrentSideBoardUnitSelected, and sets CurrentBoardUnitSelected to -1 when none
	/// is found.
	/// </summary>
	public static int FindNextUnitToMove(CharacterDataScript.Side side)
	{
		CurrentSideBoardUnitSelected = side;
		CurrentBoardUnitSelected = -1;
		for (int i = 0; i < TotalBoardUnit; i++)
		{
			int b = BoardUnitOrder[i];
			GameCharacter c = GameCharacters[BoardUnit[b].GameCharacterInstanceIndex];
			if (c.SIDE == side && !BoardUnit[b].HasPlayedThisTurn && !c.IsDead)
			{
				CurrentBoardUnitSelected = b;
				break;
			}
		}
		return CurrentBoardUnitSelected;
	}

	public static void EndUnitTurn()
	{
		// CurrentBoardUnitSelected must be a valid board index here. Every remaining friend is
		// tried before any enemy, whatever its speed; when neither side has a unit left, a new
		// turn begins.
		BoardUnit[CurrentBoardUnitSelected].HasPlayedThisTurn = true;
		if (FindNextUnitToMove(CharacterDataScript.Side.Friend) >= 0)
			PHASE_player_unit_turn.Start();
		else if (FindNextUnitToMove(CharacterDataScript.Side.Enemy) >= 0)
			PHASE_enemy_unit_turn.Start();
		else
			PHASE_pre_turn.Start();
	}

	/// <summary>
	/// Living units (HP above 0) of that side still on the board.
	/// </summary>
	public static int CountStanding(CharacterDataScript.Side side)
	{
		int n = 0;
		for (int i = 0; i < TotalBoardUnit; i++)
		{
			GameCharacter c = GameCharacters[BoardUnit[i].GameCharacterInstanceIndex];
			if (c.SIDE == side && c.HP > 0 && !c.IsDead) n++;
		}
		return n;
	}

	/// <summary>
	/// Statistics from the base data and the level; carried accessories add their defence. AP is
	/// refilled, HP kept within MAX_HP.
	/// </summary>
	public static void CalculStatData(ref GameCharacter c)
	{
		CharacterDataScript.BaseData b = CharacterDataScript.GetBaseData(c.ID);
		int l = c.LVL - 1;
		// Each level above 1 adds a tenth of the base value, with integer division. Base 40 at
		// level 3 gives l = 2 and 40 + 80 / 10 = 48. Base 4 at level 2 gains nothing, since 4 / 10
		// is 0.
		c.MAX_HP = b.MaxHp + b.MaxHp * l / 10;
		c.MAX_AP = b.MaxAp;
		c.STR = b.Str + b.Str * l / 10;
		c.DEF = b.Def + b.Def * l / 10;
		c.DEX = b.Dex + b.Dex * l / 10;
		c.INT = b.Int + b.Int * l / 10;
		c.LUK = b.Luk + b.Luk * l / 10;
		c.AWR = b.Awr;
		c.SPD = b.Spd;
		c.STH = b.Sth;
		c.MoveCostAP = b.MoveCostAP;
		for (int i = 0; i < c.CarryItemsID.Length; i++)
		{
			if (c.CarryItemsNB[i] > 0 && ItemDataScript.GetType(c.CarryItemsID[i]) == ItemDataScript.Type.Accessory)
				c.DEF += ItemDataScript.GetPower(c.CarryItemsID[i]);
		}
		c.AP = c.MAX_AP;
		if (c.HP > c.MAX_HP) c.HP = c.MAX_HP;
	}

	/// <summary>
	/// Index of the first character with that ID, or -1.
	/// </summary>
	public static int FindGameCharacters(CharacterDataScript.CharacterID id)
	{
		for (int i = 0; i < TotalGameCharacter; i++)
		{
			if (GameCharacters[i].ID == id) return i;
		}
		return -1;
	}

	/// <summary>
	/// The slot that would take the items: a stack of the same id, else an empty slot, else -1.
	/// </summary>
	static int CarrySlot(int ci, ItemDataScript.ItemID id)
	{
		int empty = -1;
		for (int i = 0; i < GameCharacters[ci].CarryItemsID.Length; i++)
		{
			// A matching stack wins even when an empty slot comes earlier. With slots [empty,
			// Potion x2], asking for a Potion returns 1.
			if (GameCharacters[ci].CarryItemsNB[i] > 0 && GameCharacters[ci].CarryItemsID[i] == id) return i;
			if (GameCharacters[ci].CarryItemsNB[i] <= 0 && empty < 0) empty = i;
		}
		return empty;
	}

	public static bool CanGameCharacterCarry(int ci, ItemDataScript.ItemID id, int nb)
	{
		// Only asks whether a slot exists; nb is not used.
		return CarrySlot(ci, id) >= 0;
	}

	public static void EquipeGameCharacter(int ci, ItemDataScript.ItemID id, int nb)
	{
		int s = CarrySlot(ci, id);
		if (s < 0) return;
		// An empty slot holds -1, so it is set to 0 first. Equipping 3 potions into it then gives
		// 3, not 2.
		if (GameCharacters[ci].CarryItemsNB[s] <= 0) GameCharacters[ci].CarryItemsNB[s] = 0;
		GameCharacters[ci].CarryItemsID[s] = id;
		GameCharacters[ci].CarryItemsNB[s] += nb;
	}

	/// <summary>
	/// Takes nb from the first stack of that id, or does nothing when there is none. A stack
	/// falling to 0 or below returns to the empty marker.
	/// </summary>
	public static void GameCharacterGiveItem(int ci, ItemDataScript.ItemID id, int nb)
	{
		for (int i = 0; i < GameCharacters[ci].CarryItemsID.Length; i++)
		{
			if (GameCharacters[ci].CarryItemsNB[i] > 0 && GameCharacters[ci].CarryItemsID[i] == id)
			{
				GameCharacters[ci].CarryItemsNB[i] -= nb;
				if (GameCharacters[ci].CarryItemsNB[i] <= 0)
				{
					GameCharacters[ci].CarryItemsNB[i] = -1;
					GameCharacters[ci].CarryItemsID[i] = ItemDataScript.ItemID.I_None;
					if (GameCharacters[ci].CurrentWeaponIndex == i) GameCharacters[ci].CurrentWeaponIndex = -1;
				}
				return;
			}
		}
	}

	/// <summary>
	/// Power of the weapon the character holds, 0 without one.
	/// </summary>
	public static int WeaponPower(int ci)
	{
		int w = GameCharacters[ci].CurrentWeaponIndex;
		if (w < 0) return 0;
		return ItemDataScript.GetPower(GameCharacters[ci].CarryItemsID[w]);
	}

	public static CharacterGameScript Chara(int b)
	{
		// The CharacterGameScript added by AddBoardUnit on the unit's 3D object.
		return BoardUnit[b].GameChara3D.GetComponent<CharacterGameScript>();
	}

	public static void StartInitCharacter(int i)
	{
		Chara(i).Arrive();
	}

	public static void StartInitItem(int i, Vector3 offset)
	{
		// Places and starts a board item built without an object; thrown objects are started by
		// AddItemToBattle instead.
		ItemScript(i).Init(BoardItem[i].XCase, BoardItem[i].ZCase, offset);
	}

	public static ItemGameScript ItemScript(int i)
	{
		// First ItemGameScript in the hierarchy, which MakeItemObject puts on the child named
		// "Item".
		return BoardItem[i].Obj.GetComponentsInChildren<ItemGameScript>()[0];
	}

	/// <summary>
	/// A blank item object: a base holding the item child with its mesh, renderer and
	/// ItemGameScript; a chest also gets its "Cover".
	/// </summary>
	public static GameObject MakeItemObject(ItemDataScript.ItemID id, Vector3 pos, int orientation)
	{
		GameObject b = new GameObject("Item" + id);
		b.transform.position = pos;
		b.transform.rotation = Quaternion.Euler(0, 90 * orientation, 0);
		GameObject item = new GameObject("Item");
		item.transform.parent = b.transform;
		item.transform.localPosition = Vector3.zero;
		item.transform.localRotation = Quaternion.identity;
		if (id == ItemDataScript.ItemID.I_Chest)
		{
			GameObject cover = new GameObject("Cover");
			cover.transform.parent = item.transform;
			cover.transform.localPosition = new Vector3(0, 0.5f, -0.3f);
		}
		item.AddComponent<MeshFilter>().sharedMesh = new Mesh();
		item.AddComponent<MeshRenderer>();
		item.AddComponent<ItemGameScript>();
		return b;
	}

	public static int AddItemToBattle(ItemDataScript.ItemID id, int nb, int x, int z, int orientation, GameObject obj)
	{
		// Given obj, the item already has a 3D object and is started at once; without one, a blank
		// object is built and left for StartInitItem to start.
		bool thrown = obj != null;
		if (!thrown) obj = MakeItemObject(id, GridScript.CurrentGrid[x, z].Center, orientation);
		obj.transform.position = GridScript.CurrentGrid[x, z].Center;

		BoardItemData d = new BoardItemData();
		d.ID = id;
		d.Nb = nb;
		d.XCase = x;
		d.ZCase = z;
		d.Orientation = orientation;
		d.Obj = obj;
		BoardItem[TotalBoardItem] = d;
		// The cell keeps one item index, so adding a second item to the same cell replaces the
		// index stored there.
		GridScript.CurrentGrid[x, z].OccupiedItem = TotalBoardItem;
		if (thrown) ItemScript(TotalBoardItem).Init(x, z, Vector3.zero);
		return TotalBoardItem++;
	}

	public static void RemoveItemBattle(int index, bool destroyObject)
	{
		if (index < 0 || index >= TotalBoardItem) return;
		if (destroyObject) Object.Destroy(BoardItem[index].Obj);
		// The cell is cleared before the shift, while BoardItem[index] still names the removed
		// item.
		GridScript.CurrentGrid[BoardItem[index].XCase, BoardItem[index].ZCase].OccupiedItem = -1;
		for (int i = index; i < TotalBoardItem - 1; i++) BoardItem[i] = BoardItem[i + 1];
		TotalBoardItem--;
		// Items after index slid down one place, so every larger stored index is lowered. Removing
		// item 1 of 3 turns a cell holding 2 into 1.
		for (int x = 0; x < GridScript.SizeX; x++)
			for (int z = 0; z < GridScript.SizeZ; z++)
				if (GridScript.CurrentGrid[x, z].OccupiedItem > index) GridScript.CurrentGrid[x, z].OccupiedItem--;
	}

	/// <summary>
	/// The unit leaves the board for good. What it carried rises from the ground in a chest.
	/// Every stored board index above it moves down by one.
	/// </summary>
	public static void RemoveFromBattle(int b)
	{
		int ci = BoardUnit[b].GameCharacterInstanceIndex;
		int x = BoardUnit[b].XCase;
		int z = BoardUnit[b].ZCase;
		GameCharacters[ci].IsDead = true;
		GameCharacters[ci].HP = 0;
		GridScript.CurrentGrid[x, z].Occupied = -1;
		Object.Destroy(BoardUnit[b].GameChara3D);

		bool carries = false;
		for (int i = 0; i < GameCharacters[ci].CarryItemsNB.Length; i++)
			if (GameCharacters[ci].CarryItemsNB[i] > 0) carries = true;
		if (carries)
		{
			// The chest is placed on the unit's cell, facing its way, before the board arrays
			// shift; x and z were saved above for this.
			int it = AddItemToBattle(ItemDataScript.ItemID.I_Chest, 1, x, z, BoardUnit[b].Orientation, null);
			ItemScript(it).FillContainer(ci);
			ItemScript(it).InitFromGround(x, z, new Vector3(0, -1, 0));
		}

		for (int i = b; i < TotalBoardUnit - 1; i++) BoardUnit[i] = BoardUnit[i + 1];
		TotalBoardUnit--;
		int n = 0;
		// TotalBoardUnit is already one lower, so i <= TotalBoardUnit still covers every old
		// entry. Removing b = 1 from order 3, 1, 0, 2 leaves 2, 0, 1.
		for (int i = 0; i <= TotalBoardUnit; i++)
		{
			int o = BoardUnitOrder[i];
			if (o == b) continue;
			BoardUnitOrder[n++] = o > b ? o - 1 : o;
		}
		for (int gx = 0; gx < GridScript.SizeX; gx++)
			for (int gz = 0; gz < GridScript.SizeZ; gz++)
				if (GridScript.CurrentGrid[gx, gz].Occupied > b) GridScript.CurrentGrid[gx, gz].Occupied--;
		// The selection follows the same shift; if it pointed at the removed unit, it becomes -1.
		if (CurrentBoardUnitSelected == b) CurrentBoardUnitSelected = -1;
		else if (CurrentBoardUnitSelected > b) CurrentBoardUnitSelected--;
	}

	/// <summary>
	/// Draws a number with its left edge (align 0), centre (1) or right edge (2) at pos.
	/// </summary>
	public static void AfficheDigit(SpriteRenderer s, Vector3 pos, int value, Vector3 scale, Color32 color, int align)
	{
		AfficheText(s, pos, value.ToString(), scale, color, align);
	}

	public static void AfficheDigitPercentage(SpriteRenderer s, Vector3 pos, int value, Vector3 scale, Color32 color, int align)
	{
		AfficheText(s, pos, value.ToString() + "%", scale, color, align);
	}

	static void AfficheText(SpriteRenderer s, Vector3 pos, string t, Vector3 scale, Color32 color, int align)
	{
		// The width is estimated at 16 units per character, times scale.x. For "123" at scale 1, w
		// is 48, so align 0 moves pos.x right by 24 and align 2 moves it left by 24. Any other
		// align value leaves pos as given.
		float w = 16 * scale.x * t.Length;
		if (align == 0) pos.x += w * 0.5f;
		if (align == 2) pos.x -= w * 0.5f;
		s.Insert2DFont32(0, pos, scale, color, t, FontStyle.Bold, true);
	}

	public static void EnableSilhouette(int b, Color c)
	{
		// The colour is set before the silhouette is switched on.
		CharacterGameScript ch = Chara(b);
		ch.SilhouetteColor = c;
		ch.SilhouetteOn = true;
	}

	public static void DisableAllSilhouette()
	{
		// Turns the silhouette off on every unit on the board, the selected one included.
		for (int i = 0; i < TotalBoardUnit; i++) Chara(i).SilhouetteOn = false;
	}
}
