/// <summary>
/// Every text of the game's interface in the three languages; Get answers in
/// GameController.CurrentLanguage.
/// </summary>
public static class AllTextScript
{
	/// <summary>
	/// Column indices into Texts, also used by the name tables of CharacterDataScript.
	/// </summary>
	public static class LANGUAGE
	{
		public const int ENGLISH = 0;
		public const int JAPANESE = 1;
		public const int FRENCH = 2;
	}

	/// <summary>
	/// Each value is a row index into Texts, so an entry added here needs a row at the same
	/// position there; both hold 24 now, in the same order.
	/// </summary>
	public enum TXT
	{
		ATTACK_SELECTION_MODE = 0,
		BACK,
		BATTLE_MODE,
		CAMERA,
		CONTINUE,
		EQUIP,
		GIVE,
		GIVEx10,
		GIVEx5,
		INSPECTION_MODE,
		NO_TARGET_IN_RANGE,
		OK,
		SELECT,
		TARGET_SELECTION_MODE,
		TUTORIAL,
		USE,
		MOVE,
		ATTACK,
		ITEMS,
		END,
		COMMAND_MODE,
		MOVE_MODE,
		ITEM_SELECTION_MODE,
		ACTION_BREAK,
	}

	// One row per TXT entry, in the enum's order: English, Japanese, French.
	static string[,] Texts = new string[,]
	{
		{ "ATTACK SELECTION", "アタック選択", "CHOIX DES ATTAQUES" },
		{ "BACK", "戻る", "RETOUR" },
		{ "BATTLE", "バトル", "COMBAT" },
		{ "CAMERA", "カメラ", "CAMERA" },
		{ "CONTINUE", "続ける", "CONTINUER" },
		{ "EQUIP", "装備", "EQUIPER" },
		{ "GIVE", "渡す", "DONNER" },
		{ "GIVE x10", "x10 渡す", "DONNER x10" },
		{ "GIVE x5", "x5 渡す", "DONNER x5" },
		{ "INSPECTION", "調査", "INSPECTION" },
		{ "No target in range", "射程内に目標なし", "Aucune cible a portee" },
		{ "OK", "OK", "OK" },
		{ "SELECT", "選択", "CHOISIR" },
		{ "TARGET SELECTION", "目標選択", "CHOIX DE LA CIBLE" },
		{ "TUTORIAL", "チュートリアル", "TUTORIEL" },
		{ "USE", "使用", "UTILISER" },
		{ "MOVE", "移動", "DEPLACER" },
		{ "ATTACK", "アタック", "ATTAQUER" },
		{ "ITEMS", "アイテム", "OBJETS" },
		{ "END", "終了", "TERMINER" },
		{ "COMMAND", "コマンド", "COMMANDE" },
		{ "MOVE", "移動", "DEPLACEMENT" },
		{ "ITEM SELECTION", "アイテム選択", "CHOIX DE L'OBJET" },
		{ "ACTION BREAK !", "アクションブレーク！", "ACTION BREAK !" },
	};

	public static string Get(TXT t)
	{
		int lang = GameController.CurrentLanguage;
		// Any language outside 0 to 2 reads the English column; a CurrentLanguage of 5, for
		// example, gives column 0.
		if (lang < 0 || lang > 2) lang = LANGUAGE.ENGLISH;
		// A TXT value with no row, such as one cast from a larger int, throws
		// IndexOutOfRangeException.
		return Texts[(int)t, lang];
	}
}
