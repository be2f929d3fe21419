/*
 * Runs the attack list window for the target chosen in PHASE_attack_select_target. Start slides
 * the window in, hides the MP/AP display, copies the attacker's AP into GridScript.WayPointLeftAP
 * and builds the list. Update runs the window: result 100 writes WayPointLeftAP back to the
 * character, and 1 or 2 send the window to x -800. Once its State drops below 0, Choix selects
 * either target selection, with the facing restored, or PHASE_play_attack.
 */
using UnityEngine;

public static class PHASE_attack_window
{
    /// <summary>
    /// -1 until the window returns 2; read only after the window has closed.
    /// </summary>
    static public int Choix;

    static public void Start()
    {
        GameScript.GamePhase = GameScript.GamePhaseMode.PHASE_attack_window;

        GameScript.InfoWindow[0].SetActiveCharacterIndex(-1, 0, 430);
        GameScript.InfoItemWindow.SetActiveItemIndex(-1, 1, 430, 0);
        GameScript.InfoWindow[1].SetActiveCharacterIndex(GameScript.BoardUnit[AttackBuilderScript.indexBoardUnit_to].GameCharacterInstanceIndex, 1, 430);

        HelpBarScript.Reset();
        HelpBarScript.SetHelpTitle(AllTextScript.TXT.ATTACK_SELECTION_MODE);
        HelpBarScript.AddHelp(HelpBarScript.Control.TOUCH_FINGER, AllTextScript.TXT.SELECT);
        HelpBarScript.AddHelp(HelpBarScript.Control.JOY_B, AllTextScript.TXT.BACK);

        GridScript.SetCursor(GridScript.CursorX, GridScript.CursorZ);

        GameScript.AttackWindow.Init(190f, GameController.SpriteOverlay);
        GameScript.AttackWindow.SetDestX(60f);

        // HiddenPos places the MP/AP display below the 720-pixel screen.
        GameScript.MpApPos = GameScript.HiddenPos;

        int indexcharacter = GameScript.BoardUnit[GameScript.CurrentBoardUnitSelected].GameCharacterInstanceIndex;
        // The AP value the window works with; it reaches the character only when Run returns 100.
        GridScript.WayPointLeftAP = GameScript.GameCharacters[indexcharacter].AP;

        AttackBuilderScript.BuildListAttack();
        Choix = -1;
    }

    static public void Update(float dt)
    {
        int result = GameScript.AttackWindow.Run(dt);
        // Then treated as 0, so this frame still moves the camera and draws the grid.
        if (result == 100)
        {
            int indexcharacter = GameScript.BoardUnit[GameScript.CurrentBoardUnitSelected].GameCharacterInstanceIndex;
            GameScript.GameCharacters[indexcharacter].AP = GridScript.WayPointLeftAP;
            result = 0;
        }

        if ((result == 1) || (result == 2))
        {
            if (result == 2)
                Choix = 1;

            GameScript.AttackWindow.SetDestX(-800f);
            GameScript.InfoWindow[1].SetActiveCharacterIndex(-1, 1, 430);
        }
        else
        {
            GameScript.MoveCameraGame(dt, true);

            GridScript.DrawGrid(dt);

            // A negative State means the window has finished closing.
            if (GameScript.AttackWindow.State < 0)
            {
                if (Choix < 0)
                {
                    GameScript.BoardUnit[GameScript.CurrentBoardUnitSelected].Orientation = AttackBuilderScript.OriginalOrientationFrom;
                    CharacterGameScript oo = GameScript.BoardUnit[GameScript.CurrentBoardUnitSelected].GameChara3D.GetComponent<CharacterGameScript>();
                    oo.GoOriente();

                    AttackBuilderScript.ResetAttackIndicators();

                    PHASE_attack_select_target.Start();
                }
                else
                {
                    AttackBuilderScript.ResetAttackIndicators();
                    PHASE_play_attack.Start(false);
                }
            }
        }
    }
}
