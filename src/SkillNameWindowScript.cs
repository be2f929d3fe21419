/*
 * Shows a banner naming the attack being played. ShowAttackName places it off screen at x -600 and
 * targets x 48, while RemoveAttackName only moves the target back. Update eases toward the target
 * and redraws on every call, even off screen.
 */
using UnityEngine;
using Dest.Math;

public class SkillNameWindowScript
{
  public Vector3 Pos;
  public Vector3 Dest;
  /// <summary>
  /// Index into AttackDataScript.Attacks; CurrentAttackIndex instead indexes
  /// PHASE_play_attack.CurrentWXP.
  /// </summary>
  int CurrentAttack;
  int FaceID;
  int CadreSpr;
  int CurrentAttackIndex;

  void BuildWindow(SpriteRenderer s,float tx,float ty)
  {
    // The attack category, as an int, offsets the icon sprite from 97.
    int ia=(int)AttackDataScript.Attacks[CurrentAttack].Category;
    string Sname=AttackDataScript.Attacks[CurrentAttack].Name;

    // Fenetre
    s.SetRenderingParametersIndex(0);
    s.Insert2DSprite32Custom(Pos,tx,ty,65);

    s.Insert2DSprite32Custom(Pos+new Vector3(-04f,+04f,0.0f),-1,ty,57);
    s.Insert2DSprite32Custom(Pos+new Vector3(tx-08f,+04f,0.0f),-1,ty,58);
    s.Insert2DSprite32Custom(Pos+new Vector3(04f,-04f,0.0f),tx,-1,63);
    s.Insert2DSprite32Custom(Pos+new Vector3(04f,ty-08,0.0f),tx,-1,64);

    s.Insert2DSprite32Custom(Pos+new Vector3(-04f,-02,0.0f),-1,-1,59);
    s.Insert2DSprite32Custom(Pos+new Vector3(tx-34f,-02,0.0f),-1,-1,60);
    s.Insert2DSprite32Custom(Pos+new Vector3(-05f,ty-30f,0.0f),-1,-1,61);
    s.Insert2DSprite32Custom(Pos+new Vector3(tx-31f,ty-31f,0.0f),-1,-1,62);

    // Type d'attack logo
    s.Insert2DSprite32(Pos+new Vector3(006f,008f,0f),
      new Vector3(0.5f,0.5f,1f),new Color32(255,255,255,255),97+ia);

    // Nom atta
    s.Insert2DFont32(0,Pos+new Vector3(080,032f,0.0f),
      new Vector3(0.8f,0.9f,1f),
      new Color32(255,255,255,255),Sname,
      FontStyle.Bold,false);

    // XP
    s.Insert2DFont32(0,Pos+new Vector3(290,032f,0.0f),
      new Vector3(0.6f,0.45f,1f),
      new Color32(0,255,0,255),"WXP",
      FontStyle.Bold,true);

    // XP
    s.Insert2DFont32(0,Pos+new Vector3(290,046f,0.0f),
      new Vector3(0.6f,0.45f,1f),
      new Color32(0,255,0,255),"+"+PHASE_play_attack.CurrentWXP[CurrentAttackIndex].ToString(),
      FontStyle.Normal,true);
      

    // Cadre+Face char1
    s.SetRenderingParametersIndex(5);
    s.Insert2DSprite32(Pos+new Vector3(tx-38f,40f,0f),new Vector3(0.6f,0.6f,1f),
      CadreSpr);
    s.SetRenderingParametersIndex(7);
    s.Insert2DFace32(Pos+new Vector3(tx-38f,40f,0f),new Vector3(0.8f,0.8f,1f),
      new Color32(128,128,128,200),117,FaceID);
  }

  /// <summary>
  /// Reads AttackBuilderScript.IndexBoardUnit_from and PHASE_play_attack.CurrentAttackPlaying, so
  /// both must be set first. The face frame is sprite 81 for a friend and 82 for any other side.
  /// </summary>
  public void ShowAttackName(int n)
  {
    Pos=new Vector3(-600f,576f,1f);
    Dest=new Vector3(48f,576f,1f);

    // Get face
    CurrentAttack=n;
    FaceID=CharacterDataScript.GetFace(
      GameScript.GameCharacters[
        GameScript.BoardUnit[AttackBuilderScript.IndexBoardUnit_from].GameCharacterInstanceIndex].ID);

    // Get color cadre
    if(GameScript.GameCharacters[
        GameScript.BoardUnit[AttackBuilderScript.IndexBoardUnit_from].GameCharacterInstanceIndex].SIDE==
          CharacterDataScript.Side.Friend)
      CadreSpr=81;
    else CadreSpr=82;

    // Get data xp
    CurrentAttackIndex=PHASE_play_attack.CurrentAttackPlaying;
  }

  public void RemoveAttackName()
  {
    Dest=new Vector3(-600f,576f,1f);
  }

  public void Update(float dt,SpriteRenderer s)
  {
    // Eases by a dt*8 share of the remaining gap with no snap, so the banner approaches the target
    // without landing exactly on it.
    Pos=Vector3.Lerp(Pos,Dest,dt*8.0f);
    BuildWindow(s,410f,080f);
  }
}
