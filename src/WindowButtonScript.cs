/*
 * A clickable button. Each constructor stores it in GameScript.AllWindowButtons at the slot given
 * by the shared counter, then advances the counter. Update both detects a press and draws the
 * button, and the owner polls GetCliked, which reports each press once.
 */
using UnityEngine;
using Dest.Math;

public class WindowButtonScript
{
  // Animation
  float ButtonOverLight;
  string Label;

  // Index dans la table des battons
  int Index;

  // Statut du button. Ne peux pas etre utilise si Enabled=false
  bool Enabled;
  /// <summary>
  /// Displayed gates drawing and clicking; Enabled gates clicking and the highlight, and dims the
  /// colours.
  /// </summary>
  bool Displayed;
  bool MouseOver;
  /// <summary>
  /// Set by Update on a press and held until GetCliked reads it, or SetEnabled or SetDisplayed
  /// clears it.
  /// </summary>
  bool Clicked;
  Vector3 p=Vector3.zero;

  public WindowButtonScript(Vector3 pos,string s)
  {
    ButtonOverLight=0f;
    Label=s;
    GameScript.AllWindowButtons[GameScript.TotalWindowButton]=this;
    Index=GameScript.TotalWindowButton++;
    Enabled=true;
    Displayed=true;
    MouseOver=false;
    p=pos;
    // The input bit is latched, so a click that opened the window is not taken as a press here.
    TheJoyScript.JoyRebond|=TheJoyScript.JOY_A;
  }

  public WindowButtonScript(Vector3 pos,AllTextScript.TXT t)
  {
    Label=AllTextScript.Get(t);
    ButtonOverLight=0f;
    GameScript.AllWindowButtons[GameScript.TotalWindowButton]=this;
    Index=GameScript.TotalWindowButton++;
    Enabled=true;
    Displayed=true;
    MouseOver=false;
    p=pos;
    TheJoyScript.JoyRebond|=TheJoyScript.JOY_A;
  }

  public void SetLabel(AllTextScript.TXT t)
  {
    Label=AllTextScript.Get(t);
  }

  public void SetEnabled(bool n)
  { Enabled=n; Clicked=false; MouseOver=false; }

  public void SetDisplayed(bool n)
  { Displayed=n; Clicked=false; MouseOver=false; }

  public void SetPos(Vector3 pos)
  { p=pos; }

  public int GetIndex()
  { return Index; }

  public bool GetMouseOver()
  { return MouseOver; }

  public void Remove()
  {
    // The shared counter is not lowered, so these constructors do not reuse the freed slot.
    GameScript.AllWindowButtons[Index]=null;
  }

  public bool GetCliked()
  {
    if(Clicked) { Clicked=false; TheJoyScript.JoyRebond|=TheJoyScript.JOY_A; return true; }
    return false;
  }

  public void Update(float dt)
  {
    // MouseOver is set true on every call, so the highlight rises toward 1 while enabled and fades
    // while disabled.
    MouseOver=true;
    if(MouseOver && Enabled)
      ButtonOverLight=Mathf.Lerp(ButtonOverLight,1.0f,dt*8.0f);
    else
      ButtonOverLight=Mathf.Lerp(ButtonOverLight,0.0f,dt*8.0f);

    // A press counts when A is held and the mouse lies in a 130 by 50 box from p, and only for a
    // displayed, enabled button with no pending click.
    if(MouseOver)
    if(!Clicked && Enabled && Displayed)
    if((TheJoyScript.JoyButton&TheJoyScript.JOY_A)!=0)
    if(TheJoyScript.MousePosition.x>=p.x &&
      TheJoyScript.MousePosition.x<=(p.x+130f))
    if(TheJoyScript.MousePosition.y>=p.y && 
       TheJoyScript.MousePosition.y<=(p.y+50f))
    { Clicked=true; TheJoyScript.JoyRebond|=TheJoyScript.JOY_A; }

    if(Displayed)
    {
      SpriteRenderer s=GameController.SpriteOverlay;

      Color32 c1=new Color32(255,200,32,160);
      Color32 c2=new Color32(255,250,128,255);

      Color32 d1=new Color32(255,200,32,160);
      Color32 d2=new Color32(255,250,128,255);

      // Disabled buttons use the same colours at about half brightness.
      if(!Enabled)
      {
        c1=new Color32(127,100,16,160);
        c2=new Color32(127,125,64,255);
        d1=new Color32(127,100,16,160);
        d2=new Color32(127,125,64,255);
      }

      s.SetRenderingParametersIndex(0);
      s.Insert2DSprite32(p,new Vector3(0.8f,0.8f,1f),
        Color32.Lerp(c1,c2,ButtonOverLight),106);
      s.Insert2DFont32(0,p+new Vector3(65f,18f,0f),
        new Vector3(0.6f,0.7f,1f),
        Color32.Lerp(d1,d2,ButtonOverLight),Label,FontStyle.Bold,true);
    }
  }

}
