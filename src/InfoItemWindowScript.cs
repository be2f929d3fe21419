/*
 * Shows an item detail panel that slides in from one side, for either a board item or an item
 * carried by the selected unit's character. Phase is a small state machine: 0 is idle, 1 and 3
 * slide to and rest at x 48 or x 782, and 2 and 4 slide off to the left or right.
 * SetActiveItemIndex opens the panel at once when idle; otherwise it starts a close and keeps the
 * new index in NextItemIndex, which Draw adopts once the panel is off screen. PreparePos places
 * the panel off screen, and RefreshData snapshots the item's text, which BuildWindow draws every
 * frame.
 */
using UnityEngine;

public class InfoItemWindowScript
{
	int ItemIndex = -1;
	int NextItemIndex = -1;
	/// <summary>
	/// 0 reads GameScript.BoardItem; any other value reads the carried items of the character
	/// behind the selected board unit.
	/// </summary>
	int ItemMode;

	public Vector3 Pos = new Vector3(0.0f,0.0f,1.0f);
	ItemDataScript.ItemID CurrentItemID;
	string Sname = string.Empty;
	string[] Sprofile = new string[2];
	string Svalue = string.Empty;
	string Stype = string.Empty;
	string Snb = string.Empty;

	/// <summary>
	/// Copies characters from start up to the next '@' or the end into Sprofile[n]. It returns the
	/// index just past the '@', so successive calls walk the segments in order.
	/// </summary>
	int getSTR(int n,int start, string str)
	{
		string S = string.Empty;
		int len = str.Length;
		bool reading = true;

		while (start < len && reading)
		{
			if (str[start] == '@')
			{
				reading = false;
				start++;
			}
			else
			{
				S+=str[start];
				start++;
			}
		}

		Sprofile[n] = S;
		return start;
	}

	/// <summary>
	/// Splits the profile at '@' into display lines: "A@B" gives Sprofile[0] "A" and Sprofile[1]
	/// "B". With no '@', Sprofile[1] stays null and BuildWindow draws one line. Sprofile has two
	/// slots, so the text may hold at most one '@'.
	/// </summary>
	void PrepareProfile(string msg)
	{
		int lineCount = 1;

		// Cleared so that a second line left over from the previous item is not drawn.
		Sprofile[0] = null;
		Sprofile[1] = null;

		for (int i=0;i<msg.Length;++i)
		{
			if (msg[i] == '@')		lineCount++;
		}

		int pos = 0;

		for (int i=0;i<lineCount;++i)
		{
			pos = getSTR(i,pos,msg);
		}
	}

	int Phase;
	int NextPhase;
	float NextY;

	public bool IsThisItemActiveIndex(int index,int i_mode=0)
	{
		// && binds tighter than ||, so the mode is compared only for the current index, while a
		// pending index matches in any mode.
		if (NextItemIndex == index || ItemIndex == index && ItemMode == i_mode)
		{
			return true;
		}

		return false;
	}


	void RefreshData()
	{
		if (ItemMode == 0)
		{
			CurrentItemID = GameScript.BoardItem[ItemIndex].ID;

			CadreSpr  = 40;

			ImageID = ItemDataScript.GetImage(CurrentItemID);
			Sname = ItemDataScript.GetName(CurrentItemID);

			Snb = "x"+GameScript.BoardItem[ItemIndex].Nb;

			// Total value for the whole stack. Resale is half of it by integer division, so a
			// total of 15 shows a resale of 7, and gold bags show no resale at all.
			int v = ItemDataScript.GetValue(CurrentItemID) * GameScript.BoardItem[ItemIndex].Nb;

			if (GameController.CurrentLanguage == AllTextScript.LANGUAGE.ENGLISH)
			{
				if (CurrentItemID != ItemDataScript.ItemID.I_GoldBag)
				{
					Svalue = "Value: "+v.ToString()+" G (Resale: "+(v/2).ToString()+" G)";
					// A negative total is shown as unknown; the carried-item branch below has no
					// such case.
					if (v < 0) Svalue = "Value: ?? (Resale: ??)";
				}
				else Svalue = "Value: "+v.ToString()+" G";

				PrepareProfile(ItemDataScript.GetProfile(CurrentItemID));
				Stype = "Type: "+ItemDataScript.GetTypeS(CurrentItemID);
			}

			if (GameController.CurrentLanguage == AllTextScript.LANGUAGE.JAPANESE)
			{
				if (CurrentItemID != ItemDataScript.ItemID.I_GoldBag)
				{
					Svalue = "価値: "+v.ToString()+" G (再販売: "+(v/2).ToString()+" G)";
					if (v < 0) Svalue = "価値: ?? (再販売: ??)";
				}
				else Svalue = "価値: "+v.ToString()+" G";

				PrepareProfile(ItemDataScript.GetProfile(CurrentItemID));
				Stype = "タイプ: "+ItemDataScript.GetTypeS(CurrentItemID);
			}

			if (GameController.CurrentLanguage == AllTextScript.LANGUAGE.FRENCH)
			{
				if (CurrentItemID != ItemDataScript.ItemID.I_GoldBag)
				{
					Svalue = "Valeur: "+v.ToString()+" G (Revente: "+(v/2).ToString()+" G)";
					if (v < 0) Svalue = "Valeur: ?? (Revente: ??)";
				}
				else Svalue = "Valeur: "+v.ToString()+" G";

				PrepareProfile(ItemDataScript.GetProfile(CurrentItemID));
				Stype = "Type: "+ItemDataScript.GetTypeS(CurrentItemID);
			}
		}
		else
		{
			// For carried items, ItemIndex is a slot in the character's CarryItemsID and
			// CarryItemsNB arrays.
			int gc = GameScript.BoardUnit[GameScript.CurrentBoardUnitSelected].GameCharacterInstanceIndex;

			CurrentItemID = GameScript.GameCharacters[gc].CarryItemsID[ItemIndex];
			int nb = GameScript.GameCharacters[gc].CarryItemsNB[ItemIndex];

			CadreSpr  = 40;

			ImageID = ItemDataScript.GetImage(CurrentItemID);
			Sname = ItemDataScript.GetName(CurrentItemID);

			Snb = "x"+nb.ToString();

			int v = ItemDataScript.GetValue(CurrentItemID) * nb;

			if (GameController.CurrentLanguage == AllTextScript.LANGUAGE.ENGLISH)
			{
				if (CurrentItemID != ItemDataScript.ItemID.I_GoldBag) Svalue = "Value: "+v.ToString()+" G (Resale: "+(v/2).ToString()+" G)";
				else Svalue = "Value: "+v.ToString()+" G";

				PrepareProfile(ItemDataScript.GetProfile(CurrentItemID));
				Stype = "Type: "+ItemDataScript.GetTypeS(CurrentItemID);
			}

			if (GameController.CurrentLanguage == AllTextScript.LANGUAGE.JAPANESE)
			{
				if (CurrentItemID != ItemDataScript.ItemID.I_GoldBag) Svalue = "価値: "+v.ToString()+" G (再販売: "+(v/2).ToString()+" G)";
				else Svalue = "価値: "+v.ToString()+" G";

				PrepareProfile(ItemDataScript.GetProfile(CurrentItemID));
				Stype = "タイプ: "+ItemDataScript.GetTypeS(CurrentItemID);
			}

			if (GameController.CurrentLanguage == AllTextScript.LANGUAGE.FRENCH)
			{
				if (CurrentItemID != ItemDataScript.ItemID.I_GoldBag) Svalue = "Valeur: "+v.ToString()+" G (Revente: "+(v/2).ToString()+" G)";
				else Svalue = "Valeur: "+v.ToString()+" G";

				PrepareProfile(ItemDataScript.GetProfile(CurrentItemID));
				Stype = "Type: "+ItemDataScript.GetTypeS(CurrentItemID);
			}
		}
	}

	void PreparePos()
	{
		if (Phase == 0)
		{

		}
		else
		if (Phase == 1)
		{
			// Starts at -500, just off the left edge, so Draw's phase 1 slides the panel in; phase
			// 3 starts at 1780 on the right.
			Pos.x = -512.0f + 12.0f;
		}
		else
		if (Phase == 3)
		{
			Pos.x = 1792.0f - 12.0f;
		}

		RefreshData();
	}

	public void SetActiveItemIndex(int index,int side=0,float y=430,int i_mode=0)
	{
		{
			ItemMode = i_mode;
			NextItemIndex = index;
			NextY = y;

			// Side 0 opens on the left; any other value opens on the right.
			if (side == 0) NextPhase = 1; else NextPhase = 3;

			if (Phase == 0)
			{
				ItemIndex = NextItemIndex;

				// A negative index while idle leaves Phase at 0 and ItemIndex negative, so nothing
				// is drawn.
				if (ItemIndex < 0) return;

				Phase = NextPhase;
				Pos.y = y;
				PreparePos();
			}
			else
			{
				// Close first
				if (Phase == 1) Phase = 2;
				// Phase 2 or 4 is left unchanged, so a request made during a close only replaces
				// the pending index.
				if (Phase == 3) Phase = 4;
			}
		}
	}

	public void Init()
	{
		ItemIndex = -1;
		NextItemIndex = -1;

		Phase = 0;
	}

	int ImageID;

	/// <summary>
	/// Draws a tx by ty frame at Pos: a stretched body sprite, four edges and four corners. Then it
	/// draws the item image, name, count, type, value and one or two profile lines, all placed
	/// relative to Pos.
	/// </summary>
	void BuildWindow(SpriteRenderer s,float tx, float ty)
	{
		// -------------------------- Window enclosement
		s.SetRenderingParametersIndex(0);
		s.Insert2DSprite32Custom(Pos,tx,ty,65);

		s.Insert2DSprite32Custom(Pos+new Vector3(-4,4,0),-1.0f,ty,57);
		s.Insert2DSprite32Custom(Pos+new Vector3(tx-8,4,0),-1.0f,ty,58);
		s.Insert2DSprite32Custom(Pos+new Vector3(4,-4,0),tx,-1.0f,63);
		s.Insert2DSprite32Custom(Pos+new Vector3(4,ty-8,0),tx,-1.0f,64);

		s.Insert2DSprite32Custom(Pos+new Vector3(-4,-2,0),-1.0f,-1.0f,59);
		s.Insert2DSprite32Custom(Pos+new Vector3(tx-34,-2,0),-1.0f,-1.0f,60);
		s.Insert2DSprite32Custom(Pos+new Vector3(-5,ty-30,0),-1.0f,-1.0f,61);
		s.Insert2DSprite32Custom(Pos+new Vector3(tx-31,ty-31,0),-1.0f,-1.0f,62);

		// item image (left side)
		s.SetRenderingParametersIndex(5);
		s.Insert2DSprite32(Pos+new Vector3(40,40,0),new  Vector3(1.0f,1.0f,1),CadreSpr);
		s.SetRenderingParametersIndex(7);
		s.Insert2DFace32(Pos+new Vector3(40,40,0),new Vector3(1.0f,1.0f,1.0f),new Color32(128,128,128,255),118,ImageID);


		//middle top
		s.SetRenderingParametersIndex(0);
		s.Insert2DFont32(0,Pos+new Vector3(tx/2,28,0),new Vector3(0.9f,1,1),new Color32(255,255,255,240),new Color32(192,192,192,240),Sname,FontStyle.Bold,true);
		
		//nb
		s.Insert2DFont32(0,Pos+new Vector3(tx-48,20,0),new Vector3(0.9f,0.9f,1),new Color32(255,255,255,240),new Color32(192,192,192,240),Snb,FontStyle.Normal,true);
		s.Insert2DFont32(0,Pos+new Vector3(tx/2,60,0),new Vector3(0.6f,0.6f,1),new Color32(255,255,255,200),new Color32(192,192,192,200),Stype,FontStyle.Normal,true);
		s.Insert2DFont32(0,Pos+new Vector3(tx/2,80,0),new Vector3(0.6f,0.6f,1),new Color32(255,255,255,200),new Color32(192,192,192,200),Svalue,FontStyle.Normal,true);

		// profile
		s.Insert2DSprite32(Pos+new Vector3(tx/2,118,0),new Vector3(0.5f,0.4f,1),91);
		s.Insert2DFont32(0,Pos+new Vector3(tx/2,138,0),new Vector3(0.7f,0.7f,1),new Color32(255,192,0,200),new Color32(255,192,0,200),Sprofile[0],FontStyle.Normal,true);
		if (Sprofile[1] != null)
		{
			s.Insert2DFont32(0,Pos+new Vector3(tx/2,162,0),new Vector3(0.7f,0.7f,1),new Color32(255,192,0,200),new Color32(255,192,0,200),Sprofile[1],FontStyle.Normal,true);
		}
	}

	public void Draw(SpriteRenderer s,float dt)
	{
		switch (Phase)
		{
		case 0:
			// nothing to do here
			break;
		case 1:
			// Eases toward 58 but stops at 48. Aiming past the stopping point makes the panel
			// arrive in finite time instead of approaching forever.
			Pos.x = Mathf.Lerp(Pos.x,58.0f,dt * 8.0f);
			if (Pos.x >= 48.0f) Pos.x = 48.0f;
			break;
		case 3:
			Pos.x = Mathf.Lerp(Pos.x,772.0f,dt * 8.0f);
			// Uses the same overshoot from the right: it aims at 772 and snaps to 782 once it
			// crosses that point.
			if (Pos.x <= 782.0f) Pos.x = 782.0f;
			break;
		case 2:
			// Closes twice as fast as it opens. Past -500, the pending index is adopted; -1 means
			// stay idle, and anything else reopens at NextY.
			Pos.x = Mathf.Lerp(Pos.x,-510.0f,dt * 16.0f);
			if (Pos.x <= -500.0f) 
			{
				ItemIndex = NextItemIndex;
				if (ItemIndex == -1)
				{
					Phase = 0;
				}
				else
				{
					Phase = NextPhase;
					Pos.y = NextY;
					PreparePos();
				}
			}
			break;
		case 4:
			Pos.x = Mathf.Lerp(Pos.x,1790.0f,dt * 16.0f);
			if (Pos.x >= 1780.0f) 
			{
				ItemIndex = NextItemIndex;
				if (ItemIndex == -1)
				{
					Phase = 0;
				}
				else
				{
					Phase = NextPhase;
					Pos.y = NextY;
					PreparePos();
				}
			}
			break;
		}

		if (ItemIndex >= 0)
		{
			BuildWindow(s,450.0f,238);
		}
	}

	int CadreSpr;

}
