/*
 * Keeps a short static list of control hints and draws them as a bar along the top of the screen.
 * Reset clears the list, the title and the virtual buttons. SetHelpTitle and AddHelp then fill it
 * with localized strings. Draw takes a sprite renderer and draws the bar, the title and
 * right-aligned icon-plus-text entries. It also registers a virtual button with TheJoyScript for
 * entries tied to a pad button or touch, so the bar doubles as touch input.
 */
using UnityEngine;

public static class HelpBarScript
{
    public enum Control 
    {
        NONE = 0,
        JOY_A,
        JOY_B,
        JOY_X,
        JOY_Y,
        JOY_SELECT,
        JOY_START,
        KEY_ESC,
        MOUSE_LEFT,
        MOUSE_RIGHT,
        MOUSE_CENTER,
        JOY_DIR_ALL,
        TOUCH_FINGER,
    }
    private struct Help
    {
       public Control control;
        public string text;
       public bool hidden;
    }

    /// <summary>
    /// Fixed capacity of eight entries; AddHelp silently drops any beyond that, and only the first
    /// NbHelp slots are read.
    /// </summary>
    private static Help[] HelpList = new Help[8];
    private static int NbHelp = 0;

    private static string HelpTitle = null;

    public static void Reset()
    {
        for(int i=0;i<HelpList.Length;i++)
        {
            HelpList[i].control = Control.NONE;
        }
        // Setting the count to zero is what empties the list; old texts stay in the array until
        // later AddHelp calls overwrite them.
        NbHelp = 0;
        HelpTitle = null;
        TheJoyScript.ResetVButton();

    }
    public static void SetHelpTitle(AllTextScript.TXT t)
    {
        HelpTitle = AllTextScript.Get(t);
    }
    /// <summary>
    /// A hidden entry takes a slot and can still register a virtual button in Draw, but gets no
    /// icon, no text and no width in the bar.
    /// </summary>
    public static void AddHelp(Control c, AllTextScript.TXT t,bool hidden=false)
    {
        if(NbHelp<HelpList.Length)
        {
            HelpList[NbHelp].control = c;
            HelpList[NbHelp].text = AllTextScript.Get(t);
            HelpList[NbHelp].hidden = hidden;
            NbHelp++;
        }
    }

    public static void Draw(SpriteRenderer s,float dt)
    {
        // Without a title the whole bar is skipped, including the entries and their virtual
        // buttons.
        if (HelpTitle == null) return;

        s.SetRenderingParametersIndex(0);
        s.Insert2DSprite32(new Vector3(-10, 670, 1.0f), 38);

        if (HelpTitle != null)
            s.Insert2DFont32(0, new Vector3(50, 692, 1.0f), new Vector3(0.8f, 0.8f, 1.0f), new Color32(255, 255, 255, 240), HelpTitle, FontStyle.Bold, false);

        if (NbHelp == 0) return;

        // Entries are right-aligned: start at x 1260 and step left by each visible entry's width,
        // 72 plus the letter width per character. With width 16, entries OK and Back give 1260 -
        // 104 - 136 = 1020. The drawing loop then advances by 32 + 16 * length + 40, the same
        // width, so the last text ends near 1260.
        Vector3 pos = new Vector3(1260, 697, 1.0f);

        float width_letter = 16.0f;
        if (GameController.CurrentLanguage == AllTextScript.LANGUAGE.FRENCH) width_letter=24;

        for (int i=0;i<NbHelp;i++)
        {
            if(!HelpList[i].hidden)
                pos.x -= 72 + width_letter * HelpList[i].text.Length;                    
        }


        for (int i=0;i<NbHelp;i++)
        {
            // -1 means the control has no icon in this switch (NONE, JOY_SELECT, KEY_ESC,
            // MOUSE_CENTER), so the entry is neither drawn nor registered.
            int sprite_index = -1;            
            float taille = 0.7f;

            // Zero means no virtual button, as for JOY_START and the mouse icons; decx is passed
            // through as the third AddVButton argument.
            uint button = 0;
            int decx = 0;
            switch (HelpList[i].control)
            {
                case Control.JOY_A:
                    sprite_index = 4;
                    button = TheJoyScript.JOY_A;
                    taille = 0.9f;
                    decx = 32;
                  break;
                case Control.JOY_B:
                    sprite_index = 5;
                    button = TheJoyScript.JOY_B;
                    decx = 32;
                    taille = 0.9f;
                    break;
                case Control.JOY_X:
                    sprite_index = 7;
                    button = TheJoyScript.JOY_X;
                    decx = 32; 
                    taille = 0.9f;
                    break;
                case Control.JOY_Y:
                   sprite_index = 6;
                    button = TheJoyScript.JOY_Y;
                    decx = 32;
                    taille = 0.9f;
                    break;
                case Control.TOUCH_FINGER:
                    sprite_index = 18;
                    button = TheJoyScript.TOUCH_FINGER;
                    taille = 0.5f;
                    break;
                case Control.JOY_START:
                    sprite_index = 12;
                    break;
                case Control.MOUSE_LEFT:
                    sprite_index = 15;
                    taille = 0.5f;
                    break;
                case Control.MOUSE_RIGHT:
                    sprite_index = 16;
                    taille = 0.5f;
                    break;

                case Control.JOY_DIR_ALL:
                    sprite_index = 23;
                    taille = 0.5f;
                    button = TheJoyScript.ALL_DIR;
                    decx = 34;
                    break;
            }

            if(sprite_index>=0)
            {
                if(!HelpList[i].hidden)
                     s.Insert2DSprite32(pos, new Vector3(taille, taille, 1.0f), sprite_index);

                if(button>0)
                {
                    // The all-directions entry ignores the bar position: it registers four buttons
                    // in a cross around screen point 1160,560, 68 units from the centre, and draws
                    // a half-transparent arrow sprite on each.
                    if(button==TheJoyScript.ALL_DIR)
                    {
                        // Pave
                        int dec = 68;

                        int xc = 1160;
                        int yc = 560;


                        TheJoyScript.AddVButton(xc - dec, yc, decx, TheJoyScript.JOY_LEFT);
                        TheJoyScript.AddVButton(xc+ dec, yc, decx, TheJoyScript.JOY_RIGHT);
                        TheJoyScript.AddVButton(xc, yc-dec, decx, TheJoyScript.JOY_UP);
                        TheJoyScript.AddVButton(xc, yc +dec, decx, TheJoyScript.JOY_DOWN);

                        s.SetRenderingParametersIndex(5);
                        s.Insert2DSprite32(new Vector3(xc-dec , yc, 1.0f), new Vector3(1, 1,1), new Color32(255, 255, 255, 128), 115);
                        s.Insert2DSprite32(new Vector3(xc + dec, yc, 1.0f), new Vector3(1, 1, 1), new Color32(255, 255, 255, 128), 116);
                        s.Insert2DSprite32(new Vector3(xc, yc - dec, 1.0f), new Vector3(1, 1, 1), new Color32(255, 255, 255, 128), 113);
                        s.Insert2DSprite32(new Vector3(xc , yc+ dec, 1.0f), new Vector3(1, 1, 1), new Color32(255, 255, 255, 128), 114);

                        // Restore the default rendering parameters so later icons and texts are
                        // not drawn with set 5.
                        s.SetRenderingParametersIndex(0);

                    }
                    else
                    {
                        TheJoyScript.AddVButton((int)pos.x, (int)pos.y, decx, button);
                    }
                }
                if(!HelpList[i].hidden)
                {
                    // Text starts 32 units right of the icon and 5 units lower; the two advances
                    // below complete the entry width subtracted earlier.
                    pos.x += 32;
                    s.Insert2DFont32(0, pos-new Vector3(0,5,0), new Vector3(0.8f, 0.8f, 1.0f), new Color32(255, 255, 255, 240), HelpList[i].text, FontStyle.Normal, false);

                    pos.x += width_letter * HelpList[i].text.Length;
                    pos.x += 40;
                }
            }
        }


    }

}
