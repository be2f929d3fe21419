/*
 * Drives the attack-picking window. It slides in from off-screen, lists each possible attack as a
 * row showing cost, range, weapon-XP progress and damage, and lets the player queue up to five
 * attacks before confirming. SetDestX starts a slide, and Run must then be called every frame. Run
 * steps State through hidden (-1), sliding in (0), sliding out (1) and interactive (2), handles
 * input, eases the queued-attack tags and redraws the window last. Queuing goes through
 * AttackBuilderScript and adjusts GridScript.WayPointLeftAP directly. Run returns -1 for no event,
 * 100 when the queue changed, 1 for back on an empty queue and 2 for confirm.
 */
using UnityEngine;

using System.Collections.Generic;


public class AttackWindowScript
{
	private SpriteRenderer s;
	private Vector3 Pos;
	private Vector3 Dest;
	public bool Enable;
	/// <summary>
	/// Tags for the five queued attacks: slots 0-4 hold their current offsets and slots 5-9 their
	/// targets, which Run eases toward each frame.
	/// </summary>
	private Vector3[] ArrayPosSkills = new Vector3[10];
	/// <summary>
	/// Input cooldown in seconds, counted down by Run and clamped at 0; hover changes and JOY_A
	/// presses are taken only once it reaches 0.
	/// </summary>
	private float DelayCpt;
	public int State;
	private float TxWin;
	private float TyWin;
	/// <summary>
	/// Row index into AttackBuilderScript.ListPossibleAttackID of the highlighted attack, or -1 for
	/// none.
	/// </summary>
	public int CurrentChoice = -1;
	/// <summary>
	/// Written while rows are drawn, so Run acts on the value left by the previous frame's
	/// BuildWindow.
	/// </summary>
	private int MouseOverOnChoice = -1;
	private WindowButtonScript ButtonCancel;
	private WindowButtonScript ButtonAttack;	
	
	public void Init(float y,SpriteRenderer sp)
	{
		// Starts off-screen to the left; tag offsets at x 4000 keep every tag undrawn until an
		// attack is queued.
		Pos = Dest = new Vector3(-1024, y,1);
		
		s = sp;
		DelayCpt = 0.1f;
		
		State = -1;
		TxWin = 600;
		TyWin = 400;
		
		for(int i=0 ; i<5 ; i++)
		{
			ArrayPosSkills[i] = ArrayPosSkills[i+5] = new Vector3(4000,0,1);
		}
	}

	public void SetDestX(float x)
	{
		Dest.x = x;
		State = 1;
		// A positive x slides the window in and builds fresh localized buttons; otherwise State 1
		// slides it out and Run removes the buttons on arrival.
		if(x>0)
		{		
			GameController.PlayExtra2D(GameController.GCO.Sound_Fouit,0.5f,0.7f,0.25f);
			
			State = 0;
			
			string back = "BACK";
			string attack = "ATTACK";
			
			if(GameController.CurrentLanguage==AllTextScript.LANGUAGE.JAPANESE)
			{
				attack = "アタック";
				back = "戻る";
			}
			if(GameController.CurrentLanguage==AllTextScript.LANGUAGE.FRENCH)
			{
				back = "RETOUR";
				attack = "ATTAQUER";	
			}
		
			ButtonAttack = new WindowButtonScript(Vector3.zero, attack);
			ButtonCancel = new WindowButtonScript(Vector3.zero, back);
		}
	}

	void DisplayAttackSelected(int n,float tx)
	{
		Vector3 p = Pos;
		// E.g. slot 2 at rest has offset (600,100), so its tag is drawn 600 right of the window
		// corner and 50 below it; offsets past 1280 are skipped.
		p += ArrayPosSkills[n] - new Vector3(0,50,0);
		if(p.x > 1280)
		{
			return ;	
		}
		
		s.Insert2DSprite32(p,105);
		string t = AttackDataScript.Attacks[AttackBuilderScript.ListSelectedAttackID[n]].Name;
		int c = (int)AttackDataScript.Attacks[AttackBuilderScript.ListSelectedAttackID[n]].Category;
		s.Insert2DSprite32(p + new Vector3(55,11,0),new Vector3(0.3f,0.3f,1.0f),new Color32(255,255,255,160),97 + c);

		s.Insert2DFont32(0,p + new Vector3(165,22,0),new Vector3(0.8f,0.8f,1.0f),new Color32(255,200,32,240),t,FontStyle.BoldAndItalic,true);	
	
	}

	/// <summary>
	/// True only when the remaining waypoint AP covers the cost and the attack's range reaches the
	/// current target distance; e.g. 3 AP left rules out a 4-AP attack.
	/// </summary>
	bool IsValidForSelection(int n)
	{
		int aid = AttackBuilderScript.ListPossibleAttackID[n];
		int ap_necessary = AttackDataScript.Attacks[aid].ApNeeded;
		int r = AttackDataScript.Attacks[aid].Range;
		if(GridScript.WayPointLeftAP >= ap_necessary && r >= AttackBuilderScript.CurrentRangeBetweenTarget)
		{
			return true;
		}
		return false;
	}
	
	void DisplayAttack(int n,float tx)
	{
		int aid = AttackBuilderScript.ListPossibleAttackID[n];
		int c = (int)AttackDataScript.Attacks[aid].Category;
		string t = AttackDataScript.Attacks[aid].Name;
		int ap_necessary = AttackDataScript.Attacks[aid].ApNeeded;
		int r = AttackDataScript.Attacks[aid].Range;
		int min_xp = AttackDataScript.Attacks[aid].MinimumXP;
		int hit_value= AttackDataScript.Attacks[aid].HitValue;
		int hit_number= AttackDataScript.Attacks[aid].HitNumber;
		
		int gci = GameScript.BoardUnit[GameScript.CurrentBoardUnitSelected].GameCharacterInstanceIndex;
		// Weapon-XP progress in percent, capped at 100; e.g. 30 XP toward a 120 minimum gives
		// 30*100/120 = 25 by integer division.
		int need_xp = min_xp;
		if(GameScript.GameCharacters[gci].XpWeapon[c]>=min_xp)
		{
			need_xp = 100;	
		}
		else
		{
			need_xp = (GameScript.GameCharacters[gci].XpWeapon[c]*100)/min_xp;
		}
		
		bool bSel = false;
		bool bActive = true;
		if(n==CurrentChoice && IsValidForSelection(n))
		{
			bSel = true;
		}
		
		
		// Row n sits 60 units below row n-1, 20 units in from the window corner.
		Vector3 p = Pos;
		p += new Vector3(20,20,0);
		p += new Vector3(0,60*n,0);
		Color32 colorSel = new Color32(255,255,255,255);
		Color32 colorFont = new Color32(64,32,32,160);
		if(bSel)
		{
			colorSel = new Color32(255,32,32,255);
			colorFont = new Color32(255,32,32,160);
		}
		
		// Faded rows leave bActive false, so they never record hover and cannot become
		// CurrentChoice.
		if(!IsValidForSelection(n))
		{
			colorSel.a = 60;
			colorFont.a = 60;
			bActive = false;
		}
		
		
		Vector3 pac = Vector3.zero;
		if(bSel)
		{
			pac.x = 8;
		}
		
		s.Insert2DSprite32(p + new Vector3(6,0,0) + pac,new Vector3(0.4f,0.4f,1.0f),colorSel,97 + c);
		s.Insert2DFont32(0,p + new Vector3(60,20,0) + pac,new Vector3(0.8f,0.9f,1.0f),colorFont,t,FontStyle.Bold,false);
		
		// Value columns at 377, 437, 501 and 561 from the window edge fall on the centres of the
		// shaded bands drawn by BuildWindow.
		GameScript.AfficheDigit(s,p + new Vector3(357,40,0),ap_necessary,new Vector3(0.6f,0.9f,1.0f),colorFont,1);	
		GameScript.AfficheDigit(s,p + new Vector3(417,40,0),r,new Vector3(0.6f,0.9f,1.0f),colorFont,1);	
		GameScript.AfficheDigitPercentage(s,p + new Vector3(481,40,0),need_xp,new Vector3(0.5f,0.9f,1.0f),colorFont,1);	

		// Shows per-hit value times hit count, e.g. 12 x 3 shows 36.
		GameScript.AfficheDigit(s,p + new Vector3(541,40,0),hit_value*hit_number,new Vector3(0.6f,0.9f,1.0f),colorFont,1);	

		if(GameController.DataOption.ControlMode==0)
		{
			// Hover is only recorded while JOY_A is held and the row is active. MouseOverOnChoice
			// is cleared in BuildWindow before the rows run, so releasing the button deselects.
			if(TheJoyScript.MousePosition.x >= p.x && TheJoyScript.MousePosition.x <= p.x + tx && bActive)
			if(TheJoyScript.MousePosition.y >= p.y && TheJoyScript.MousePosition.y <= p.y + 60.0f)
			if((TheJoyScript.JoyButton & TheJoyScript.JOY_A)!=0)
			{
				MouseOverOnChoice = n;
			}
		}
	}
	
	private void BuildWindow(float tx, float ty)
	{
		s.SetRenderingParametersIndex(0);
		s.Insert2DSprite32Custom(Pos,tx,ty,56);
		
		s.SetRenderingParametersIndex(3);	
		// ax walks the columns: separator 349, band 360-395, separator 404, band 415-460,
		// separator 469, band 480-520, separator 529, band 540-580.
		float ax=349;
		s.Insert2DBox(Pos + new Vector3(ax,4,0),3,ty - 12,new Color(0,0,0,0.5f));	
		ax+=11;
		s.Insert2DBox(Pos + new Vector3(ax,0,0),35,ty,new Color(0,0,0,0.1f));	
		
		
		ax+=44;
		s.Insert2DBox(Pos + new Vector3(ax,4,0),3,ty - 20,new Color(0,0,0,0.5f));	
		ax+=11;
		s.Insert2DBox(Pos + new Vector3(ax,0,0),45,ty,new Color(0,0,0,0.1f));	
		
		ax+=54;
		s.Insert2DBox(Pos + new Vector3(ax,4,0),3,ty - 20,new Color(0,0,0,0.5f));	
		ax+=11;
		s.Insert2DBox(Pos + new Vector3(ax,0,0),40,ty,new Color(0,0,0,0.1f));	
			
	
		ax+=49;
		s.Insert2DBox(Pos + new Vector3(ax,4,0),3,ty - 12,new Color(0,0,0,0.5f));	
		ax+=11;
		s.Insert2DBox(Pos + new Vector3(ax,0,0),40,ty,new Color(0,0,0,0.1f));	
			
		
		
		
		s.SetRenderingParametersIndex(0);
		
		s.Insert2DSprite32Custom(Pos + new Vector3(-4,4,0),-1,ty,48);
		s.Insert2DSprite32Custom(Pos + new Vector3(tx - 8,4,0),-1,ty,49);	
		
		s.Insert2DSprite32Custom(Pos + new Vector3(4,-4,0),tx,-1,50);
		s.Insert2DSprite32Custom(Pos + new Vector3(8,ty-8,0),tx,-1,51);	

		s.Insert2DSprite32Custom(Pos + new Vector3(-2,-2,0),-1,-1,52);
		s.Insert2DSprite32Custom(Pos + new Vector3(tx-21,-2,0),-1,-1,53);
		s.Insert2DSprite32Custom(Pos + new Vector3(-2,ty-17,0),-1,-1,54);
		s.Insert2DSprite32Custom(Pos + new Vector3(tx-17,ty-17,0),-1,-1,55);
		
		s.Insert2DSprite32Custom(Pos + new Vector3(-6,-89,0),tx + 16,-1,104);
	
	
	
	
		
		MouseOverOnChoice = -1;
		
		// Rows are drawn before the tags; the tags are drawn only in State 2.
		for(int i=0 ; i<AttackBuilderScript.TotalAttackPossible ; i++)
		{
			DisplayAttack(i,tx);	
		}
		
		if(State==2)
		{
			for(int i=0 ; i<5 ; i++)
			{
				DisplayAttackSelected(i,tx);	
			}
		}
		
		
		if(ButtonCancel!=null)
		{
			// Re-anchored every frame so the buttons follow the sliding window, 275 and 145 in
			// from the right edge.
			ButtonCancel.SetPos(Pos + new Vector3(tx - 275,ty - 20,0));
		}
		if(ButtonAttack!=null)
		{
			ButtonAttack.SetPos(Pos + new Vector3(tx - 145,ty - 20,0));
		}
	}
	
	public int Run(float dt)
	{
		int ret =-1;

		
		DelayCpt-=dt;
		if(DelayCpt <= 0)
		{
			DelayCpt = 0;
				
		}
		switch(State)
		{
			case -1:
				return ret;
				
			case 0:
				// Eases a fixed fraction of the remaining distance per frame, about 27% at 60
				// frames per second, then snaps once within 2 units.
				Pos = Vector3.Lerp(Pos,Dest,dt*16);
				if(Vector3.Distance(Pos,Dest)<2)
				{
					Pos = Dest;
					State = 2;
					// Cleared on arrival so a hover recorded during the slide is not taken as a
					// choice.
					MouseOverOnChoice = -1;
				}
				break;
			case 1:
				Pos = Vector3.Lerp(Pos,Dest,dt*16);
				if(Vector3.Distance(Pos,Dest)<2)
				{
					Pos = Dest;
					State = -1;
					// Kept through the slide-out and nulled here, so BuildWindow stops placing
					// them.
					if(ButtonAttack!=null)
					{
						ButtonAttack.Remove();
						ButtonAttack = null;
					}
					if(ButtonCancel!=null)
					{
						ButtonCancel.Remove();
						ButtonCancel = null;
					}
				}
				break;
			case 2:	
				// A hover change wins over a press in the same frame; DelayCpt then defers the
				// press to a later frame.
				if(MouseOverOnChoice != CurrentChoice && DelayCpt <= 0)
				{
					CurrentChoice = MouseOverOnChoice;	
					if(CurrentChoice>=0)
					{
						GameController.PlayExtra2D(GameController.GCO.Sound_Change,0.5f,1.0f,0);
					}
					DelayCpt = 0.01f;
				}
				else
				if(CurrentChoice>=0 && (TheJoyScript.JoyButton & TheJoyScript.JOY_A)!=0 && DelayCpt <= 0)
				{
					DelayCpt = 0.01f;
					// Marks JOY_A as consumed so one press does not queue several attacks.
					TheJoyScript.JoyRebond |= TheJoyScript.JOY_A;
					
					if(AttackBuilderScript.TotalAttackSelected < 5)
					{
						GameController.PlayExtra2D(GameController.GCO.Sound_ValidationShort,1.0f,1.0f,0);
						
						int n = AttackBuilderScript.TotalAttackSelected;	
						
						// The new tag starts 1500 units right of its resting offset and eases in;
						// its AP cost is deducted at once.
						ArrayPosSkills[n] = new Vector3(TxWin + 1500,n * 50,1);
						ArrayPosSkills[n+5] = new Vector3(TxWin,n * 50,1);		
					
						AttackBuilderScript.AddAttackSelected(CurrentChoice);
						
						GridScript.WayPointLeftAP -= AttackDataScript.Attacks[AttackBuilderScript.ListPossibleAttackID[CurrentChoice]].ApNeeded;
						ret = 100;
					}
					else
					{
						GameController.PlayExtra2D(GameController.GCO.Sound_Bad,1.0f,1.0f,0);
					}
				}
					
				bool buttonback = false;
				if((TheJoyScript.JoyButton & TheJoyScript.JOY_B)!=0)
				{
					buttonback = true;
				}
				// Both buttons exist here, because State 2 is reached only through State 0, which
				// only the x>0 branch of SetDestX sets.
				if(ButtonCancel.GetCliked())
				{
					buttonback = true;
				}
					
				bool validation = false;
				if((TheJoyScript.JoyButton & TheJoyScript.JOY_START)!=0)
				{
					validation = true;
				}
				if(ButtonAttack.GetCliked())
				{
					validation = true;
				}
				
				// Back is checked before confirm, so it wins when both are pressed.
				if(buttonback)
				{
					TheJoyScript.JoyRebond |= TheJoyScript.JOY_B;
					TheJoyScript.JoyRebond |= TheJoyScript.JOY_A;
					GameController.PlayExtra2D(GameController.GCO.Sound_Back,0.5f,1.0f,0);
					
					if(AttackBuilderScript.TotalAttackSelected>0)
					{
						AttackBuilderScript.TotalAttackSelected--;	
						
						int n = AttackBuilderScript.TotalAttackSelected;
						
						// Pops the last queued attack, sends its tag 1500 units right and refunds
						// its AP cost.
						ArrayPosSkills[n+5] = new Vector3(TxWin + 1500,n * 50,1);
						ArrayPosSkills[n] = new Vector3(TxWin,n *  50,1);	
						
						GridScript.WayPointLeftAP += AttackDataScript.Attacks[AttackBuilderScript.ListSelectedAttackID[AttackBuilderScript.TotalAttackSelected]].ApNeeded;
						ret = 100;
					}
					else
					{
						ret = 1;			
					}
				}
				else
				if(validation)
				{
					TheJoyScript.JoyRebond |= TheJoyScript.JOY_A;
					TheJoyScript.JoyRebond |= TheJoyScript.JOY_START;

					// Confirming an empty queue plays an error sound and returns -1.
					if(AttackBuilderScript.TotalAttackSelected==0)
					{
						GameController.PlayExtra2D(GameController.GCO.Sound_Bad,1.0f,1.0f,0);
					}
					else
					{
						GameController.PlayExtra2D(GameController.GCO.Sound_ValidationShort,1.0f,1.0f,0);
						ret = 2;	
					}
				}
				break;
		}
		
		
		for(int i=0 ; i<5 ; i++)
		{
			ArrayPosSkills[i] = Vector3.Lerp(ArrayPosSkills[i],ArrayPosSkills[i+5],dt*8);	
		}
		// The Attack button is enabled only while at least one attack is queued.
		if(ButtonAttack!=null)
		{
			if(AttackBuilderScript.TotalAttackSelected>0)
			{
				ButtonAttack.SetEnabled(true);
			}
			else
			{
				ButtonAttack.SetEnabled(false);
			}
		}
		
		BuildWindow(TxWin,TyWin);	
		return ret;
	}
}
