using UnityEngine;

/// <summary>
/// The attack being prepared: who attacks whom, the attacks the attacker can use and the queue
/// of the ones chosen (attack ids), with the ring and arrow that show the target.
/// </summary>
public static class AttackBuilderScript
{
	public static int IndexBoardUnit_from;
	public static int indexBoardUnit_to = -1;
	public static int MaximumRange;
	public static int CurrentRangeBetweenTarget;
	public static int OriginalOrientationFrom;

	public static int[] ListPossibleAttackID = new int[AttackDataScript.Attacks.Length];
	public static int TotalAttackPossible;
	public static int[] ListSelectedAttackID = new int[5];
	public static int TotalAttackSelected;

	private static GameObject TheRing;
	private static ArrowIndicatorScript ArrowScript;

	/// <summary>
	/// Punch and kick attacks are always possible, sword attacks only with a weapon equipped.
	/// </summary>
	static void BuildPossible(int b)
	{
		int ci = GameScript.BoardUnit[b].GameCharacterInstanceIndex;
		bool weapon = GameScript.GameCharacters[ci].CurrentWeaponIndex >= 0;
		TotalAttackPossible = 0;
		for (int i = 0; i < AttackDataScript.Attacks.Length; i++)
		{
			if (AttackDataScript.Attacks[i].Category != AttackDataScript.AttackCategory.Sword || weapon)
				ListPossibleAttackID[TotalAttackPossible++] = i;
		}
	}

	public static void CalculMaximumRange(int b)
	{
		BuildPossible(b);
		MaximumRange = 0;
		for (int i = 0; i < TotalAttackPossible; i++)
			MaximumRange = Mathf.Max(MaximumRange, AttackDataScript.Attacks[ListPossibleAttackID[i]].Range);
	}

	public static void SetTarget(int from, int to)
	{
		IndexBoardUnit_from = from;
		indexBoardUnit_to = to;
		CurrentRangeBetweenTarget = Mathf.Abs(GameScript.BoardUnit[from].XCase - GameScript.BoardUnit[to].XCase) + Mathf.Abs(GameScript.BoardUnit[from].ZCase - GameScript.BoardUnit[to].ZCase);
	}

	public static void BuildListAttack()
	{
		BuildPossible(IndexBoardUnit_from);
		TotalAttackSelected = 0;
	}

	public static void AddAttackSelected(int choice)
	{
		ListSelectedAttackID[TotalAttackSelected++] = ListPossibleAttackID[choice];
	}

	/// <summary>
	/// Queues, strongest first, the attacks that reach the target and that the AP allows, and
	/// takes their AP. Used by the foes and by Action Breaks.
	/// </summary>
	public static void QueueAffordableAttacks(ref int ap)
	{
		while (TotalAttackSelected < 5)
		{
			int best = -1;
			for (int i = 0; i < TotalAttackPossible; i++)
			{
				AttackDataScript.AttackData a = AttackDataScript.Attacks[ListPossibleAttackID[i]];
				if (a.ApNeeded > ap || a.Range < CurrentRangeBetweenTarget) continue;
				if (best < 0 || a.HitValue * a.HitNumber > AttackDataScript.Attacks[ListPossibleAttackID[best]].HitValue * AttackDataScript.Attacks[ListPossibleAttackID[best]].HitNumber)
					best = i;
			}
			if (best < 0) return;
			ap -= AttackDataScript.Attacks[ListPossibleAttackID[best]].ApNeeded;
			AddAttackSelected(best);
		}
	}

	public static void ResetAttackIndicators()
	{
		if (TheRing != null) TheRing.SetActive(false);
		TheRing = null;
		if (ArrowScript != null)
		{
			ArrowScript.Reset();
			ArrowScript.gameObject.SetActive(false);
			ArrowScript = null;
		}
	}

	public static void SetAttackIndicators(int from, int to)
	{
		ResetAttackIndicators();
		Vector3 posFrom = GridScript.CurrentGrid[GameScript.BoardUnit[from].XCase, GameScript.BoardUnit[from].ZCase].Center;
		Vector3 posTo = GridScript.CurrentGrid[GameScript.BoardUnit[to].XCase, GameScript.BoardUnit[to].ZCase].Center;
		TheRing = GameController.GetRingFromPool(posTo, new Color(1.0f, 0.1f, 0));
		GameObject arrow = GameController.GetArrowIndicatorFromPool(posFrom + new Vector3(0, 1, 0), posTo + new Vector3(0, 1, 0), 0.5f, new Color(1.0f, 0.1f, 0));
		ArrowScript = arrow.GetComponent<ArrowIndicatorScript>();
	}
}
