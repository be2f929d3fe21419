/*
 * Drives a slide-in command menu: Init parks the panel off screen at x -1024, then the caller sets
 * Enable and a destination through SetDestX. Run is called once per frame to ease the panel, draw
 * the buttons and poll the mouse. A pick is confirmed 0.25 s after the click, and the panel then
 * slides to -400. Run returns the chosen index once the panel is past -390, and -1 until then.
 */
using UnityEngine;

public class CommandWindowScript 
{
	string[] CommandList = null;
	bool[] CommandBool = null;
	float[] OffsetButton = null;
	int CurrentCommand;
	int Choix;

	Vector3 Pos;
	Vector3 Dest;
	public bool Enable = false;

	Vector3 OffsetBullet;

	SpriteRenderer s;
	float DelayCpt;

	public void Init (string[] Array, bool[] b,float y,SpriteRenderer sp)
	{
		CommandList = Array;
		CommandBool = b;

		OffsetButton = new float[CommandList.Length];
		for (int i=0;i<OffsetButton.Length;++i)
		{
			OffsetButton[i] = 0.0f;
		}

		CurrentCommand = -1;
		Pos = Dest = new Vector3(-1024.0f,y,1.0f);
		Enable = false;
		Choix = -1;

		OffsetBullet = new Vector3(116.0f,0.0f,0.0f);

		s = sp;
		DelayCpt = 0.1f;
	}

	public void SetDestX(float x)
	{
		Dest.x = x;
		if (x > 0)
		{
			GameController.PlayExtra2D(GameController.GCO.Sound_Fouit,0.5f,0.7f,0.25f);
		}
	}

	public int Run(float dt)
	{
		if (Enable == false) return -1;

		DelayCpt-=dt;
		if (DelayCpt <= 0.0f) DelayCpt = 0.0f;

		// Eases a fixed share of the remaining gap each frame; at dt 1/60 that is about 27% of the
		// distance per frame.
		Pos = Vector3.Lerp(Pos,Dest,dt * 16.0f);

		s.SetRenderingParametersIndex(0);
		s.Insert2DSprite32(Pos,47);

		int OldCC = CurrentCommand;

		if (Choix == -1)
		{
			for (int i=0;i<CommandList.Length;++i)
			{
				Vector3 cb = Pos + new Vector3(128.0f,16 + i * 44,0);

				// Each row's hit box spans x from Pos.x+32 to Pos.x+224 and y within 22 of
				// Pos.y+16+i*44, so row 1 covers Pos.y+38 to Pos.y+82. Adjacent rows share their
				// inclusive edges, and the later row wins because the loop keeps going.
				if (TheJoyScript.MousePosition.x >= cb.x-128+32 && TheJoyScript.MousePosition.x <= cb.x+128-32 && CommandBool[i] == true)
				if (TheJoyScript.MousePosition.y >= cb.y-24+2 && TheJoyScript.MousePosition.y <= cb.y+24-2)
				if ((TheJoyScript.JoyButton & TheJoyScript.JOY_A) != 0)
				{
					TheJoyScript.JoyRebond |= TheJoyScript.JOY_A;
					CurrentCommand = i;
					DelayCpt = 0.25f;
				}
			}
		}

		if (CurrentCommand != OldCC && CurrentCommand >= 0)
		if (CommandBool[CurrentCommand] == true)
		{
			GameController.PlayExtra2D(GameController.GCO.Sound_Change,0.5f,1.0f,0.0f);
			TheJoyScript.JoyRebond |= TheJoyScript.JOY_A;
		}

		for (int i=0;i<CommandList.Length;++i)
		{
			Vector3 cb = new Vector3(128.0f,16 + i * 44,0);
			byte a = 100;
			if (CommandBool[i] == true)
			{
				if (i == CurrentCommand)
				{
					OffsetButton[i] = Mathf.Lerp(OffsetButton[i],8.0f,dt*8.0f);

					cb.x += OffsetButton[i];
					s.Insert3DSprite32(Pos+cb,44);
					a = 240;
				}
				else
				{
					OffsetButton[i] = Mathf.Lerp(OffsetButton[i],0.0f,dt*8.0f);
					cb.x += OffsetButton[i];

					s.Insert3DSprite32(Pos+cb,45);
				}
			}
			else
			{
				s.Insert3DSprite32(Pos+cb,46);
				a = 48;
			}

			s.Insert2DFont32(0,Pos+cb-new Vector3(0.0f,8.0f,0.0f),new Vector3(0.6f,0.8f,1.0f),new Color32(255,255,255,a),CommandList[i],FontStyle.Bold,true);
		}

		// Waits for DelayCpt, which the click reset to 0.25 s, so the highlight can animate first.
		// It also confirms only while the panel's destination is on screen.
		if (Choix < 0)
		if (DelayCpt <= 0.0f)
		if (CurrentCommand >= 0)
		if (Dest.x >= 0.0f)
		{
			Choix = CurrentCommand;
			SetDestX(-400.0f);
			GameController.PlayExtra2D(GameController.GCO.Sound_ValidationShort,1.0f,1.0f,0.0f);
			TheJoyScript.JoyRebond |= TheJoyScript.JOY_A;
		}

		if (Choix >= 0)
		if (Pos.x <= -390.0f)
		{
			return Choix;
		}

		// Reached only while no choice is set, because a confirmed choice has already returned
		// above.
		if (Pos.x < -390.0f && Dest.x <= -390.0f)
		{
			Enable = false;
		}

		return -1;
	}
}
