using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Drives the game as the host and the player do: frames of 1/30 s, taps, keys, and what the
/// last frame wrote on screen.
/// </summary>
public static class Play
{
	public static void NewGame(int seed = 1)
	{
		Host.ResetScene();
		UnityEngine.Random.InitState(seed);
		new GameObject("GameController").AddComponent<GameController>();
	}

	public static void Frames(int n)
	{
		for (int i = 0; i < n; i++) Host.RunFrame();
	}

	public static bool Until(Func<bool> done, int max = 900)
	{
		for (int i = 0; i < max && !done(); i++) Host.RunFrame();
		return done();
	}

	public static void Tap(float x, float y)
	{
		for (int i = 0; i < 3; i++)
		{
			Host.SetTouches(new Vector2(x, 720 - y));
			Host.RunFrame();
		}
		Host.RunFrame();
	}

	public static void TapCell(int x, int z)
	{
		Vector3 p = GameScript.ScreenPos(GridScript.CurrentGrid[x, z].Center);
		Tap(p.x, p.y);
	}

	public static void Key(KeyCode k)
	{
		Host.SetKeys(k);
		Host.RunFrame();
	}

	public static bool Shows(string text)
	{
		return SpriteRenderer.Texts.Any(t => t.Text == text && t.X > -100 && t.X < 1380 && t.Y > -100 && t.Y < 820);
	}

	public static DrawnText Text(string text)
	{
		return SpriteRenderer.Texts.Last(t => t.Text == text);
	}

	/// <summary>
	/// B on the help bar: the hint's button sits left of its text.
	/// </summary>
	public static void TapBack()
	{
		Host.RunFrame();
		DrawnText b = Text(AllTextScript.Get(AllTextScript.TXT.BACK));
		Tap(b.X - 32, 697);
	}

	public static GameScript.GamePhaseMode Phase
	{
		get { return GameScript.GamePhase; }
	}

	public static bool In(GameScript.GamePhaseMode p)
	{
		return GameController.CurrentMode == GameController.Mode.GAME && GameController.InitPhaseGameDone && GameScript.GamePhase == p;
	}

	/// <summary>
	/// From the start to the title, then a flag: 0 English (left), 2 French (middle), 1 Japanese
	/// (right).
	/// </summary>
	public static void ToTitle()
	{
		Until(() => GameController.CurrentMode == GameController.Mode.TITLE && GameController.InitPhaseGameDone && GameController.ColorFade.a <= 0);
	}

	public static void PickLanguage(int lang)
	{
		Tap(lang == 0 ? 278 : lang == 2 ? 636 : 1016, 524);
	}

	/// <summary>
	/// A new game up to the first friend's inspection.
	/// </summary>
	public static void ToInspection(int seed = 1, int lang = 0)
	{
		NewGame(seed);
		ToTitle();
		PickLanguage(lang);
		Until(() => In(GameScript.GamePhaseMode.PHASE_show_conditions));
		Frames(40);
		Tap(640, 360);
		Until(() => In(GameScript.GamePhaseMode.PHASE_player_unit_turn));
		Frames(60);
	}

	public static int Board(CharacterDataScript.CharacterID id)
	{
		for (int i = 0; i < GameScript.TotalBoardUnit; i++)
			if (GameScript.GameCharacters[GameScript.BoardUnit[i].GameCharacterInstanceIndex].ID == id) return i;
		return -1;
	}

	public static ref GameScript.GameCharacter Chara(CharacterDataScript.CharacterID id)
	{
		return ref GameScript.GameCharacters[GameScript.FindGameCharacters(id)];
	}

	/// <summary>
	/// Puts a unit on another cell (test set-up).
	/// </summary>
	public static void Place(CharacterDataScript.CharacterID id, int x, int z, int orientation)
	{
		int b = Board(id);
		GridScript.CurrentGrid[GameScript.BoardUnit[b].XCase, GameScript.BoardUnit[b].ZCase].Occupied = -1;
		GameScript.BoardUnit[b].XCase = x;
		GameScript.BoardUnit[b].ZCase = z;
		GameScript.BoardUnit[b].Orientation = orientation;
		GridScript.CurrentGrid[x, z].Occupied = b;
		GameScript.BoardUnit[b].GameChara3D.transform.position = GridScript.CurrentGrid[x, z].Center;
	}

	// The command window's entries: MOVE, ATTACK, ITEMS, END.
	public static void Command(int i)
	{
		Until(() => In(GameScript.GamePhaseMode.PHASE_command_window));
		Frames(15);
		Tap(176, 216 + 44 * i);
		Frames(15);
	}

	public static void OpenCommands()
	{
		int b = GameScript.CurrentBoardUnitSelected;
		TapCell(GameScript.BoardUnit[b].XCase, GameScript.BoardUnit[b].ZCase);
		if (!In(GameScript.GamePhaseMode.PHASE_command_window)) TapCell(GameScript.BoardUnit[b].XCase, GameScript.BoardUnit[b].ZCase);
	}
}
