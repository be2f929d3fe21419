/// <summary>
/// Every attack of the game. The category picks the icon (97 + category) and the weapon XP slot.
/// </summary>
public static class AttackDataScript
{
	public enum AttackCategory
	{
		Punch = 0,
		Kick,
		Sword,
	}

	/// <summary>
	/// ApNeeded is spent from the attacker's AP. Range is compared with the Manhattan distance to
	/// the target. HitValue times HitNumber ranks attacks when they are queued strongest first.
	/// </summary>
	public struct AttackData
	{
		public string Name;
		public AttackCategory Category;
		public int ApNeeded;
		public int Range;
		public int MinimumXP;
		public int HitValue;
		public int HitNumber;

		public AttackData(string name, AttackCategory c, int ap, int range, int minxp, int hitvalue, int hitnumber)
		{
			Name = name; Category = c; ApNeeded = ap; Range = range; MinimumXP = minxp; HitValue = hitvalue; HitNumber = hitnumber;
		}
	}

	/// <summary>
	/// An attack's id is its index here. Cross slash scores 5 x 2 = 10 and outranks the 7 of Sword
	/// wave, but only Jump kick and Sword wave reach two cells.
	/// </summary>
	public static AttackData[] Attacks =
	{
		new AttackData("Punch", AttackCategory.Punch, 2, 1, 0, 3, 1),
		new AttackData("Double punch", AttackCategory.Punch, 3, 1, 40, 2, 2),
		new AttackData("Kick", AttackCategory.Kick, 3, 1, 0, 5, 1),
		new AttackData("Jump kick", AttackCategory.Kick, 4, 2, 30, 4, 1),
		new AttackData("Slash", AttackCategory.Sword, 3, 1, 0, 6, 1),
		new AttackData("Cross slash", AttackCategory.Sword, 5, 1, 60, 5, 2),
		new AttackData("Sword wave", AttackCategory.Sword, 4, 2, 40, 7, 1),
	};
}
