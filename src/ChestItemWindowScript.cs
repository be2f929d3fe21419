/*
 * Shows the items one character found, in a window that slides in from the right and closes on its
 * OK button. Reset with an index opens the window empty for that character, and Reset(-1) closes
 * it. AddItems appends entries and regrows the height. Update must run every frame: while
 * CharIndex is -1 it only drops the button. Otherwise it slides and draws the window and handles
 * the click. On the frame the window enters the screen, it plays a sound, turns on camera
 * vignetting and blur and builds the button, and the close click turns these off.
 */
using UnityEngine;

using System.Collections.Generic;


public class ChestItemWindowScript
{
	/// <summary>
	/// Starts at x 2048; Update eases x toward 640 - 856/2 = 212, centring the window.
	/// </summary>
	public Vector3 Pos = new Vector3(0,0,1);
	private float Tx =856;
	private float Ty;
	private WindowButtonScript ButtonClose;
	public int CharIndex = -1;
	public int TotalItems;
	
	private const int MAX_ITEM_IN_WINDOW=16;
	/// <summary>
	/// Parallel arrays of 16 entries; unused slots hold I_None and count -1, which the grid skips.
	/// </summary>
	private ItemDataScript.ItemID[] ListID = new ItemDataScript.ItemID[MAX_ITEM_IN_WINDOW];
	private int[] ListNB = new int[MAX_ITEM_IN_WINDOW];
	
	public void Reset(int gamechar_index)
	{
		TotalItems = 0;
				
		CharIndex = gamechar_index;
		
		Ty = 112;
		Pos = new Vector3(2048,380 - Ty*0.5f,1);
		
		for(int i=0 ; i<MAX_ITEM_IN_WINDOW ; i++)
		{
			ListID[i] = ItemDataScript.ItemID.I_None;
			ListNB[i] = -1;
		}
	}
	
	public void AddItems(ItemDataScript.ItemID id,int nb)
	{
		ListID[TotalItems] = id;
		ListNB[TotalItems++] = nb;
		
		// Rows of four, at least one; e.g. 5 items give 2 rows, Ty 272 and y 380-136 = 244,
		// keeping the window centred on y 380.
		int le = ((TotalItems+3)/4);
		if(le==0)
		{
			le = 1;
		}
		
		Ty = 80*le + 96 + 16;
		Pos = new Vector3(2048,380 - Ty*0.5f,1);		
	}
	
	void BuildWindow(SpriteRenderer s,float tx,float ty)
	{
		s.SetRenderingParametersIndex(0);
		s.Insert2DSprite32Custom(Pos,tx,ty,56);
			
		s.Insert2DSprite32Custom(Pos + new Vector3(-4,4,0),-1,ty,48);
		s.Insert2DSprite32Custom(Pos + new Vector3(tx - 8,4,0),-1,ty,49);	
		
		s.Insert2DSprite32Custom(Pos + new Vector3(4,-4,0),tx,-1,50);
		s.Insert2DSprite32Custom(Pos + new Vector3(8,ty-8,0),tx,-1,51);	

		s.Insert2DSprite32Custom(Pos + new Vector3(-2,-2,0),-1,-1,52);
		s.Insert2DSprite32Custom(Pos + new Vector3(tx-21,-2,0),-1,-1,53);
		s.Insert2DSprite32Custom(Pos + new Vector3(-2,ty-17,0),-1,-1,54);
		s.Insert2DSprite32Custom(Pos + new Vector3(tx-17,ty-17,0),-1,-1,55);
		
		s.Insert2DSprite32(Pos + new Vector3(tx*0.5f,10,0),new Vector3(0.6f,0.5f,1.0f),91);
		s.SetRenderingParametersIndex(5);
		s.Insert2DSprite32(Pos + new Vector3(tx*0.5f,10,0),new Vector3(0.6f,0.6f,1.0f),new Color32(102,216,216,255),40);
		s.SetRenderingParametersIndex(7);
		s.Insert2DFace32(Pos + new Vector3(tx*0.5f,10,0),new Vector3(0.6f,0.6f,1.0f),new Color32(128,128,128,255),117,
		CharacterDataScript.GetFace(GameScript.GameCharacters[CharIndex].ID));	
		
		s.SetRenderingParametersIndex(0);
		
		if(TotalItems>0)
		{
			s.Insert2DFont32(0,Pos + new Vector3(tx*0.5f,60,0),new Vector3(0.8f,0.8f,1.0f),new Color32(64,32,32,160),"Found the following",FontStyle.Bold,true);
		}
		else
		{
			s.Insert2DFont32(0,Pos + new Vector3(tx*0.5f,60,0),new Vector3(0.8f,0.8f,1.0f),new Color32(64,32,32,160),"Found nothing !!!",FontStyle.Bold,true);
		}
		
		// Cells are 190 apart and rows 80 apart; with no items one row is looped, but no boxes are
		// drawn.
		Vector3 pl = Pos + new Vector3(48,96,0);
		int n = 0;

		int le = ((TotalItems+3)/4);
		if(le==0)
		{
			le = 1;
		}
		
		for(int j=0 ; j<le; j++)
		{
			for(int i=0 ; i<4 ; i++)
			{
				int number = ListNB[n];
				
				
				s.SetRenderingParametersIndex(3);	
				if(TotalItems>0)
				{
					s.Insert2DBox(pl,182,60,new Color(0,0,0,0.1f));	
				}
				
				// Only entries with a positive count show an icon, a count and a name.
				if(number>0)
				{
					s.SetRenderingParametersIndex(1);
					s.Insert2DFace32(pl + new Vector3(30,30,0),new Vector3(0.6f,0.6f,1.0f),new Color32(255,255,255,240),118,
					ItemDataScript.GetImage(ListID[n]));
					s.SetRenderingParametersIndex(0);
					s.Insert2DFont32(0,pl + new Vector3(30,30,0) + new Vector3(30,-10,0),new Vector3(0.8f,0.9f,1.0f),new Color32(64,32,32,160),"x",FontStyle.Bold,false);
					s.Insert2DFont32(0,pl + new Vector3(30,30,0) + new Vector3(45,-8,0),new Vector3(0.8f,0.9f,1.0f),new Color32(64,32,32,160),number.ToString(),FontStyle.Bold,false);
					s.Insert2DFont32(0,pl + new Vector3(91,-5,0),new Vector3(0.5f,0.5f,1.0f),new Color32(64,32,32,160),ItemDataScript.GetName(ListID[n]),FontStyle.Normal,true);
				}
				pl.x+=190;
				n++;
			}
			pl.x-=(190*4);
			pl.y+=80;
		}
		
		if(ButtonClose != null)
		{
			ButtonClose.SetPos(Pos + new Vector3(tx - 160,ty - 16,0));
		}
	}
	
	public void Update(float dt)
	{
		if(CharIndex < 0)
		{
			if(ButtonClose!=null)
			{
				ButtonClose.Remove();
				ButtonClose = null;
			}
			return ;
		}
		
		SpriteRenderer s = GameController.SpriteOverlay;
		
		int act = 0;
		// act reaches 2 only on the frame Pos.x crosses from beyond 1280 to on-screen, so this
		// setup runs once per opening.
		if(Pos.x>1280)
		{
			act = 1;	
		}
		Pos.x = Mathf.Lerp(Pos.x,640 - Tx*0.5f,dt*8);
		if(Pos.x<=1280)		
		{
			act++;	
		}
		
		if(act==2)
		{
			GameController.PlayExtra2D(GameController.GCO.Sound_Fouit,0.5f,0.7f,0.25f);
			
			// Sets JOY_A as if pressed, presumably to be cleared by the input code, so the
			// opening press is not passed through as a fresh click.
			TheJoyScript.JoyButton |= TheJoyScript.JOY_A;
			
			GameController.SetCameraVignetting(true,3,3);
			GameController.SetCameraVignettingBlur(20000);
		
			if(ButtonClose==null)
			{
				string ok = AllTextScript.Get(AllTextScript.TXT.OK);
				ButtonClose = new WindowButtonScript(Vector3.zero,ok);
			}
		}
		
		BuildWindow(s,Tx,Ty);
		
		// Clicks count only once the window is past the middle of its slide.
		if(Pos.x<640)
		{
			if(ButtonClose != null)
			{
				if(ButtonClose.GetCliked())
				{
					// Reset(-1) hides the window; the next Update removes the button.
					Reset(-1);
					GameController.PlayExtra2D(GameController.GCO.Sound_ValidationShort,0.5f,1.0f,0);
					
					GameController.SetCameraVignettingBlur(0);
					GameController.SetCameraVignetting(false,3,3);
				}
			}
		}
		
	}
}
