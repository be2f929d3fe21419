/*
 * Shows a character status panel that slides in from either side. Phase 0 is idle, 1 and 3 rest at
 * x 48 or x 782, and 2 and 4 slide off to close or swap. SetActiveCharacterIndex opens the panel
 * immediately when idle, or starts a close, after which Draw adopts NextCharacterIndex.
 * RefreshData copies the character's face, name, class and stats into fields once per opening. The
 * panel therefore shows that snapshot until RefreshData runs again, and BuildWindow draws it every
 * frame.
 */
using UnityEngine;

public class InfoWindowScript
{
	int CharacterIndex = -1;
	int NextCharacterIndex = -1;

	int Phase;
	int NextPhase;
	float NextY;

	public Vector3 Pos = new Vector3(0.0f,0.0f,1.0f);
	string Sname = string.Empty;
	string Sclass = string.Empty;
	int Hp;
	int Max_Hp;
	int Level;
	int Ap;
	int MaxAP;
	int MoveCostAp;
	int Str;
	int Def;
	int Dex;
	int Intel;
	int Luk;
	int Sth;
	int Awr;
	int Spd;
	int Exp;
	int SoulfighterTurn;

	/// <summary>
	/// True for the character being shown or the one queued to replace it.
	/// </summary>
	public bool IsThisCharacterIndexActive(int index)
	{
		{
			if (NextCharacterIndex == index || CharacterIndex == index)
			{
				return true;
			}
		}

		return false;
	}

	public void RefreshData()
	{
		// CharacterIndex must be a valid index here; PreparePos calls this only after adopting a
		// non-negative index.
		CharacterDataScript.CharacterID CurrentCharacterID = GameScript.GameCharacters[CharacterIndex].ID;

		// Frame sprite 81 marks friends, and 82 is used for any other side.
		if (GameScript.GameCharacters[CharacterIndex].SIDE == CharacterDataScript.Side.Friend)
		{
			CadreSpr = 81;
		}
		else
		{		
			CadreSpr = 82;
		}

		FaceID = CharacterDataScript.GetFace(CurrentCharacterID);
		Sname = CharacterDataScript.GetName(CurrentCharacterID);
		Sclass = CharacterDataScript.GetClassName(CurrentCharacterID);

		Hp = GameScript.GameCharacters[CharacterIndex].HP;
		Max_Hp = GameScript.GameCharacters[CharacterIndex].MAX_HP;
		Level = GameScript.GameCharacters[CharacterIndex].LVL;
		Exp = GameScript.GameCharacters[CharacterIndex].EXP;

		Ap = GameScript.GameCharacters[CharacterIndex].AP;
		MaxAP = GameScript.GameCharacters[CharacterIndex].MAX_AP;
		Str = GameScript.GameCharacters[CharacterIndex].STR;
		Def = GameScript.GameCharacters[CharacterIndex].DEF;
		Dex = GameScript.GameCharacters[CharacterIndex].DEX;
		Intel = GameScript.GameCharacters[CharacterIndex].INT;
		Luk = GameScript.GameCharacters[CharacterIndex].LUK;
		Awr = GameScript.GameCharacters[CharacterIndex].AWR;
		Spd = GameScript.GameCharacters[CharacterIndex].SPD;
		Sth = GameScript.GameCharacters[CharacterIndex].STH;
		MoveCostAp = GameScript.GameCharacters[CharacterIndex].MoveCostAP;
	}

	void PreparePos()
	{
		if (Phase == 0)
		{

		}
		else
		if (Phase == 1)
		{
			// Starts just off the left edge for the phase 1 slide-in; phase 3 starts off the right
			// at 1780.
			Pos.x = -512.0f + 12.0f;
		}
		else
		if (Phase == 3)
		{
			Pos.x = 1792.0f - 12.0f;
		}

		RefreshData();
	}

	public void SetActiveCharacterIndex(int n,int side,float y=430)
	{
		{
			NextCharacterIndex = n;
			NextY = y;

			if (side == 0) NextPhase = 1; else NextPhase = 3;

			if (Phase == 0)
			{
				CharacterIndex = NextCharacterIndex;

				// A negative index while idle keeps Phase at 0, so nothing is drawn.
				if (CharacterIndex < 0) return;

				Phase = NextPhase;
				Pos.y = y;
				PreparePos();
			}
			else
			{
				// Close first
				if (Phase == 1) Phase = 2;
				// During phase 2 or 4 nothing changes here except the pending index and position.
				if (Phase == 3) Phase = 4;
			}
		}
	}

	public void Init()
	{
		CharacterIndex = -1;
		NextCharacterIndex = -1;

		Phase = 0;
	}

	/// <summary>
	/// Draws a tx by ty frame, the portrait with its side frame, and the name, class and icon
	/// sprites. It then draws HP, AP, move cost, the eight stats and the level as digits, followed
	/// by the HP and experience bars.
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

		// ********************************************************************************* character (left side)
		s.SetRenderingParametersIndex(5);
		s.Insert2DSprite32(Pos+new Vector3(40+20,40+12,0),new Vector3(0.9f,0.9f,1),CadreSpr);
		s.SetRenderingParametersIndex(7);
		s.Insert2DFace32(Pos+new Vector3(40+20,40+12,0),new Vector3(1.35f,1.35f,1.0f),new Color32(128,128,128,255),117,FaceID);
		// A character with 0 HP gets face 63 overlaid at half alpha.
		if (Hp == 0)
		{
			s.Insert2DFace32(Pos+new Vector3(40+20,40+12,0),new Vector3(1.35f,1.35f,1.0f),new Color32(128,128,128,127),117,63);
		}

		//middle top
		s.SetRenderingParametersIndex(0);
		s.Insert2DFont32(0,Pos+new Vector3(160,24,0),new Vector3(1f,1f,1),new Color32(255,255,255,240),new Color32(192,192,192,240),Sname,FontStyle.Bold,false);
		s.Insert2DSprite32(Pos+new Vector3(160,52,0),66);
		s.Insert2DSprite32(Pos+new Vector3(400,52,0),67);
		s.Insert2DSprite32(Pos+new Vector3(175,88,0),68);
		s.Insert2DSprite32(Pos+new Vector3(300,88,0),70);
		s.Insert2DSprite32(Pos+new Vector3(370,88,0),71);
		s.Insert2DSprite32(Pos+new Vector3(165,104,0),72);

		// separator box
		s.Insert2DSprite32(Pos+new Vector3(8,200,0),69);

		//face middle
		s.Insert2DFont32(0,Pos+new Vector3(60,149,0),new Vector3(0.6f,0.7f,1),new Color32(255,255,255,200),Sclass,FontStyle.Bold,false);

		//hp
		GameScript.AfficheDigit(s,Pos+new Vector3(402,74,0),Hp,new Vector3(0.3f,0.5f,1),new Color32(255,255,255,240),2);
		GameScript.AfficheDigit(s,Pos+new Vector3(410,74,0),Max_Hp,new Vector3(0.3f,0.5f,1),new Color32(255,255,255,240),0);

		//ap
		GameScript.AfficheDigit(s,Pos+new Vector3(240,101,0),Ap,new Vector3(0.4f,0.5f,1),new Color32(255,255,255,240),2);
		GameScript.AfficheDigit(s,Pos+new Vector3(255,101,0),MaxAP,new Vector3(0.4f,0.5f,1),new Color32(255,255,255,240),0);
		s.Insert2DSprite32(Pos+new Vector3(242,78,0),67);

		GameScript.AfficheDigit(s,Pos+new Vector3(360,101,0),MoveCostAp,new Vector3(0.4f,0.5f,1),new Color32(255,255,0,240),1);

		// base
		GameScript.AfficheDigit(s,Pos+new Vector3(285,128,0),Str,new Vector3(0.5f,0.5f,1),new Color32(255,255,255,200),2);
		GameScript.AfficheDigit(s,Pos+new Vector3(285,158,0),Dex,new Vector3(0.5f,0.5f,1),new Color32(255,255,255,200),2);
		GameScript.AfficheDigit(s,Pos+new Vector3(285,188,0),Luk,new Vector3(0.5f,0.5f,1),new Color32(255,255,255,200),2);
		GameScript.AfficheDigit(s,Pos+new Vector3(285,218,0),Awr,new Vector3(0.5f,0.5f,1),new Color32(255,255,255,200),2);

		GameScript.AfficheDigit(s,Pos+new Vector3(408,128,0),Def,new Vector3(0.5f,0.5f,1),new Color32(255,255,255,200),2);
		GameScript.AfficheDigit(s,Pos+new Vector3(408,158,0),Intel,new Vector3(0.5f,0.5f,1),new Color32(255,255,255,200),2);
		GameScript.AfficheDigit(s,Pos+new Vector3(408,188,0),Sth,new Vector3(0.5f,0.5f,1),new Color32(255,255,255,200),2);
		GameScript.AfficheDigit(s,Pos+new Vector3(408,218,0),Spd,new Vector3(0.5f,0.5f,1),new Color32(255,255,255,200),2);

		// SLevel
		GameScript.AfficheDigit(s,Pos+new Vector3(40,188,0),Level,new Vector3(0.6f,0.7f,1),new Color32(255,255,255,240),0);

		// hp bar
		int s1 = (163*Hp)/Max_Hp;
		if (163-s1 > 0)
		{
			s.SetRenderingParametersIndex(3);
			s.Insert2DBox(Pos+new Vector3(160,52,0)+new Vector3(37+s1,8,0),166-s1,16,new Color(0.0f,0.0f,0.0f,0.75f));
		}

		// exp bar (pot)
		int ee = (Exp * 128) / 1000;
		if (ee == 0 && Exp > 0) ee = 1;
		if (ee > 0)
		{
			s.SetRenderingParametersIndex(3);
			s.Insert2DBox(Pos+new Vector3(16,204,0),ee,12,new Color(1.0f,0.75f,0.0f,0.8f));
		}

		// Restores parameter set 0 after the bars switched to set 3.
		s.SetRenderingParametersIndex(0);
	}

	public void Draw(SpriteRenderer s,float dt)
	{
		switch (Phase)
		{
		case 0:
			// nothing to do here
			break;
		case 1:
			// Aims at 58 but clamps at 48, so the slide-in finishes in finite time instead of
			// easing forever; the right side does the same with 772 and 782.
			Pos.x = Mathf.Lerp(Pos.x,58.0f,dt * 8.0f);
			if (Pos.x >= 48.0f) Pos.x = 48.0f;
			break;
		case 3:
			Pos.x = Mathf.Lerp(Pos.x,772.0f,dt * 8.0f);
			if (Pos.x <= 782.0f) Pos.x = 782.0f;
			break;
		case 2:
			// Closes at double speed. Past -500, it either goes idle on -1 or reopens with the
			// pending character at NextY.
			Pos.x = Mathf.Lerp(Pos.x,-510.0f,dt * 16.0f);
			if (Pos.x <= -500.0f) 
			{
				CharacterIndex = NextCharacterIndex;
				if (CharacterIndex == -1)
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
				CharacterIndex = NextCharacterIndex;
				if (CharacterIndex == -1)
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

		if (CharacterIndex >= 0)
		{
			// The 450 by 238 panel is drawn every frame while a character is set, including while
			// it slides.
			BuildWindow(s,450.0f,238);
		}
	}

	int FaceID;
	int CadreSpr;
}
