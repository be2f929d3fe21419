/*
 * Runs a sliding inventory window for the character of the selected board unit. Init builds the
 * Back button and two action buttons, SetDestX starts a slide in or out, and Run, called each
 * frame, advances a small state machine and then redraws. Clicking a row first sets CurrentChoice.
 * After a short delay, that choice is written to ItemBuilderScript.Current_IndexItemCarry, the
 * info window is filled, and PrepareTextButton relabels the action buttons for the item's type.
 * When Run returns 2, the chosen action and quantity are left in ItemBuilderScript.
 */
using UnityEngine;
using Dest.Math;

public class ItemsWindowScript
{
  SpriteRenderer s;
  Vector3 Pos;
  Vector3 Dest;
  public bool Enable;
  /// <summary>
  /// Countdown in seconds that spaces out selection steps; Run clamps it at zero, and each change
  /// of CurrentChoice resets it to 0.1.
  /// </summary>
  float DelayCpt;
  /// <summary>
  /// -1 is off screen and not drawn, 0 is sliding in, 1 is sliding out, and 2 is open and reading
  /// input.
  /// </summary>
  public int State;
  float TxWin;
  float TyWin;
  WindowButtonScript ButtonBack;
  public int CurrentChoice=-1;
  /// <summary>
  /// Row pressed during the latest BuildWindow, or -1; in mouse mode BuildWindow clears it before
  /// redrawing the rows.
  /// </summary>
  int MouseOverOnChoice=-1;
  /// <summary>
  /// The action each ButtonAction entry triggers, set by PrepareTextButton and read by Run on a
  /// click.
  /// </summary>
  ItemBuilderScript.Action[] ActionButton=new ItemBuilderScript.Action[2];
  WindowButtonScript[] ButtonAction=new WindowButtonScript[2];

  // Index du perso concerné par la fenetre
  int gamecharacterindex=-1;

  /// <summary>
  /// Sets up both action buttons for the carried item; an unlisted type, or no carried item, falls
  /// back to case 0, the USE/GIVE pair.
  /// </summary>
  void PrepareTextButton()
  {
    // Determine l'action...
    int ItemType=0;
    if(ItemBuilderScript.Current_IndexItemCarry>=0)
    {
      ItemDataScript.Type t=ItemDataScript.GetType(
        GameScript.GameCharacters[gamecharacterindex].CarryItemsID
          [ItemBuilderScript.Current_IndexItemCarry]);
      if(t==ItemDataScript.Type.Item) ItemType=0;
      if(t==ItemDataScript.Type.Accessory) ItemType=1;
      if(t==ItemDataScript.Type.Gold) ItemType=2;
      if(t==ItemDataScript.Type.Weapon) ItemType=3;
    }

    switch(ItemType)
    {
      case 0: // Objet
        ActionButton[0]=ItemBuilderScript.Action.USE;
        ActionButton[1]=ItemBuilderScript.Action.GIVE;
        ButtonAction[0].SetLabel(AllTextScript.TXT.USE);
        ButtonAction[1].SetLabel(AllTextScript.TXT.GIVE);
        ButtonAction[0].SetEnabled(true); ButtonAction[1].SetEnabled(true);
        ButtonAction[0].SetDisplayed(true); ButtonAction[1].SetDisplayed(true);
      break;

      case 1: // Accessory
        ActionButton[0]=ItemBuilderScript.Action.USE;
        ActionButton[1]=ItemBuilderScript.Action.GIVE;
        ButtonAction[0].SetLabel(AllTextScript.TXT.USE);
        ButtonAction[1].SetLabel(AllTextScript.TXT.GIVE);
        ButtonAction[0].SetEnabled(false); ButtonAction[1].SetEnabled(true);
        ButtonAction[0].SetDisplayed(true); ButtonAction[1].SetDisplayed(true);
      break;

      case 2: // Gold
        ActionButton[0]=ItemBuilderScript.Action.GIVEx5;
        ActionButton[1]=ItemBuilderScript.Action.GIVEx10;
        ButtonAction[0].SetLabel(AllTextScript.TXT.GIVEx5);
        ButtonAction[1].SetLabel(AllTextScript.TXT.GIVEx10);
        ButtonAction[0].SetEnabled(false); ButtonAction[1].SetEnabled(false);
        ButtonAction[0].SetDisplayed(true); ButtonAction[1].SetDisplayed(true);

        int TotalHowMany=GameScript.GameCharacters[gamecharacterindex].
          CarryItemsNB[ItemBuilderScript.Current_IndexItemCarry];
        // Gold gives fixed amounts, so each button needs a large enough stack: with 7 gold, GIVE
        // x5 is enabled and GIVE x10 stays disabled.
        if(TotalHowMany>=5) ButtonAction[0].SetEnabled(true);
        if(TotalHowMany>=10) ButtonAction[1].SetEnabled(true);

      break;

      case 3: // Weapon
        ActionButton[0]=ItemBuilderScript.Action.EQUIP;
        ActionButton[1]=ItemBuilderScript.Action.GIVE;
        ButtonAction[0].SetLabel(AllTextScript.TXT.EQUIP);
        ButtonAction[1].SetLabel(AllTextScript.TXT.GIVE);
        ButtonAction[0].SetEnabled(true); ButtonAction[1].SetEnabled(true);
        ButtonAction[0].SetDisplayed(true); ButtonAction[1].SetDisplayed(true);

        // Equipping the weapon the character already holds is disabled.
        if(GameScript.GameCharacters[gamecharacterindex].CurrentWeaponIndex==
          ItemBuilderScript.Current_IndexItemCarry)
          ButtonAction[0].SetEnabled(false);

      break;

    }
  }

  public void Init(float y, SpriteRenderer sp)
  {
    Pos=Dest=new Vector3(-1024,y,1.0f);
    s=sp;
    DelayCpt=0.1f;
    State=-1;
    TxWin=600f; TyWin=400;

    ButtonBack=new WindowButtonScript(Vector3.zero,AllTextScript.TXT.BACK);

    // L'index du perso puisqu'il ne change pas 
    // pendant le dspl de cette fenetre...
    gamecharacterindex=GameScript.BoardUnit
      [GameScript.CurrentBoardUnitSelected].GameCharacterInstanceIndex;

    // Buttons d'action
    for(int n=0;n<=1;n++)
    {
      // Both action buttons start hidden and disabled until PrepareTextButton shows them.
      ButtonAction[n]=new WindowButtonScript(Vector3.zero,"");
      ButtonAction[n].SetDisplayed(false);
      ButtonAction[n].SetEnabled(false);
    }

    MouseOverOnChoice=-1;
    CurrentChoice=-1;
  }

  /// <summary>
  /// A positive x slides the window in (state 0) with a sound; any other x slides it out (state 1).
  /// Init must run first, because state 2 reads the buttons Init creates.
  /// </summary>
  public void SetDestX(float x)
  {
    Dest.x=x;
    State=1;
    if(x>0.0f)
    {
      GameController.PlayExtra2D(GameController.GCO.Sound_Fouit,0.5f,0.7f,0.25f);
      State=0;
    }
  }

  /// <summary>
  /// Recomputes the character index from the selected board unit. A row is valid when the waypoint
  /// AP left covers the item's AP cost, at least one is carried, and the character is alive or the
  /// item is usable when dead; at HP 0 with an item not usable when dead, it is false.
  /// </summary>
  bool IsValidForSelection(int n)
  {
    int gci=GameScript.BoardUnit
      [GameScript.CurrentBoardUnitSelected].GameCharacterInstanceIndex;

    ItemDataScript.ItemID ii=GameScript.GameCharacters[gci].CarryItemsID[n];
    int nb=GameScript.GameCharacters[gci].CarryItemsNB[n];
    int apneed=ItemDataScript.GetApNeeded(ii);

    bool DeadOrAlive=true;
    if(GameScript.GameCharacters[gci].HP<=0)
      if(!ItemDataScript.GetCanBeUsedWhenDead(ii)) DeadOrAlive=false;

    if(GridScript.WayPointLeftAP>=apneed && nb>0 && DeadOrAlive)
      return true;
    return false;
  }

  /// <summary>
  /// Draws row n (icon, name, AP cost, range and count) and, in mouse mode, records an A press
  /// inside the row's tx by 60 hit box.
  /// </summary>
  void DisplayItem(int n,float tx)
  {
    ItemDataScript.ItemID id=GameScript.GameCharacters[gamecharacterindex].CarryItemsID[n];
    string sname=ItemDataScript.GetName(id);

    int apneed=ItemDataScript.GetApNeeded(id);
    int ItemRange=ItemDataScript.GetRange(id);

    int nb=GameScript.GameCharacters[gamecharacterindex].CarryItemsNB[n];

    // Highlight or equip
    bool Sel=false;
    // The highlighted row is either the clicked choice while still valid, or the committed
    // Current_IndexItemCarry even if no longer valid.
    if((n==CurrentChoice && IsValidForSelection(n)) ||
       (n==ItemBuilderScript.Current_IndexItemCarry)) Sel=true;

    Vector3 p=Pos;
    p+=new Vector3(20f,20f,0f);
    // Rows are 60 apart after a 20,20 inset, so row 2 starts 140 below Pos; rows skipped in
    // BuildWindow still keep their slot.
    p+=new Vector3(0f,60*n,0f);

    Color32 color=new Color32(255,255,255,255);
    Color32 color2=new Color32(64,32,32,160);
    if(Sel) 
    { color=new Color32(255,32,32,255); color2=new Color32(255,32,32,160); }

    bool CanBeSelected=true;
    // Rows failing IsValidForSelection are drawn at alpha 60 and cannot be picked by the mouse.
    if(!IsValidForSelection(n))
    {
      color.a=60; color2.a=60;
      CanBeSelected=false;
    }

    Vector3 p2=Vector3.zero;
    if(Sel) p2.x=8f;

    // Picto
    s.SetRenderingParametersIndex(1);
    s.Insert2DFace32(p+new Vector3(30f,30f,0f)+p2,new Vector3(0.6f,0.6f,1f),
      color,118,ItemDataScript.GetImage(id));

    // Nom texte
    s.SetRenderingParametersIndex(0);
    s.Insert2DFont32(0,p+new Vector3(60f,20f,0f)+p2,
      new Vector3(0.8f,0.9f,1f),color2,sname,FontStyle.Bold,false);

    GameScript.AfficheDigit(s,p+new Vector3(370f,40f,0f),apneed,
      new Vector3(0.8f,0.9f,1f),color2,1);

    GameScript.AfficheDigit(s,p+new Vector3(450f,40f,0f),ItemRange,
      new Vector3(0.8f,0.9f,1f),color2,1);

    GameScript.AfficheDigit(s,p+new Vector3(530f,40f,0f),nb,
      new Vector3(0.5f,0.9f,1f),color2,1);


    // Detection de souris dessus
    if(GameController.DataOption.ControlMode==0)  // Souris
    if((TheJoyScript.JoyButton&TheJoyScript.JOY_A)!=0)
    if(TheJoyScript.MousePosition.x>=p.x &&
      TheJoyScript.MousePosition.x<=(p.x+tx) &&
      CanBeSelected)
    if(TheJoyScript.MousePosition.y>=p.y && 
       TheJoyScript.MousePosition.y<=(p.y+60f))
    { MouseOverOnChoice=n; TheJoyScript.JoyRebond|=TheJoyScript.JOY_A; }
  }

  /// <summary>
  /// Draws everything at the current Pos, so the window follows the slide. Rows with a negative
  /// count are skipped, while a count of zero is still drawn, dimmed by IsValidForSelection.
  /// </summary>
  void BuildWindow(float tx,float ty)
  {
    s.SetRenderingParametersIndex(0);
    s.Insert2DSprite32Custom(Pos,tx,ty,56);

    s.SetRenderingParametersIndex(3);

    // Half ligne entre items
    s.Insert2DBox(Pos+new Vector3(349f,4f,0f),3.0f,ty-12f,
      new Color(0f,0f,0f,0.5f));
    s.Insert2DBox(Pos+new Vector3(360f,0f,0f),60.0f,ty,
      new Color(0f,0f,0f,0.1f));

    s.Insert2DBox(Pos+new Vector3(429f,4f,0f),3.0f,ty-20f,
      new Color(0f,0f,0f,0.5f));
    s.Insert2DBox(Pos+new Vector3(440f,0f,0f),60.0f,ty,
      new Color(0f,0f,0f,0.1f));

    s.Insert2DBox(Pos+new Vector3(509f,4f,0f),3.0f,ty-20f,
      new Color(0f,0f,0f,0.5f));
    s.Insert2DBox(Pos+new Vector3(520f,0f,0f),60.0f,ty,
      new Color(0f,0f,0f,0.1f));

    s.SetRenderingParametersIndex(0);
    s.Insert2DSprite32Custom(Pos+new Vector3(-04f,+04f,0.0f),-1,ty,48);
    s.Insert2DSprite32Custom(Pos+new Vector3(tx-08f,+04f,0.0f),-1,ty,49);
    s.Insert2DSprite32Custom(Pos+new Vector3(04f,-04f,0.0f),tx,-1,50);
    s.Insert2DSprite32Custom(Pos+new Vector3(08f,ty-08,0.0f),tx,-1,51);

    s.Insert2DSprite32Custom(Pos+new Vector3(-02f,-02,0.0f),-1,-1,52);
    s.Insert2DSprite32Custom(Pos+new Vector3(tx-21f,-02,0.0f),-1,-1,53);
    s.Insert2DSprite32Custom(Pos+new Vector3(-02f,ty-17f,0.0f),-1,-1,54);
    s.Insert2DSprite32Custom(Pos+new Vector3(tx-17f,ty-17f,0.0f),-1,-1,55);

   // Cache moi
   s.Insert2DSprite32Custom(Pos+new Vector3(-06,-090f,0.0f),tx+16f,-1,107);

   // Pas de mouse over en Souris
   if(GameController.DataOption.ControlMode==0)
     MouseOverOnChoice=-1;

    // Aff chaque objet
    for(int n=0;n<GameScript.GameCharacters[gamecharacterindex].CarryItemsID.Length;
      n++)
    {
      if(GameScript.GameCharacters[gamecharacterindex].CarryItemsNB[n]>=0)
        DisplayItem(n,tx);
    }

    // Exit buton
    if(ButtonBack!=null)
      ButtonBack.SetPos(Pos+new Vector3(tx-150f,ty-020f,0.0f));

    // Action buttons sit under the info item window, 280 apart, and are placed only once an item
    // is committed.
    Vector3 p=GameScript.InfoItemWindow.Pos+new Vector3(20f,210f,0f);
    if(ItemBuilderScript.Current_IndexItemCarry>=0)
    for(int n=0;n<=1;n++)
    {
      if(ButtonAction[n]!=null)
        ButtonAction[n].SetPos(p);

      p+=new Vector3(280f,0f,0f);
    }

  }

  void RunJoy(float dt)
  {
  }

  // Retourne -1 si rien, 1 si close win, 2 si ACtion object
  public int Run(float dt)
  {
    int jr=-1;
    DelayCpt-=dt;
    if(DelayCpt<=0.0f) DelayCpt=0.0f;

    switch(State)
    {
      case -1: return jr;  // hors ecran
      case 0: // apparition
        // Each frame covers a dt*16 share of the remaining distance, about 27% at dt 1/60, then
        // snaps within 2 units; opening clears any stale press.
        Pos=Vector3.Lerp(Pos,Dest,dt*16.0f);
        if(Vector3.Distance(Pos,Dest)<2.0f)
        { Pos=Dest; State=2; MouseOverOnChoice=-1; }
      break;

      case 1: // retrait
        Pos=Vector3.Lerp(Pos,Dest,dt*16.0f);
        if(Vector3.Distance(Pos,Dest)<2.0f)
        {
          Pos=Dest;
          State=-1;
          // Once the window is fully out, the buttons leave the global table and are dropped, so
          // Init is needed before showing it again.
          ButtonBack.Remove(); ButtonBack=null;

          for(int n=0;n<=1;n++)
          {
            if(ButtonAction[n]!=null) { ButtonAction[n].Remove(); ButtonAction[n]=null; }
          }

        }
      break;

      case 2: // Active
        RunJoy(dt);

        // Selection takes two steps: a new row first becomes CurrentChoice and restarts the 0.1 s
        // delay, and the else branch commits it on a later frame with no new row.
        if(MouseOverOnChoice!=CurrentChoice &&
          DelayCpt<=0.0f && MouseOverOnChoice>=0)
        {
          CurrentChoice=MouseOverOnChoice;
          if(CurrentChoice>=0)
            GameController.PlayExtra2D(GameController.GCO.Sound_Change,
              0.5f,1.0f,0.0f);
          DelayCpt=0.1f;
        }

        // On rempli la fenetre de status contenant 
        // l'object..., et on prepare les boutons associes
        else if(CurrentChoice>=0 && DelayCpt<=0.0f &&
          CurrentChoice!=ItemBuilderScript.Current_IndexItemCarry)
        {
          // PrepareTextButton reads Current_IndexItemCarry, so this assignment must come before
          // it.
          ItemBuilderScript.Current_IndexItemCarry=CurrentChoice;
          GameController.PlayExtra2D(GameController.GCO.Sound_ValidationShort,
            1.0f,1.0f,0.0f);

          GameScript.InfoItemWindow.SetActiveItemIndex(CurrentChoice,1,250f,1);

          PrepareTextButton();
        }

        // Validation de close
        bool Result=false;
        // Because of the else below, closing wins over an action clicked in the same frame.
        if((TheJoyScript.JoyButton&TheJoyScript.JOY_B)!=0) Result=true; // Start/Escape
        if(ButtonBack.GetCliked()) Result=true;

        // ACtion sur un objet ?
        int ActiveAction=-1;
        if(ButtonAction[0].GetCliked()) ActiveAction=0;
        // Both buttons are polled so each pending click is consumed; if both were clicked, button
        // 1 wins.
        if(ButtonAction[1].GetCliked()) ActiveAction=1;

        // Cancel
        if(Result)
        {
          TheJoyScript.JoyRebond|=TheJoyScript.JOY_B;
          TheJoyScript.JoyRebond|=TheJoyScript.JOY_A;
          GameController.PlayExtra2D(GameController.GCO.Sound_Back,
            0.5f,1.0f,0.0f);
          jr=1;
        }

        // Apply object ?
        else if(ActiveAction>=0)
        {
          TheJoyScript.JoyRebond|=TheJoyScript.JOY_A;
          TheJoyScript.JoyRebond|=TheJoyScript.JOY_START;
          // The quantity is 1 by default, or 5 or 10 for the gold gifts.
          ItemBuilderScript.Current_ItemAction=ActionButton[ActiveAction];
          ItemBuilderScript.Current_ItemCarryNb=1;
          if(ItemBuilderScript.Current_ItemAction==
            ItemBuilderScript.Action.GIVEx10)
            ItemBuilderScript.Current_ItemCarryNb=10;
          if(ItemBuilderScript.Current_ItemAction==
            ItemBuilderScript.Action.GIVEx5)
            ItemBuilderScript.Current_ItemCarryNb=5;
          
          GameController.PlayExtra2D(GameController.GCO.Sound_ValidationShort,
            1.0f,1.0f,0.0f);
          jr=2;
        }

      break;
    }

    // Le bonheur en vrai
    BuildWindow(TxWin,TyWin); // Evolution avec le temps...

    // Et bon retour a la case depart
    return jr;
  }
}
