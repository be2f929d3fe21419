/*
 * Draws a 400 by 105 status panel for one board unit from values copied by GetData: name, HP over
 * max HP, level, AP and the AP cost of a move. Draw shows whatever GetData last copied, so the
 * numbers stay stale until GetData runs again. Before any call, the panel shows empty strings and
 * zeros.
 */
using UnityEngine;
using Dest.Math;

public class StatusNameWindowScript
{
  string Sname=string.Empty;
  string Sclass=string.Empty;

  int Hp;
  int Max_Hp;
  int Level;
  int Ap;
  int MaxAP;
  int MoveCostAp;

  /// <summary>
  /// cbi indexes GameScript.BoardUnit; it is turned into the character instance index, then into
  /// the character ID for the name lookups.
  /// </summary>
  public void GetData(int cbi)
  {
    int GCI=GameScript.BoardUnit[cbi].GameCharacterInstanceIndex;
    CharacterDataScript.CharacterID cid=GameScript.GameCharacters[GCI].ID;

    Sname=CharacterDataScript.GetName(cid);
    Sclass=CharacterDataScript.GetClassName(cid);
    Hp=GameScript.GameCharacters[GCI].HP;
    Max_Hp=GameScript.GameCharacters[GCI].MAX_HP;
    Level=GameScript.GameCharacters[GCI].LVL;

    Ap=GameScript.GameCharacters[GCI].AP;
    MaxAP=GameScript.GameCharacters[GCI].MAX_AP;
    MoveCostAp=GameScript.GameCharacters[GCI].MoveCostAP;
  }

  /// <summary>
  /// Every frame piece, icon and number is offset from Pos, so moving the panel only needs a
  /// different Pos.
  /// </summary>
  void BuildWindow(Vector3 Pos,SpriteRenderer s,float tx,float ty)
  {
    // Fenetre
    s.SetRenderingParametersIndex(0);
    s.Insert2DSprite32Custom(Pos,tx,ty,56);

    s.Insert2DSprite32Custom(Pos+new Vector3(-04f,+04f,0.0f),-1,ty,48);
    s.Insert2DSprite32Custom(Pos+new Vector3(tx-08f,+04f,0.0f),-1,ty,49);
    s.Insert2DSprite32Custom(Pos+new Vector3(04f,-04f,0.0f),tx,-1,50);
    s.Insert2DSprite32Custom(Pos+new Vector3(08f,ty-08,0.0f),tx,-1,51);

    s.Insert2DSprite32Custom(Pos+new Vector3(-02f,-02,0.0f),-1,-1,52);
    s.Insert2DSprite32Custom(Pos+new Vector3(tx-21f,-02,0.0f),-1,-1,53);
    s.Insert2DSprite32Custom(Pos+new Vector3(-02f,ty-17f,0.0f),-1,-1,54);
    s.Insert2DSprite32Custom(Pos+new Vector3(tx-17f,ty-17f,0.0f),-1,-1,55);

    // Nom
    s.SetRenderingParametersIndex(0);
    s.Insert2DFont32(0,Pos+new Vector3(024,20f,0.0f),
      new Vector3(1.0f,1.0f,1f),
      new Color32(64,32,32,160),Sname,
      FontStyle.Bold,false);

    // HP
    s.Insert2DSprite32(Pos+new Vector3(24,55f,0.0f),
      new Color32(64,150,32,160),74); // hp logo
    s.Insert2DSprite32(Pos+new Vector3(110,46f,0.0f),
      new Color32(64,150,32,160),67); // '/' logo 

    // Current HP is drawn at 110 at the larger scale, with max HP just right of it at 124 at a
    // smaller scale.
    GameScript.AfficheDigit(s,Pos+new Vector3(110f,68f,0f),
      Hp,new Vector3(0.5f,0.5f,1f),new Color32(64,32,32,160),2);

    GameScript.AfficheDigit(s,Pos+new Vector3(124f,68f,0f),
      Max_Hp,new Vector3(0.4f,0.4f,1f),new Color32(64,32,32,160),0);

    // LEVEL
    s.Insert2DSprite32(Pos+new Vector3(180,54f,0.0f),
      new Color32(64,32,32,160),76); // lvl logo

    GameScript.AfficheDigit(s,Pos+new Vector3(225f,69f,0f),
      Level,new Vector3(0.7f,0.7f,1f),new Color32(64,32,32,160),1);

    // AP
    s.Insert2DSprite32(Pos+new Vector3(26f,75f,0.0f),
      new Color32(64,32,32,160),68); // ap

    GameScript.AfficheDigit(s,Pos+new Vector3(72f,89f,0f),
      Ap,new Vector3(0.5f,0.5f,1f),new Color32(64,32,32,160),1);

    s.Insert2DSprite32(Pos+new Vector3(100f,76f,0.0f),
      new Color32(64,32,32,160),70); // '<' logo 
    s.Insert2DSprite32(Pos+new Vector3(100f,76f,0.0f)+new Vector3(070f,0f,0f),
      new Color32(64,32,32,160),71); // '<' logo 

    // The move cost is the only value drawn in red.
    GameScript.AfficheDigit(s,Pos+new Vector3(160f,89f,0f),
      MoveCostAp,new Vector3(0.5f,0.5f,1f),new Color32(200,0,0,160),1);

    s.SetRenderingParametersIndex(0);
  }

  public void Draw(Vector3 Pos,SpriteRenderer s,float dt)
  {
    BuildWindow(Pos,s,400f,105f);
  }
}
