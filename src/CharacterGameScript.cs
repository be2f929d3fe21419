using UnityEngine;

/// <summary>
/// A unit's body on the board: its arrival, walk, facing, attack swing, hit, item actions, fall
/// and removal. Its board index is found from the board, so it stays right when units leave.
/// </summary>
public class CharacterGameScript : MonoBehaviour
{
	public enum State
	{
		Arriving = 0,
		Idle,
		Moving,
		Orienting,
		Attacking,
		Hit,
		ThrowItem,
		EquipWeapon,
		UseItem,
		WaitingDead,
		RemoveDead,
		Over,
	}

	public State Etat = State.Idle;
	public Color SilhouetteColor;
	public bool SilhouetteOn;

	float Cpt;
	float Gravity;
	int PathStep;
	Vector3 StepFrom, StepTo;
	Quaternion RotFrom, RotTo;
	GameObject SoulfighterObj;
	int SoulfighterNumber;
	GameObject HoldObj;
	GameObject ChestObj;
	bool WaitChest;
	float HoldCpt;
	ItemDataScript.ItemID UsedID;

	const float StepTime = 0.3f;

	public int BoardIndex
	{
		get
		{
			for (int i = 0; i < GameScript.TotalBoardUnit; i++)
				if (GameScript.BoardUnit[i].GameChara3D == gameObject) return i;
			return -1;
		}
	}

	int CharIndex
	{
		get { return GameScript.BoardUnit[BoardIndex].GameCharacterInstanceIndex; }
	}

	Vector3 CellCenter(int x, int z)
	{
		return GridScript.CurrentGrid[x, z].Center;
	}

	/// <summary>
	/// Drops the unit from above onto its cell.
	/// </summary>
	public void Arrive()
	{
		int b = BoardIndex;
		transform.position = CellCenter(GameScript.BoardUnit[b].XCase, GameScript.BoardUnit[b].ZCase) + new Vector3(0, 8 + b, 0);
		Gravity = 0;
		Etat = State.Arriving;
	}

	public void GoMove()
	{
		PathStep = 0;
		NextStep();
	}

	/// <summary>
	/// Starts the step toward the next path cell, or ends the walk facing its last step.
	/// </summary>
	void NextStep()
	{
		PathStep++;
		if (PathStep >= GridScript.TotalWayPoint)
		{
			Etat = State.Idle;
			return;
		}
		int b = BoardIndex;
		int x = GridScript.WayPointX(PathStep);
		int z = GridScript.WayPointZ(PathStep);
		GameScript.BoardUnit[b].Orientation = GridScript.GetOrientation(GameScript.BoardUnit[b].XCase, GameScript.BoardUnit[b].ZCase, x, z);
		transform.rotation = Quaternion.Euler(0, 90 * GameScript.BoardUnit[b].Orientation, 0);
		StepFrom = transform.position;
		StepTo = CellCenter(x, z);
		Cpt = 0;
		Etat = State.Moving;
	}

	/// <summary>
	/// Reached a path cell: the board and the grid follow, an item there is picked up or a chest
	/// opened, and an Action Break may stop the walk.
	/// </summary>
	void ArriveOnCell()
	{
		int b = BoardIndex;
		int x = GridScript.WayPointX(PathStep);
		int z = GridScript.WayPointZ(PathStep);
		GridScript.CurrentGrid[GameScript.BoardUnit[b].XCase, GameScript.BoardUnit[b].ZCase].Occupied = -1;
		GameScript.BoardUnit[b].XCase = x;
		GameScript.BoardUnit[b].ZCase = z;
		GridScript.CurrentGrid[x, z].Occupied = b;
		GridScript.SetCursor(x, z);
		GameController.PlayExtra3D(transform.position, GameController.GCO.FootStepHeavy, 0.3f);

		int it = GridScript.CurrentGrid[x, z].OccupiedItem;
		if (it >= 0)
		{
			ItemDataScript.ItemID id = GameScript.BoardItem[it].ID;
			int nb = GameScript.BoardItem[it].Nb;
			if (id == ItemDataScript.ItemID.I_Chest)
			{
				// The walk waits on this cell until the chest has given its contents and gone.
				ChestObj = GameScript.BoardItem[it].Obj;
				WaitChest = true;
				GameScript.ItemScript(it).OpenChest(b);
				return;
			}
			if (GameScript.CanGameCharacterCarry(CharIndex, id, nb))
			{
				GameScript.EquipeGameCharacter(CharIndex, id, nb);
				MessageScript.MessageReceiveItem(b, id, nb);
				GameScript.ItemScript(it).PickedUP(gameObject);
			}
		}
		LeaveCell(x, z);
	}

	void LeaveCell(int x, int z)
	{
		int b = BoardIndex;
		if (SystemDasScript.CheckBreak(x, z))
		{
			Etat = State.Idle;
			PHASE_action_break_animation.Start(SystemDasScript.BreakFoe, b);
			return;
		}
		NextStep();
	}

	public void GoOriente()
	{
		RotFrom = transform.rotation;
		RotTo = Quaternion.Euler(0, 90 * GameScript.BoardUnit[BoardIndex].Orientation, 0);
		Cpt = 0;
		if (Etat != State.WaitingDead) Etat = State.Orienting;
		else transform.rotation = RotTo;
	}

	public void GoAttack()
	{
		StepFrom = transform.position;
		Cpt = 0;
		Etat = State.Attacking;
	}

	public void GoHit()
	{
		StepFrom = CellCenter(GameScript.BoardUnit[BoardIndex].XCase, GameScript.BoardUnit[BoardIndex].ZCase);
		Cpt = 0;
		if (Etat != State.WaitingDead) Etat = State.Hit;
	}

	/// <summary>
	/// HP reached 0: the unit lies down and counts three turns before it leaves the board.
	/// </summary>
	public void Fall()
	{
		GameScript.GameCharacters[CharIndex].SoulfighterTurn = 3;
		Etat = State.WaitingDead;
		transform.position = CellCenter(GameScript.BoardUnit[BoardIndex].XCase, GameScript.BoardUnit[BoardIndex].ZCase);
		BuildSoulfighterTurnObj(true);
	}

	/// <summary>
	/// The countdown over a fallen unit: true builds it, false refreshes its number.
	/// </summary>
	public void BuildSoulfighterTurnObj(bool create)
	{
		if (create || SoulfighterObj == null)
		{
			if (SoulfighterObj != null) Destroy(SoulfighterObj);
			SoulfighterObj = new GameObject("Soulfighter");
			SoulfighterObj.transform.parent = transform;
			SoulfighterObj.transform.localPosition = new Vector3(0, 2.5f, 0);
		}
		SoulfighterNumber = GameScript.GameCharacters[CharIndex].SoulfighterTurn;
	}

	void RemoveSoulfighterObj()
	{
		if (SoulfighterObj != null) Destroy(SoulfighterObj);
		SoulfighterObj = null;
	}

	public void GoRemoveDead()
	{
		RemoveSoulfighterObj();
		Cpt = 0;
		Etat = State.RemoveDead;
	}

	/// <summary>
	/// Gives the chosen items away and throws them to the target cell.
	/// </summary>
	public void GoThrowItem()
	{
		int b = BoardIndex;
		ItemDataScript.ItemID id = ItemBuilderScript.TheID;
		int nb = ItemBuilderScript.Current_ItemCarryNb;
		GameScript.GameCharacterGiveItem(CharIndex, id, nb);

		int tx = ItemBuilderScript.XCase_to;
		int tz = ItemBuilderScript.ZCase_to;
		Vector3 start = CellCenter(GameScript.BoardUnit[b].XCase, GameScript.BoardUnit[b].ZCase);
		GameObject obj = GameScript.MakeItemObject(id, start, GameScript.BoardUnit[b].Orientation);
		obj.GetComponentsInChildren<ItemGameScript>()[0].Throwing(id, start, CellCenter(tx, tz), GameScript.BoardUnit[b].Orientation, tx, tz, nb, ItemBuilderScript.indexBoardUnit_to);

		GameScript.BoardUnit[b].Orientation = GridScript.GetOrientation(GameScript.BoardUnit[b].XCase, GameScript.BoardUnit[b].ZCase, tx, tz);
		transform.rotation = Quaternion.Euler(0, 90 * GameScript.BoardUnit[b].Orientation, 0);
		Cpt = 0;
		Etat = State.ThrowItem;
	}

	public void GoEquipWeapon()
	{
		GameScript.GameCharacters[CharIndex].CurrentWeaponIndex = ItemBuilderScript.Current_IndexItemCarry;
		Cpt = 0;
		Etat = State.EquipWeapon;
	}

	/// <summary>
	/// The item lands on this unit half a second later: a fallen unit is brought back only by an
	/// item usable when dead, a living one is healed up to MAX_HP.
	/// </summary>
	public void GoUseItem()
	{
		UsedID = ItemBuilderScript.TheID;
		Cpt = 0;
		if (Etat != State.WaitingDead) Etat = State.UseItem;
		GameController.GetPowerUpFromPool(transform.position);
		AsyncReqScript.Add(0.5f, ItemEffect);
	}

	void ItemEffect()
	{
		if (this == null || BoardIndex < 0) return;
		int ci = CharIndex;
		int power = ItemDataScript.GetPower(UsedID);
		int hp = GameScript.GameCharacters[ci].HP;
		if (hp <= 0)
		{
			if (!ItemDataScript.GetCanBeUsedWhenDead(UsedID)) return;
			RemoveSoulfighterObj();
			GameScript.GameCharacters[ci].SoulfighterTurn = 0;
			Etat = State.Idle;
		}
		int healed = Mathf.Min(GameScript.GameCharacters[ci].MAX_HP, hp + power);
		GameScript.GameCharacters[ci].HP = healed;
		MessageScript.MessageString(BoardIndex, "+" + (healed - hp), new Color32(128, 255, 128, 255), new Color32(0, 128, 0, 255));
		RefreshInfoWindows(ci);
	}

	/// <summary>
	/// Info panels that show this character read its new figures.
	/// </summary>
	public static void RefreshInfoWindows(int ci)
	{
		for (int i = 0; i < 2; i++)
			if (GameScript.InfoWindow[i].IsThisCharacterIndexActive(ci)) GameScript.InfoWindow[i].SetActiveCharacterIndex(ci, i);
	}

	public void SetItemReceived(ItemDataScript.ItemID id)
	{
		if (HoldObj != null) Destroy(HoldObj);
		HoldObj = GameScript.MakeItemObject(id, transform.position + new Vector3(0, 2.2f, 0), 0);
		HoldObj.GetComponentsInChildren<ItemGameScript>()[0].InitHold();
		HoldCpt = 1.0f;
	}

	void Update()
	{
		float dt = GameController.DeltaTimeFloat;
		Cpt += dt;

		if (HoldObj != null)
		{
			HoldCpt -= dt;
			if (HoldCpt <= 0)
			{
				Destroy(HoldObj);
				HoldObj = null;
			}
		}

		switch (Etat)
		{
			case State.Arriving:
				{
					Vector3 p = transform.position;
					Gravity -= 20 * dt;
					p.y += Gravity * dt;
					int b = BoardIndex;
					Vector3 c = CellCenter(GameScript.BoardUnit[b].XCase, GameScript.BoardUnit[b].ZCase);
					if (p.y <= c.y)
					{
						p = c;
						Etat = State.Idle;
						GameController.GetSmallSmokeFromPool(c);
						GameController.PlayExtra3D(c, GameController.GCO.FootStepHeavy);
					}
					transform.position = p;
				}
				break;
			case State.Moving:
				if (ChestObj != null) break;
				if (WaitChest)
				{
					WaitChest = false;
					LeaveCell(GridScript.WayPointX(PathStep), GridScript.WayPointZ(PathStep));
					break;
				}
				transform.position = Vector3.Lerp(StepFrom, StepTo, Cpt / StepTime);
				if (Cpt >= StepTime) ArriveOnCell();
				break;
			case State.Orienting:
				transform.rotation = Quaternion.Slerp(RotFrom, RotTo, Cpt * 5);
				if (Cpt * 5 >= 1) Etat = State.Idle;
				break;
			case State.Attacking:
				// A lunge of half a cell toward the facing and back.
				transform.position = StepFrom + transform.forward * (0.5f * Mathf.Sin(Mathf.Clamp01(Cpt / 0.5f) * Mathf.PI));
				if (Cpt >= 0.5f)
				{
					transform.position = StepFrom;
					Etat = State.Idle;
				}
				break;
			case State.Hit:
				transform.position = StepFrom + Random.insideUnitSphere * 0.1f * (1 - Cpt / 0.4f);
				if (Cpt >= 0.4f)
				{
					transform.position = StepFrom;
					Etat = State.Idle;
				}
				break;
			case State.ThrowItem:
			case State.EquipWeapon:
			case State.UseItem:
				if (Cpt >= 0.5f) Etat = State.Idle;
				break;
			case State.WaitingDead:
				if (SoulfighterObj != null)
				{
					Vector3 sp = GameScript.ScreenPos(SoulfighterObj.transform.position);
					GameController.SpriteOverlay.SetRenderingParametersIndex(0);
					GameController.SpriteOverlay.Insert2DFont32(0, sp, new Vector3(1.2f, 1.2f, 1), new Color32(255, 64, 64, 255), new Color32(255, 255, 255, 255), SoulfighterNumber.ToString(), FontStyle.Bold, true);
				}
				break;
			case State.RemoveDead:
				transform.localScale = Vector3.one * Mathf.Clamp01(1 - Cpt / 1.5f);
				if (Cpt >= 1.5f) Etat = State.Over;
				break;
		}

		if (Etat != State.Over && Etat != State.RemoveDead)
		{
			GameController.SpriteEffect.SetRenderingParametersIndex(0);
			GameController.SpriteEffect.Insert3DSpriteShadow(transform.position, 0.6f, 0, 0.4f, 0.05f);
		}
	}
}
