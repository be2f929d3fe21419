/*
 * Plays a short face-off cutscene between two board units before an attack. Start loads both
 * units' portraits and an effect sheet into a renderer on the 2D camera, turns on the cutscene
 * camera and speed lines, and sets ThePhase to 0. Update then runs each frame. Phase 0 slides the
 * first portrait in for 2 seconds, and a white flash leads into phase 1, where both portraits face
 * each other while effect sprites follow a timeline driven by cpt1. After 3 seconds of phase 1,
 * Free tears everything down and control passes to PHASE_play_attack.
 */
using UnityEngine;

public static class PHASE_action_break_animation
{
    /// <summary>
    /// -1 when idle (Free sets it), 0 for the slide-in, 1 for the face-off; for 100 or any other
    /// value Update draws only the letterbox bars.
    /// </summary>
    public static int ThePhase = -1;

    /// <summary>
    /// Created by Start on the 2D camera and destroyed by Free; phases 0 and 1 draw through it, so
    /// they must not run before Start.
    /// </summary>
    static SpriteRenderer BigFace;

    static float cpt1;
    static Vector3 Pos1;
    static Vector3 Pos2;
    static Vector3 Scale1;
    static Vector3 Scale2;
    static float CptStep;
    /// <summary>
    /// Flash progress: the flash sprite is drawn only while this is below 1, and is fully opaque at
    /// 0.
    /// </summary>
    static float Cpt2;
    /// <summary>
    /// Horizontal offset of the two effect sprites from their meeting points; at 1000 they are not
    /// drawn.
    /// </summary>
    static float Cpt3;
    static bool Sound1;
    static bool Sound2;
    static bool Sound3;
    static bool Sound4;

    /// <summary>
    /// DestroyImmediate removes the renderer component at once rather than at the end of the frame.
    /// </summary>
    static void Free()
    {
        Object.DestroyImmediate(BigFace);
        BigFace = null;

        GameController.SetSpeedLine(false, 0, Color.white, Color.white);
        GameController.SetCameraCutScene(false, false);

        ThePhase = -1;
    }


    static public void Start(int indexboardunit_from, int indexboardunit_to)
    {
        GameScript.GamePhase = GameScript.GamePhaseMode.PHASE_action_break_animation;

        HelpBarScript.Reset();

        ThePhase = 0;

        // Each character ID maps to a portrait number that names the resource, e.g. number 12
        // loads "bf12".
        int bf1 = CharacterDataScript.GetBigFaceNumber(GameScript.GameCharacters[GameScript.BoardUnit[indexboardunit_from].GameCharacterInstanceIndex].ID);
        int bf2 = CharacterDataScript.GetBigFaceNumber(GameScript.GameCharacters[GameScript.BoardUnit[indexboardunit_to].GameCharacterInstanceIndex].ID);

        Texture2D Tex1 = Resources.Load("bf" + bf1) as Texture2D;
        Texture2D Tex2 = Resources.Load("bf" + bf2) as Texture2D;

        Texture2D Tex3 = Resources.Load("actionbreakTexture0") as Texture2D;


        // Render queues rise from 3000 to 3003, so a higher set draws over a lower one; set 3
        // blends additively, the others by alpha.
        SpriteRenderer.RenderingParameters[] Param = new SpriteRenderer.RenderingParameters[4];
        Param[0].blending = SpriteRenderer.Blending.Alpha;
        Param[0].renderQueue = 3000;
        Param[0].autoResetList = true;
        Param[0].quadCount = 8;
        Param[1].blending = SpriteRenderer.Blending.Alpha;
        Param[1].renderQueue = 3001;
        Param[1].autoResetList = true;
        Param[1].quadCount = 16;
        Param[2].blending = SpriteRenderer.Blending.Alpha;
        Param[2].renderQueue = 3002;
        Param[2].autoResetList = true;
        Param[2].quadCount = 16;
        Param[3].blending = SpriteRenderer.Blending.AlphaAdditive;
        Param[3].renderQueue = 3003;
        Param[3].autoResetList = true;
        Param[3].quadCount = 16;
        BigFace = GameController.TheCamera2D.AddComponent<SpriteRenderer>();
        BigFace.Initialize(SpriteRenderer.CameraType.CameraType2D, GameController.LAYER.SPRITE2D, 32, Param, 2);
        BigFace.AddInfo(facesSpriteInfo.spriteInfo, new Texture2D[] { Tex1 });
        BigFace.AddInfo(facesSpriteInfo.spriteInfo, new Texture2D[] { Tex2 });
        BigFace.AddInfo(actionbreakSpriteInfo.spriteInfo, new Texture2D[] { Tex3 });

        GameController.SetCameraCutScene(true, true);
        GameController.TheCameraCutScene.transform.position = Vector3.zero;
        GameController.TheCameraCutScene.transform.rotation = Quaternion.identity;

        GameController.SetSpeedLine(true, 3, Color.white, Color.white);

        cpt1 = 0;
        CptStep = 0f;

        Pos1 = new Vector3(-256, 360, 1);
        Scale1 = new Vector3(0.55f, 0.55f, 1);

        MusicManagerScript.ChangeMood(MusicManagerScript.Mood.TensionFast);

        GameController.PlayExtra2D(GameController.GCO.Sound_Barrier, 1f, 0.5f, 0f);
    }

    static void PlayStep(Vector3 pos)
    {
        pos.x *= 0.5f;
        pos = GameController.TheCamera.camera.transform.TransformPoint(pos);

        GameController.PlayExtra2D(GameController.GCO.FootStepHeavy, 0.5f, Random.Range(0.5f, 1f), 0f);
    }


    /// <summary>
    /// Every frame, two opaque black bars are drawn through s, from y -8 to 96 and from y 624 to
    /// 728, both spanning x -8 to 1288.
    /// </summary>
    static public void Update(float dt, SpriteRenderer s)
    {
        s.SetRenderingParametersIndex(1);
        Color32[] cc = new Color32[4];
        cc[0] = new Color32(0, 0, 0, 255);
        cc[1] = new Color32(0, 0, 0, 255);
        cc[2] = new Color32(0, 0, 0, 255);
        cc[3] = new Color32(0, 0, 0, 255);
        s.Insert2DBox32(new Vector3(-8, -8, 1), 1296, 104, cc);
        cc[0] = new Color32(0, 0, 0, 255);
        cc[1] = new Color32(0, 0, 0, 255);
        cc[2] = new Color32(0, 0, 0, 255);
        cc[3] = new Color32(0, 0, 0, 255);
        s.Insert2DBox32(new Vector3(-8, 624, 1), 1296, 104, cc);

        switch(ThePhase)
        {
            case 0:
                {
                    BigFace.SetRenderingParametersIndex(0);

                    // A random unit vector, flattened to x and y and scaled by 8, shakes the
                    // portrait by up to 8 pixels each frame.
                    Vector3 d = Random.onUnitSphere;
                    d.z = 0;
                    d *= 8;
                    BigFace.Insert2DTexture(Pos1 + d, Scale1, new Color32(255, 255, 255, 255), 0, 1024, false);
                    // The portrait moves right at 400 px/s and grows 0.02 per second. rr is the
                    // drawn width and x stops at rr/2 - 10: at scale 0.55, rr is 563.2 and the
                    // stop 271.6, reached from -256 after about 1.3 s.
                    Pos1.x += dt * 400;
                    Scale1.x += dt * 0.02f;
                    Scale1.y += dt * 0.02f;

                    if (Scale1.x > 0.7f)
                    {
                        Scale1.x = 0.7f;
                        Scale1.y = 0.7f;
                    }

                    float rr = 1024 * Scale1.x;
                    if (Pos1.x > (rr / 2 - 10))
                        Pos1.x = rr / 2 - 10;

                    cpt1 += dt;
                    // After 2 s the phase switches: ColorFade goes to opaque white for a flash and
                    // motion blur turns on. Cpt2 = 1 and Cpt3 = 1000 keep the flash and effect
                    // sprites hidden until phase 1's timeline moves them.
                    if (cpt1 > 2)
                    {
                        ThePhase = 1;
                        cpt1 = 0f;
                        GameController.SetSpeedLine(true, 2, Color.white, Color.white);
                        Scale1 = new Vector3(0.58f, 0.58f, 1);

                        GameController.SpeedFade = -1f;
                        GameController.ColorFade.r = 1f;
                        GameController.ColorFade.g = 1f;
                        GameController.ColorFade.b = 1f;
                        GameController.ColorFade.a = 1f;
                        GameController.SetMotionBlur(true);

                        GameController.PlayExtra2D(GameController.GCO.Sound_Flash, 1f, 1f, 0f);

                        Cpt2 = 1f;
                        Cpt3 = 1000f;
                        Sound1 = false;
                        Sound2 = false;
                        Sound3 = false;
                        Sound4 = false;
                    }

                    // Subtracting 0.2 instead of zeroing keeps the step rhythm when a frame
                    // overshoots.
                    CptStep += dt;
                    if (CptStep>0.2f)
                    {
                        PlayStep(Pos1);
                        CptStep -= 0.2f;
                    }
                }
                break;

            case 1:
                {
                    BigFace.SetRenderingParametersIndex(0);
                    Vector3 d = Random.onUnitSphere;
                    d.z = 0;
                    d *= 8;
                    // The clamps push the portraits toward the edges: at scale 0.58, rr is 593.92,
                    // so x 500 drops to 286.96 and x 780 rises to 993.04. Both share the same
                    // shake d.
                    Pos1 = new Vector3(500, 360, 1);
                    float rr = 1024 * Scale1.x;
                    if (Pos1.x > (rr / 2 - 10))
                        Pos1.x = rr / 2 - 10;
                    BigFace.Insert2DTexture(Pos1 + d, Scale1, new Color32(255, 255, 255, 255), 0, 1024, false);

                    Pos1 = new Vector3(780, 360, 1);
                    if (Pos1.x < (1290-rr/2))
                        Pos1.x = 1290-rr/2;
                    BigFace.Insert2DTexture(Pos1 + d, Scale1, new Color32(255, 255, 255, 255), 1, 1024, true);

                    cpt1 += dt;

                    BigFace.SetRenderingParametersIndex(1);
                    // The flash scales to (1 + Cpt2, 1 + 2·Cpt2) with alpha 1 - Cpt2, so as Cpt2
                    // falls toward 0 it shrinks to normal size and turns opaque.
                    if (Cpt2 < 1f)
                    {
                        Vector3 sc = new Vector3(1f + Cpt2, 1f + Cpt2 * 2f, 1f);
                        Color flashColor = new Color(1f, 1f, 1f, 1f-Cpt2);
                        BigFace.Insert2DSprite(new Vector3(640f, 360f, 1f), sc, flashColor, 2);
                    }

                    BigFace.SetRenderingParametersIndex(2);
                    // Each effect sprite is drawn twice: by alpha at 0.95 scale in set 2 and
                    // additively at full size in set 3, which draws later. Sprite 3 sits Cpt3 left
                    // of x 540 and sprite 4 Cpt3 right of x 740, so they converge as Cpt3 falls.
                    if (Cpt3 < 1000f)
                    {

                        BigFace.SetRenderingParametersIndex(3);
                        BigFace.Insert2DSprite(new Vector3(540-Cpt3, 310, 1), new Vector3(1, 1, 1), new Color(1, 1, 1, 1), 3);
                        BigFace.Insert2DSprite(new Vector3(740+Cpt3, 410, 1), new Vector3(1, 1, 1), new Color(1, 1, 1, 1), 4);

                        BigFace.SetRenderingParametersIndex(2);
                        BigFace.Insert2DSprite(new Vector3(540 - Cpt3, 310, 1), new Vector3(0.95f, 0.95f, 1), new Color(1, 1, 1, 1), 3);
                        BigFace.Insert2DSprite(new Vector3(740 + Cpt3, 410, 1), new Vector3(0.95f, 0.95f, 1), new Color(1, 1, 1, 1), 4);
                    }

                    // From 1 s the flash closes in. Lerp with dt*12 removes a share each frame,
                    // about 20% at 60 fps, so Cpt2 goes 1, 0.8, 0.64 and drops under 0.1 after
                    // about 11 frames, when the impact sound plays once.
                    if (cpt1 > 1f)
                    {
                        if (cpt1 < 3f)
                        {
                            Cpt2 = Mathf.Lerp(Cpt2, 0f, dt * 12f);

                            if ((Cpt2<0.1f) && (Sound4==false))
                            {
                                GameController.PlayExtra2D(GameController.GCO.Sound_ChocBoss, 1f, 1f, 0f);
                                Sound4 = true;
                            }
                        }
                        else
                        {
                            // The end check below fires once cpt1 passes 3, so this outward lerp
                            // and the one for Cpt3 run only on that last frame, or when cpt1 is
                            // exactly 3.
                            Cpt2 = Mathf.Lerp(Cpt2, 1.5f, dt * 12f);
                        }

                        if (Sound1 == false)
                        {
                            GameController.PlayExtra2D(GameController.GCO.Sound_Fouit, 1f, 0.6f, 0f);
                            Sound1 = true;
                        }
                    }

                    // From 1.5 s the effect sprites slide in; at 60 fps each frame keeps about 83%
                    // of Cpt3, so 1000 falls below 1 pixel in about 38 frames.
                    if (cpt1 > 1.5f)
                    {
                        if (cpt1 < 3)
                        {
                            Cpt3 = Mathf.Lerp(Cpt3, 0f, dt * 10f);
                        }
                        else
                        {
                            Cpt3 = Mathf.Lerp(Cpt3, 1010, dt * 10);
                        }

                        if (Sound2 == false)
                        {
                            GameController.PlayExtra2D(GameController.GCO.Sound_Flash, 1f, 1.2f, 0f);
                            Sound2 = true;
                        }
                    }

                    // Free resets ThePhase and releases the renderer, a white fade and break sound
                    // mark the hit, the possible attacks are built, and then PHASE_play_attack
                    // starts.
                    if (cpt1>3f)
                    {
                        Free();

                        GameController.SpeedFade = -1f;
                        GameController.ColorFade.r = 1f;
                        GameController.ColorFade.g = 1f;
                        GameController.ColorFade.b = 1f;
                        GameController.ColorFade.a = 1f;

                        GameController.PlayExtra2D(GameController.GCO.Sound_Break, 1f, 1f, 0f);

                        SystemDasScript.BuildPossibleAttack();
                        PHASE_play_attack.Start(true);

                        GameController.SetMotionBlur(false);
                    }
                }
                break;

            case 100:
                {
                }
                break;
        }
    }
}
