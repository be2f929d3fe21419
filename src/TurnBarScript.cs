/*
 * Draws the turn bar, which slides in from above. It shows which side is acting, the current and
 * maximum turn, and a row of small faces for the acting side's units. Prepare must run first to
 * store each board unit's face and HP in arrays indexed by board unit. Draw then runs every frame
 * to ease the bar toward YDestTurnBar and animate the faces. Reset snaps the bar to its hidden y
 * of -300.
 */
using UnityEngine;


public static class TurnBarScript
{
	private static Vector3 PosTurnBar = new Vector3(400, -300, 1);
	public static float YDestTurnBar = -300;
	
	
	private static Vector3[] TurnBarSmallFacesPos = new Vector3[32];
	private static float[] TurnBarSmallFacesScale = new float[32];
	private static int[] TurnBarSmallFacesID = new int[32];
	/// <summary>
	/// Filled only by Prepare, so the defeated marker reflects HP as of the last Prepare.
	/// </summary>
	private static int[] TurnBarSmallFacesHP = new int[32];

	public static void Reset()
	{
		YDestTurnBar = -300;
		PosTurnBar.y = YDestTurnBar;
	}
	
	public static void Prepare()
	{
		for(int i=0 ; i<GameScript.TotalBoardUnit ; i++)
		{
			int n = GameScript.BoardUnitOrder[i];
			
			TurnBarSmallFacesScale[n] = 0.7f;
			TurnBarSmallFacesPos[n] = new Vector3(600, 108, 0);
			int c = GameScript.BoardUnit[n].GameCharacterInstanceIndex;
			TurnBarSmallFacesID[n] = CharacterDataScript.GetFace(GameScript.GameCharacters[c].ID);
			TurnBarSmallFacesHP[n] = GameScript.GameCharacters[c].HP;
		}
	}
	
	private static void AfficheTurnBarFaces(SpriteRenderer s, float dt)
	{
		CharacterDataScript.Side side = CharacterDataScript.Side.Friend;
		Color32 color = new Color32(102,216,216,255);
		if(GameScript.CurrentSideBoardUnitSelected == CharacterDataScript.Side.Enemy)
		{
			side = CharacterDataScript.Side.Enemy;	
			color = new Color32(224,76,76,255);
		}
		
		float next_x = 420;
		
		for(int i=0 ; i<GameScript.TotalBoardUnit ; i++)
		{
			int n = GameScript.BoardUnitOrder[i];
			
			int cp = GameScript.BoardUnit[n].GameCharacterInstanceIndex;
			if(GameScript.GameCharacters[cp].SIDE==side)
			{
				Vector3 dest = TurnBarSmallFacesPos[n];
				
				byte o = 128;
				
				// Units that have played slide toward x 168, shrink toward 0 and dim; at a scale
				// of 0.1 or below they are neither moved nor drawn.
				if(GameScript.BoardUnit[n].HasPlayedThisTurn && TurnBarSmallFacesScale[n]>0.1f)
				{
					dest.x = 168;
					TurnBarSmallFacesScale[n]=Mathf.Lerp(TurnBarSmallFacesScale[n],0,dt*8);
					o = 64;
				}
				if(!GameScript.BoardUnit[n].HasPlayedThisTurn)
				{
					if(GameScript.CurrentBoardUnitSelected==n)
					{
						dest.x = 320;
						TurnBarSmallFacesScale[n]=Mathf.Lerp(TurnBarSmallFacesScale[n],1,dt*4);
						// Brightness pulses: the counter's low 7 bits fold into 0-63-0, so o runs
						// 128-159; e.g. counter 100 gives v 27 and o 141.
						byte v = (byte)((GameController.VblCounter_Display2) & 127);
						if(v>=64)
						{
							v = (byte)(127-v);
						}
						
						o = (byte)(128 + (v>>1));
					}
					else
					{
						// Waiting units line up at x 420, 490, 560 and so on, in BoardUnitOrder.
						dest.x = next_x;
						next_x+=70;
						TurnBarSmallFacesScale[n]=Mathf.Lerp(TurnBarSmallFacesScale[n],0.7f,dt*4);
					}
				}
				
				
				if(TurnBarSmallFacesScale[n]>0.1f)
				{
					TurnBarSmallFacesPos[n] = Vector3.Lerp(TurnBarSmallFacesPos[n],dest,dt*4);
						
					s.SetRenderingParametersIndex(5);
					s.Insert2DSprite32(PosTurnBar + TurnBarSmallFacesPos[n],new Vector3(TurnBarSmallFacesScale[n],TurnBarSmallFacesScale[n],1.0f),color,40);
						
					s.SetRenderingParametersIndex(7);
					s.Insert2DFace32(PosTurnBar + TurnBarSmallFacesPos[n],new Vector3(TurnBarSmallFacesScale[n],TurnBarSmallFacesScale[n],1.0f),new Color32(o,o,o,255),117,TurnBarSmallFacesID[n]);
					// A unit with 0 HP gets face 63 overlaid at half alpha.
					if(TurnBarSmallFacesHP[n]==0)
					{
						s.Insert2DFace32(PosTurnBar + TurnBarSmallFacesPos[n],new Vector3(TurnBarSmallFacesScale[n],TurnBarSmallFacesScale[n],1.0f),new Color32(127,127,127,127),117,63);
					}
				}
			}
		}
	}
	
	public static void Draw(SpriteRenderer s, float dt)
	{
		// While the bar is retracting and above y -200, easing and drawing stop, parking it until
		// YDestTurnBar is raised.
		if(PosTurnBar.y < -200 && YDestTurnBar <= -300)
		{
			return;
		}
		
		PosTurnBar.y = Mathf.Lerp(PosTurnBar.y,YDestTurnBar,dt*4);
		
		s.Insert2DSprite32(PosTurnBar,39);
		if(GameScript.CurrentSideBoardUnitSelected != CharacterDataScript.Side.Enemy)
		{
			s.Insert2DSprite32(PosTurnBar + new Vector3(172,68,0),42);
		}
		else
		{
			s.Insert2DSprite32(PosTurnBar + new Vector3(172,68,0),43);
		}	
		
		GameScript.AfficheDigit(s,PosTurnBar + new Vector3(168,128,0),GameScript.CurrentTurn,new Vector3(0.7f,0.8f,1.0f),new Color32(255,255,255,255),1);
		GameScript.AfficheDigit(s,PosTurnBar + new Vector3(224,130,0),GameScript.MaxTurn,new Vector3(0.8f,1.0f,1.0f),new Color32(255,255,255,255),1);
		
		AfficheTurnBarFaces(s,dt);
	}
}
