/*
 * Plays a logo movie full-screen, which input can cancel, then asks the game controller for a
 * fading exit once update_logo has run three times; free_logo has nothing to release.
 */
using UnityEngine;

public static class HyperLogoScript
{
    static byte counter;

    static public void init_logo(string logoMovieFile)
    {
        GameController.InitPhaseGameDone = true;
        GameController.VblCounter_Display = 0;

        counter = 0;

        Handheld.PlayFullScreenMovie(logoMovieFile, Color.black, FullScreenMovieControlMode.CancelOnInput);
    }

    static public void update_logo()
    {
        counter++;

        // The WantExit check makes the fade request only once; later calls leave SpeedFade as it
        // is.
        if (counter > 2)
        {
            if (GameController.WantExit==false)
            {
                GameController.WantExit = true;
                GameController.SpeedFade = 1f;
            }
        }
    }

    static public void free_logo()
    {
    }
}
