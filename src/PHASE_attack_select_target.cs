/*
 * Lets the player choose an enemy unit to attack. Start marks cells in range in the unit's facing
 * direction and the two beside it, sets up the help bar, and arms a 3-second return if nothing was
 * found. Update reads the cell under the grid cursor each frame: a fully lit cell holding a unit
 * of another side becomes the target, turning the attacker toward it and showing its info window
 * and silhouette. Pressing A with a target opens PHASE_attack_window; B or the timeout restores
 * the facing and returns to PHASE_command_window.
 */
using UnityEngine;

public static class PHASE_attack_select_target
{
    /// <summary>
    /// Board-unit index of the chosen target, or -1 when there is none.
    /// </summary>
    public static int indexboardselected;

    /// <summary>
    /// Facing at Start; it is restored when the cursor leaves a target.
    /// </summary>
    static int OriginalOrientation;

    static float CptF;

    /// <summary>
    /// -1 means disabled; a positive value counts down, and reaching 0 exits as B does.
    /// </summary>
    static float AutoExitCpt;

    
    static public void Start()
    {
        GameScript.DisableAllSilhouette();

        GameScript.GamePhase = GameScript.GamePhaseMode.PHASE_attack_select_target;

        GameScript.InfoWindow[0].SetActiveCharacterIndex(-1, 0, 430);
        GameScript.InfoItemWindow.SetActiveItemIndex(-1, 1, 430, 0);

        GridScript.SetCursor(GameScript.BoardUnit[GameScript.CurrentBoardUnitSelected].XCase, GameScript.BoardUnit[GameScript.CurrentBoardUnitSelected].ZCase);
        GridScript.ResetGrid(70);

        GridScript.SetGridSelectColor(new Color32(255, 0, 0, 200), new Color32(255, 255, 160, 255), new Color32(255, 160, 128, 240), false);

        AttackBuilderScript.CalculMaximumRange(GameScript.CurrentBoardUnitSelected);
        OriginalOrientation = GameScript.BoardUnit[GameScript.CurrentBoardUnitSelected].Orientation;
        AttackBuilderScript.OriginalOrientationFrom = OriginalOrientation;
        AttackBuilderScript.indexBoardUnit_to = -1;
        bool foundattacks = false;
        // Orientations wrap with & 3, so facing 0 scans directions 3, 0 and 1; the direction
        // behind is not scanned. Because |= does not short-circuit, all three calls run and mark
        // their cells, and foundattacks is true if any call returned true.
        foundattacks |= GridScript.GetTargetAttackGrid(GameScript.BoardUnit[GameScript.CurrentBoardUnitSelected].XCase, GameScript.BoardUnit[GameScript.CurrentBoardUnitSelected].ZCase, ((OriginalOrientation - 1) & 3), AttackBuilderScript.MaximumRange, GameScript.CurrentSideBoardUnitSelected);
        foundattacks |= GridScript.GetTargetAttackGrid(GameScript.BoardUnit[GameScript.CurrentBoardUnitSelected].XCase, GameScript.BoardUnit[GameScript.CurrentBoardUnitSelected].ZCase, OriginalOrientation, AttackBuilderScript.MaximumRange, GameScript.CurrentSideBoardUnitSelected);
        foundattacks |= GridScript.GetTargetAttackGrid(GameScript.BoardUnit[GameScript.CurrentBoardUnitSelected].XCase, GameScript.BoardUnit[GameScript.CurrentBoardUnitSelected].ZCase, ((OriginalOrientation + 1) & 3), AttackBuilderScript.MaximumRange, GameScript.CurrentSideBoardUnitSelected);

        HelpBarScript.Reset();
        HelpBarScript.SetHelpTitle(AllTextScript.TXT.TARGET_SELECTION_MODE);
        HelpBarScript.AddHelp(HelpBarScript.Control.JOY_DIR_ALL, AllTextScript.TXT.CAMERA);
        HelpBarScript.AddHelp(HelpBarScript.Control.TOUCH_FINGER, AllTextScript.TXT.SELECT);
        HelpBarScript.AddHelp(HelpBarScript.Control.JOY_B, AllTextScript.TXT.BACK);

        indexboardselected = -1;

        CptF = 0f;

        AutoExitCpt = -1f;

        // With no target in range, AutoExitCpt = 3 sends Update back to the command window after
        // about 3 s unless B is pressed first.
        if (foundattacks==false)
        {
            MessageScript.MessageText(GameScript.CurrentBoardUnitSelected, AllTextScript.TXT.NO_TARGET_IN_RANGE, new Color32(255, 255, 0, 255), new Color32(255, 0, 0, 255));
            GameController.PlayExtra2D(GameController.GCO.Sound_Bad);

            AutoExitCpt = 3f;
        }
    }

    static public void Update(float dt)
    {
        GameScript.MoveCameraGame(dt, true);
        GridScript.DrawGrid(dt);

        // JOY_A goes into JoyRebond so this press is not handled again. With no target yet, a
        // ray-cast selection is tried, the target is checked again, and if set the attack window
        // takes over and the rest of this frame is skipped.
        if ((TheJoyScript.JoyButton & TheJoyScript.JOY_A) != 0)
        {
            TheJoyScript.JoyRebond |= TheJoyScript.JOY_A;

            if (indexboardselected<0)
            {
                GridScript.RayCastGridSelection();
            }

            if (indexboardselected >= 0)
            {
                AttackBuilderScript.SetTarget(GameScript.CurrentBoardUnitSelected, indexboardselected);
                PHASE_attack_window.Start();
                return;
            }
        }


        // The countdown stops at exactly 0 so the equality test below triggers; -1 never counts
        // down.
        if (AutoExitCpt>0f)
        {
            AutoExitCpt -= dt;
            if (AutoExitCpt<0f)
                AutoExitCpt = 0f;
        }

        // The facing comes from AttackBuilderScript.OriginalOrientationFrom, which Start set.
        if (((TheJoyScript.JoyButton & TheJoyScript.JOY_B) != 0) || (AutoExitCpt==0f))
        {
            GameScript.DisableAllSilhouette();

            GameScript.InfoWindow[1].SetActiveCharacterIndex(-1, 1, 430);
            GameScript.InfoWindow[0].SetActiveCharacterIndex(-1, 0, 430);

            GameScript.BoardUnit[GameScript.CurrentBoardUnitSelected].Orientation = AttackBuilderScript.OriginalOrientationFrom;
            CharacterGameScript oo = GameScript.BoardUnit[GameScript.CurrentBoardUnitSelected].GameChara3D.GetComponent<CharacterGameScript>();
            oo.GoOriente();

            TheJoyScript.JoyRebond |= TheJoyScript.JOY_B;
            PHASE_command_window.Start();

            GameController.PlayExtra2D(GameController.GCO.Sound_Back, 0.5f);

            AttackBuilderScript.ResetAttackIndicators();
            return;
        }

        // Only a cell lit at 0xFF or more and not using the alternate colour yields a candidate;
        // Occupied holds its board-unit index, and a negative value means no candidate.
        int t_indexboardselected = -1;

        if (GridScript.CurrentGrid[GridScript.CursorX, GridScript.CursorZ].LineIntensity>=0xFF)
        {
            if(GridScript.CurrentGrid[GridScript.CursorX, GridScript.CursorZ].UseAlternateSelectColor==false)
                t_indexboardselected = GridScript.CurrentGrid[GridScript.CursorX, GridScript.CursorZ].Occupied;
        }

        if (t_indexboardselected>=0)
        {
            // A unit on the selecting side is not a target; setting the candidate to -1 lets the
            // block below clear any previous selection.
            if (GameScript.GameCharacters[GameScript.BoardUnit[t_indexboardselected].GameCharacterInstanceIndex].SIDE != GameScript.CurrentSideBoardUnitSelected)
            {
                // This runs only when the target changes, so the sound, silhouette and turn happen
                // once per target. The help bar is rebuilt without the camera line.
                if (t_indexboardselected != indexboardselected)
                {
                    indexboardselected = t_indexboardselected;

                    GameScript.InfoWindow[1].SetActiveCharacterIndex(GameScript.BoardUnit[indexboardselected].GameCharacterInstanceIndex, 1, 430);

                    GameScript.DisableAllSilhouette();
                    GameScript.EnableSilhouette(indexboardselected, new Color(1f, 0, 0, 0.9f));
                    if (GameScript.InfoWindow[0].IsThisCharacterIndexActive(GameScript.BoardUnit[GameScript.CurrentBoardUnitSelected].GameCharacterInstanceIndex) == false)
                        GameScript.InfoWindow[0].SetActiveCharacterIndex(GameScript.BoardUnit[GameScript.CurrentBoardUnitSelected].GameCharacterInstanceIndex, 0, 430);

                    int lorientation = GridScript.GetOrientation(GameScript.BoardUnit[GameScript.CurrentBoardUnitSelected].XCase, GameScript.BoardUnit[GameScript.CurrentBoardUnitSelected].ZCase,
                                                                 GameScript.BoardUnit[indexboardselected].XCase, GameScript.BoardUnit[indexboardselected].ZCase);
                    GameScript.BoardUnit[GameScript.CurrentBoardUnitSelected].Orientation = lorientation;
                    CharacterGameScript oo = GameScript.BoardUnit[GameScript.CurrentBoardUnitSelected].GameChara3D.GetComponent<CharacterGameScript>();
                    oo.GoOriente();

                    AttackBuilderScript.SetAttackIndicators(GameScript.CurrentBoardUnitSelected, indexboardselected);
                    GameController.PlayExtra2D(GameController.GCO.Sound_Flash);

                    HelpBarScript.Reset();
                    HelpBarScript.SetHelpTitle(AllTextScript.TXT.TARGET_SELECTION_MODE);
                    HelpBarScript.AddHelp(HelpBarScript.Control.TOUCH_FINGER, AllTextScript.TXT.SELECT);
                    HelpBarScript.AddHelp(HelpBarScript.Control.JOY_B, AllTextScript.TXT.BACK);
                }
            }
            else
            {
                t_indexboardselected = -1;
            }
        }

        // A sprite pulses while a target is under the cursor: 200 + 55·sin(4·CptF) stays within
        // 145 to 255, so the byte cast cannot overflow, and it repeats about every 1.57 s.
        if (t_indexboardselected >= 0)
        {
            CptF += dt;

            SpriteRenderer sp = GameController.SpriteOverlay;
            sp.SetRenderingParametersIndex(7);
            byte c = (byte)(200 + 55f * (Mathf.Sin(CptF * 4f)));
            sp.Insert2DSprite32(new Vector3(384 + 256, 360 + 190, 1), new Vector3(0.75f, 0.8f, 1), new Color32(c, c, c, 255), 78);
        }

        // The cursor left a target, so windows, facing, indicators and silhouettes return to their
        // state before the selection.
        if ((t_indexboardselected<0) && (indexboardselected>=0))
        {
            GameScript.InfoWindow[1].SetActiveCharacterIndex(-1, 1, 430);
            GameScript.InfoWindow[0].SetActiveCharacterIndex(-1, 0, 430);
            indexboardselected = -1;

            GameScript.BoardUnit[GameScript.CurrentBoardUnitSelected].Orientation = OriginalOrientation;
            CharacterGameScript oo = GameScript.BoardUnit[GameScript.CurrentBoardUnitSelected].GameChara3D.GetComponent<CharacterGameScript>();
            oo.GoOriente();

            AttackBuilderScript.ResetAttackIndicators();

            GameScript.DisableAllSilhouette();
        }
    }
}
