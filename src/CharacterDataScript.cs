/// <summary>
/// Fixed data of every character of the game: names in the three languages, portraits, model
/// height and base statistics.
/// </summary>
public static class CharacterDataScript
{
	public enum CharacterID
	{
		C_Leandre = 0,
		C_Marianne,
		C_Soldier,
		C_Brute,
	}

	public enum Side
	{
		Friend = 0,
		Enemy,
	}

	/// <summary>
	/// Base statistics at level 1; CalculStatData adds a tenth of them for every level above.
	/// </summary>
	public struct BaseData
	{
		public int MaxHp, MaxAp, Str, Def, Dex, Int, Luk, Awr, Spd, Sth, MoveCostAP;

		public BaseData(int maxhp, int maxap, int str, int def, int dex, int intel, int luk, int awr, int spd, int sth, int movecost)
		{
			MaxHp = maxhp; MaxAp = maxap; Str = str; Def = def; Dex = dex; Int = intel;
			Luk = luk; Awr = awr; Spd = spd; Sth = sth; MoveCostAP = movecost;
		}
	}

	static string[,] Names = new string[,]
	{
		{ "Leandre", "レアンドル", "Leandre" },
		{ "Marianne", "マリアンヌ", "Marianne" },
		{ "Soldier", "兵士", "Soldat" },
		{ "Brute", "乱暴者", "Brute" },
	};

	static string[,] ClassNames = new string[,]
	{
		{ "Swordsman", "剣士", "Epeiste" },
		{ "Healer", "ヒーラー", "Guerisseuse" },
		{ "Royal guard", "近衛兵", "Garde royal" },
		{ "Brawler", "喧嘩屋", "Bagarreur" },
	};

	static int[] Faces = { 0, 1, 2, 3 };
	static int[] BigFaces = { 1, 2, 3, 4 };
	static float[] GridMinimumY = { 1.8f, 1.7f, 1.9f, 2.2f };

	static BaseData[] Bases =
	{
		//           HP  AP STR DEF DEX INT LUK AWR SPD STH MOVE
		new BaseData(60, 10,  6,  3,  5,  3,  4,  4,  8,  5, 1),
		new BaseData(45, 10,  3,  2,  4,  7,  6,  5,  6,  6, 1),
		new BaseData(40,  8,  5,  2,  4,  2,  3,  9,  7,  3, 2),
		new BaseData(55,  8,  7,  3,  3,  1,  2,  3,  5,  2, 2),
	};

	static int Lang()
	{
		int l = GameController.CurrentLanguage;
		return (l < 0 || l > 2) ? AllTextScript.LANGUAGE.ENGLISH : l;
	}

	public static string GetName(CharacterID id)
	{
		return Names[(int)id, Lang()];
	}

	public static string GetClassName(CharacterID id)
	{
		return ClassNames[(int)id, Lang()];
	}

	public static int GetFace(CharacterID id)
	{
		return Faces[(int)id];
	}

	public static int GetBigFaceNumber(CharacterID id)
	{
		return BigFaces[(int)id];
	}

	public static float GetGridMinimumY(CharacterID id)
	{
		return GridMinimumY[(int)id];
	}

	public static BaseData GetBaseData(CharacterID id)
	{
		return Bases[(int)id];
	}
}
