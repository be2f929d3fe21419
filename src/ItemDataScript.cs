/// <summary>
/// Fixed data of every item: names, profiles and types in the three languages, prices, ranges,
/// AP costs and the power of their effect.
/// </summary>
public static class ItemDataScript
{
	/// <summary>
	/// ItemID values are used directly as row indexes into Items, so the enum order must match the
	/// row order of Items. I_None is row 0 and I_Sword is row 6, the last. The getters do no range
	/// check on the id.
	/// </summary>
	public enum ItemID
	{
		I_None = 0,
		I_GoldBag,
		I_Chest,
		I_Potion,
		I_Phoenix,
		I_Ring,
		I_Sword,
	}

	/// <summary>
	/// Type values index the rows of TypeNames, so both must keep the same order.
	/// </summary>
	public enum Type
	{
		Item = 0,
		Accessory,
		Gold,
		Weapon,
	}

	/// <summary>
	/// name and profile hold one string per language, in the column order that Lang() returns.
	/// </summary>
	struct Data
	{
		public Type type;
		public string[] name;
		public string[] profile;
		public int value, image, range, ap, power;
		public bool whenDead;
	}

	/// <summary>
	/// Builds one Data from positional arguments, so each row of Items is a single call.
	/// </summary>
	static Data D(Type t, string[] name, string[] profile, int value, int image, int range, int ap, int power, bool whenDead)
	{
		return new Data { type = t, name = name, profile = profile, value = value, image = image, range = range, ap = ap, power = power, whenDead = whenDead };
	}

	/// <summary>
	/// Row k describes the ItemID whose value is k. Row 0 fills the I_None slot with zero values.
	/// </summary>
	static Data[] Items =
	{
		D(Type.Item, new[] { "", "", "" }, new[] { "", "", "" }, 0, 0, 0, 0, 0, false),
		D(Type.Gold, new[] { "Gold", "ゴールド", "Or" },
			new[] { "Coins of the kingdom@Give them to a friend", "王国の硬貨@仲間に渡せます", "Pieces du royaume@A donner a un allie" }, 1, 1, 3, 1, 0, false),
		D(Type.Item, new[] { "Chest", "宝箱", "Coffre" },
			new[] { "What can be inside ?", "中身は何だろう？", "Que peut-il contenir ?" }, -1, 2, 0, 0, 0, false),
		D(Type.Item, new[] { "Potion", "ポーション", "Potion" },
			new[] { "Restores 30 HP", "HPを30回復", "Rend 30 PV" }, 20, 3, 2, 2, 30, false),
		D(Type.Item, new[] { "Phoenix feather", "フェニックスの羽", "Plume de phenix" },
			new[] { "Brings a fallen unit back@with 25 HP", "倒れたユニットを@HP25で復活", "Ramene une unite tombee@avec 25 PV" }, 150, 4, 1, 3, 25, true),
		D(Type.Accessory, new[] { "Iron ring", "鉄の指輪", "Anneau de fer" },
			new[] { "Defence +3 while carried", "所持中 防御+3", "Defense +3 tant qu'il est porte" }, 60, 5, 3, 1, 3, false),
		D(Type.Weapon, new[] { "Sword", "剣", "Epee" },
			new[] { "Strength +6 when equipped@Opens the sword attacks", "装備で力+6@剣の技が使えます", "Force +6 une fois equipee@Donne les attaques d'epee" }, 120, 6, 3, 2, 6, false),
	};

	/// <summary>
	/// Rows follow the Type enum order, and columns follow the same language order as Data.name.
	/// </summary>
	static string[,] TypeNames = new string[,]
	{
		{ "Item", "アイテム", "Objet" },
		{ "Accessory", "アクセサリー", "Accessoire" },
		{ "Gold", "ゴールド", "Or" },
		{ "Weapon", "武器", "Arme" },
	};

	static int Lang()
	{
		int l = GameController.CurrentLanguage;
		// Any language outside 0..2 falls back to the English index, so the three-entry text
		// arrays get a usable column. For example, CurrentLanguage 5 reads English.
		return (l < 0 || l > 2) ? AllTextScript.LANGUAGE.ENGLISH : l;
	}

	/// <summary>
	/// Each getter below reads one field of the row at (int)id.
	/// </summary>
	public static Type GetType(ItemID id) { return Items[(int)id].type; }
	/// <summary>
	/// Two lookups: the item's type picks the TypeNames row and Lang() picks the column. For
	/// example, I_Ring has type Accessory, so the Accessory row is read.
	/// </summary>
	public static string GetTypeS(ItemID id) { return TypeNames[(int)Items[(int)id].type, Lang()]; }
	public static string GetName(ItemID id) { return Items[(int)id].name[Lang()]; }
	public static string GetProfile(ItemID id) { return Items[(int)id].profile[Lang()]; }
	public static int GetValue(ItemID id) { return Items[(int)id].value; }
	public static int GetImage(ItemID id) { return Items[(int)id].image; }
	public static int GetRange(ItemID id) { return Items[(int)id].range; }
	public static int GetApNeeded(ItemID id) { return Items[(int)id].ap; }
	public static bool GetCanBeUsedWhenDead(ItemID id) { return Items[(int)id].whenDead; }

	/// <summary>
	/// HP healed by an item, strength of a weapon, defence of an accessory.
	/// </summary>
	public static int GetPower(ItemID id) { return Items[(int)id].power; }
}
