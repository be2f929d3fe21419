/*
 * Shows one full-screen still image with touch zones, in a mode Init chooses. Mode 0 loads a demo
 * image whose three circular zones each set the game language and start a fade-out exit. Mode 1
 * loads the ending image for the current language; one rectangular zone opens a web page for that
 * language and another starts the fade-out exit. Init must run before Update, which draws the
 * image each frame; Free destroys the renderer, drops the texture and starts unloading unused
 * assets.
 */
using UnityEngine;

public static class ShowImageScript
{
    /// <summary>
    /// Keeps its old value when mode is not 0 and the language matches none of the three checked;
    /// Free sets it back to null.
    /// </summary>
    static private Texture2D TitleScr = null;

    static SpriteRenderer sprite2;

    static int TheMode;
    static float Delay;

    static public void Init(int mode)
    {
        TheMode = mode;
        if (mode==0)
        {
            TitleScr = (Texture2D)Resources.Load("demo", typeof(Texture2D));
        }
        else
        {
            if (GameController.CurrentLanguage==AllTextScript.LANGUAGE.ENGLISH)
                TitleScr=(Texture2D)Resources.Load("endinge", typeof(Texture2D));
            if (GameController.CurrentLanguage==AllTextScript.LANGUAGE.JAPANESE)
                TitleScr=(Texture2D)Resources.Load("endingj", typeof(Texture2D));
			if (GameController.CurrentLanguage==AllTextScript.LANGUAGE.FRENCH)
				TitleScr=(Texture2D)Resources.Load("endingf", typeof(Texture2D));
        }

        SpriteRenderer.RenderingParameters[] Param = new SpriteRenderer.RenderingParameters[3];
        Param[0].blending = SpriteRenderer.Blending.Alpha;
        Param[0].renderQueue = 4001;
        Param[0].autoResetList = true;
        Param[0].quadCount = 128;
        Param[1].blending = SpriteRenderer.Blending.AlphaAdditive;
        Param[1].renderQueue = 4004;
        Param[1].autoResetList = true;
        Param[1].quadCount = 64;
        Param[2].blending = SpriteRenderer.Blending.Alpha;
        Param[2].renderQueue = 4003;
        Param[2].autoResetList = true;
        Param[2].quadCount = 128;

        sprite2 = GameController.TheCamera2D.AddComponent<SpriteRenderer>();
        sprite2.Initialize(SpriteRenderer.CameraType.CameraType2D, GameController.LAYER.SPRITE2D, 128, Param, 2);
        sprite2.AddInfo(titleTextureInfo.textureInfo, new Texture2D[] { TitleScr });

        // JoyRebond with every bit set, along with TouchRebond, swallows any buttons or touch held
        // on entry, so the press that led here does not hit a zone at once.
        GameController.InitPhaseGameDone = true;
        GameController.VblCounter_Display = 0;
        GameController.WantExit = false;
        GameController.SpeedFade = -1f;
        TheJoyScript.JoyRebond = 0xFFFFFFFF;
        TheJoyScript.TouchRebond = true;
        GameController.TheCamera.transform.position = new Vector3(0, 0, 0);
        GameController.TheCamera.transform.rotation = Quaternion.identity;
        MusicManagerScript.ChangeMood(MusicManagerScript.Mood.None);
        TheJoyScript.JoyButton = 0x0;
        TheJoyScript.JoyRebond = 0xFFFFFFFF;
        Delay = 0;
    }

    /// <summary>
    /// The distance is truncated to an int before the compare, so a point 85.9 pixels away still
    /// counts for r = 85.
    /// </summary>
    static bool InCircle(int x, int y, int cx, int cy, int r)
    {
        float xx = cx - x;
        float yy = cy - y;
        int dd = (int)Mathf.Sqrt(xx * xx + yy * yy);
        if (dd <= r)
            return (true);

        return (false);
    }


    static public void Update(float dt)
    {
        sprite2.SetRenderingParametersIndex(0);
        sprite2.InsertSCR(new Vector3(0, 0, 1), 1, 1, 0);

        if (TheMode==0)
        {
            Delay += dt;

            // Once an exit is requested no zone is checked, so the language cannot change during
            // the fade.
            if (GameController.WantExit==false)
            {
                bool fin = false;
                // A non-negative TouchZonePOINT result counts as a hit; all three checks run and
                // fin gathers any hit.
                if (TheJoyScript.TouchZonePOINT(278, 524, 85)>=0)
                {
                    GameController.CurrentLanguage = AllTextScript.LANGUAGE.ENGLISH;
                    fin = true;
                }
                if (TheJoyScript.TouchZonePOINT(636, 524, 85) >= 0)
                {
                    GameController.CurrentLanguage = AllTextScript.LANGUAGE.FRENCH;
                    fin = true;
                }
                if (TheJoyScript.TouchZonePOINT(1016, 524, 85) >= 0)
                {
                    GameController.CurrentLanguage = AllTextScript.LANGUAGE.JAPANESE;
                    fin = true;
                }
                if (fin == true)
                {
                    if (GameController.WantExit == false)
                    {
                        GameController.WantExit = true;
                        GameController.SpeedFade = 1f;
                    }
                }
            }
        }

        if (TheMode==1)
        {
            // Setting JOY_A and TouchRebond swallows the touch, so one held tap does not reopen
            // the link every frame.
            if (TheJoyScript.TouchZone2(450, 827, 590, 680)==true)
            {
                TheJoyScript.JoyRebond |= TheJoyScript.JOY_A;
                TheJoyScript.TouchRebond = true;
                // The page depends on the current language; for any other language nothing opens.
                if (GameController.CurrentLanguage==AllTextScript.LANGUAGE.ENGLISH)
                    Application.OpenURL("http://studio.example/?portfolio=thermidor1789");
                if (GameController.CurrentLanguage==AllTextScript.LANGUAGE.JAPANESE)
                    Application.OpenURL("http://studio.example/?portfolio=thermidor1789&lang=ja");
				if (GameController.CurrentLanguage==AllTextScript.LANGUAGE.FRENCH)
					Application.OpenURL("http://studio.example/?portfolio=thermidor1789-fr&lang=fr");
            }
            if (TheJoyScript.TouchZone2(46, 177, 572, 696) == true)
            {
                TheJoyScript.JoyRebond |= TheJoyScript.JOY_A;
                TheJoyScript.TouchRebond = true;
                if (GameController.WantExit==false)
                {
                    GameController.WantExit = true;
                    GameController.SpeedFade = 1f;
                }
            }
        }
    }

    /// <summary>
    /// TitleScr is cleared before UnloadUnusedAssets so this class no longer holds the texture; the
    /// returned operation is kept in GameController.FreeAsync.
    /// </summary>
    static public void Free()
    {
        Object.DestroyImmediate(sprite2);
        sprite2 = null;

        TitleScr = null;

        GameController.FreeAsync = Resources.UnloadUnusedAssets();
    }
}
