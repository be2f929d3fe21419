/*
 * Drives one item or chest model, parented to a base transform, through a state machine run in
 * Update. Entry methods set the state and reset the shared counters Cpt1, Cpt2 and Gravity, which
 * each state reuses for its own timing or vertical speed. Init and InitFromGround settle the item
 * onto its cell, PickedUP hops it onto a character, and Throwing flies it to a cell. OpenChest
 * animates the lid and hands the stored contents to a unit. Finished animations destroy the base
 * or pass it to GameScript, and several states keep GameScript.GameBusyCpt raised while they run.
 */
using UnityEngine;


using Dest.Math;

public class ItemGameScript : MonoBehaviour
{
    public enum State
    {
        Arriving = 0,
        ArrivingFromGround,
        OnTheGround,
        PickedUp,
        Nothing,
        Throwing,
        Hold,
        OpeningChest
    }

    /// <summary>
    /// Update returns at once in Nothing, the state Awake leaves the object in until an entry
    /// method runs.
    /// </summary>
    public State Etat;
    /// <summary>
    /// Rest position relative to the base, recorded in Awake; landing states snap back to it.
    /// </summary>
    private Vector3 BaseOffset;
    private Quaternion BaseRot;
    private Transform TheBase;

    private Material BaseMaterial;

    private Vector3 RandomRotation = Vector3.zero;
    private Color BaseColor;

    /// <summary>
    /// Shared counters: Cpt1 is a timer or arc distance, Cpt2 a sound delay, Gravity an upward
    /// speed; their meaning depends on Etat.
    /// </summary>
    private float Cpt1;
    private float Cpt2;
    private float Gravity;

    private bool IsFlash;

    public float RayonShadow = 0.6f;


    private int xc,zc;

    private ItemDataScript.ItemID ThrowingID;
    private int ThrowingNb;
    private int ThrowingX;
    private int ThrowingZ;
    private int ThrowingOrientation;
    private CubicSpline3 Spline;
    private float SplineLength;
    private Vector3 ThrowingStart;
    private Vector3 ThrowingEnd;

    private int PickedUpNb;

    private Renderer[] AllRenders;

    // CofferContain
    public int ContainerSize;
    /// <summary>
    /// Chest contents as parallel ID and count arrays of 16 slots; a slot whose count is not above
    /// zero is skipped when the chest opens.
    /// </summary>
    public ItemDataScript.ItemID[] ContainerID = new ItemDataScript.ItemID[16];
    public int[] ContainerNB = new int[16];

    private int WhoIsOpeningChest_index;

    void Awake()
    {
        // On memorise la position relative a la case sur laquelle il va se mettre
        Etat = State.OnTheGround;

        BaseOffset = transform.localPosition;
        BaseRot = transform.localRotation;

        // The object must have a parent; that base is what gets moved, reparented and destroyed.
        TheBase = transform.parent;

        Etat = State.Nothing;

        // Reading material gives this object its own material instance, whose colour the flash
        // changes.
        BaseMaterial = GetComponent<Renderer>().material;
        BaseColor = BaseMaterial.color;

        // Every renderer under the base, this one included, is assigned BaseMaterial whenever the
        // flash toggles.
        AllRenders = TheBase.GetComponentsInChildren<Renderer>();

        for (int i = 0; i < ContainerNB.Length; i++)
            ContainerNB[i] = -1;
        for (int i = 0; i < ContainerID.Length; i++)
            ContainerID[i] = ItemDataScript.ItemID.I_None;

        ContainerSize = 0;

    }

    /// <summary>
    /// Each carried stack with a positive count is copied with an 80% chance (Random.value above
    /// 0.2), up to 16 slots; ContainerSize counts the copies.
    /// </summary>
    public void FillContainer(int char_index_from)
    {
        ContainerSize = 0;
        for(int i= 0;i<GameScript.GameCharacters[char_index_from].CarryItemsNB.Length;i++)
        {
            if (ContainerSize < ContainerNB.Length)
            {
                if (GameScript.GameCharacters[char_index_from].CarryItemsNB[i] > 0)
                {
                    if (Random.value > 0.2f)
                    {
                        ContainerNB[ContainerSize] = GameScript.GameCharacters[char_index_from].CarryItemsNB[i];
                        ContainerID[ContainerSize] = GameScript.GameCharacters[char_index_from].CarryItemsID[i];
                        ContainerSize++;
                    }
                }
            }
             
        }
    }
    public void Throwing(ItemDataScript.ItemID id,Vector3 start,Vector3 end, int orientation,int x,int z,int nb,int index_to)
    {
        // The spline only shapes height: its three points share BaseOffset's x and z. They rise
        // from 1 to 1.5 and end at 1 for a receiving unit or at 0 for the ground, while Update
        // moves the base across the board separately.
        Spline = CubicSpline3.Create();

        Spline.AddVertexLast(BaseOffset + new Vector3(0, 1, 0));
        Spline.AddVertexLast(BaseOffset + new Vector3(0, 1.5f, 0));
        if (index_to >= 0)
        {
            Spline.AddVertexLast(BaseOffset + new Vector3(0, 1, 0));
        }
        else
            Spline.AddVertexLast(BaseOffset + new Vector3(0, 0, 0));

        TheBase.position = start;
        transform.localPosition = new Vector3(0,1,0);
        TheBase.rotation = Quaternion.Euler(0, 90 * orientation, 0);

        ThrowingOrientation = orientation;
        ThrowingX = x;
        ThrowingZ = z;

        Etat = State.Throwing;
        ThrowingID = id; 
        ThrowingStart = start;
        ThrowingEnd = end;
        ThrowingNb = nb;

        // The arc length becomes the end value of Cpt1, which Update advances at 4 units per
        // second.
        SplineLength = Spline.ParametrizeByArcLength(3);

        Cpt1 = 0;

        // Raises the busy counter to at least 0.5 without lowering a larger value.
        if (GameScript.GameBusyCpt < 0.5f)
            GameScript.GameBusyCpt = 0.5f;
    }
    public void Init(int x ,int z,Vector3 offset)
    {
        xc = x;
        zc = z;
        // Starts at the given offset from rest and falls back; the random Gravity below is an
        // initial upward speed between 0 and 1.
        Etat = State.Arriving;
        transform.localPosition = BaseOffset+offset;

        // On bouge aleatoirement UNE fois pour evitet un effet mathematiquement trop symetrique
        Gravity = Random.Range(0, 1.0f);

    }
    public void InitHold()
    {
        transform.position = TheBase.position;
        transform.rotation = TheBase.rotation;

        Etat = State.Hold;

    }

    public void OpenChest(int cbi)
    {
        // Cpt1 times the lid and the hand-out at one second; Cpt2 delays the opening sound by 0.3
        // seconds.
        Cpt1 = 0;
        Cpt2 = 0.3f;

        // A board unit index, not a character index; it is mapped to the character when the
        // contents are handed out.
        WhoIsOpeningChest_index = cbi;

        Etat = State.OpeningChest;

        GameController.GetPowerUpFromPool(transform.position + new Vector3(0, 0.5f, 0));

    }

    public void PickedUP(GameObject chara)
    {
        // Reparents the base to the character at its origin so the hop follows it.
        TheBase.transform.parent = chara.transform;
        TheBase.transform.localPosition = Vector3.zero;

        // Pour corriger le decalage du pivot, on se recupere ici le centre du bounding
        // box. Il faudrait plutot recuperer l'axe central du level. Le bug vient du Blender
        // et ne peux etre resolu facilement.

        Mesh m = gameObject.GetComponent<MeshFilter>().sharedMesh;
        Bounds b = m.bounds;
        Vector3 centre = b.center;

        transform.localPosition = -centre * 0.5f;

        // Upward speed 7 against a pull of 12 per second: the item peaks after about 0.58 s, about
        // 2 units above its start, and is destroyed once it falls back below 0.5.
        Gravity = 7;
        Cpt1 = 0;

        Etat = State.PickedUp;
        // The grid's item record is removed now, with false as second argument, while this object
        // keeps animating until Update destroys it.
        GameScript.RemoveItemBattle(GridScript.CurrentGrid[xc, zc].OccupiedItem, false);
        GameScript.GameBusyCpt = 0.1f;
    }


    public void InitFromGround(int x,int z,Vector3 offset)
    {
        xc = x;
        zc = z;
        Etat = State.ArrivingFromGround;
        transform.localPosition = BaseOffset + offset;

        // Rises at 1 unit per second from the given offset and puffs smoke every 0.2 s, then hops
        // via Arriving.
        Gravity = 0;
        Cpt1 = 0;
        Cpt2 = 0;
    }
    void Update()
    {
        bool showShadow = true;
        bool flash = false;
        bool showArrow = true;

        float deltaTime = GameController.DeltaTimeFloat;

        switch (Etat)
        {
            case State.Nothing:
                return;
            case State.Throwing:

                // Refreshed every frame so the game stays busy for the whole flight.
                GameScript.GameBusyCpt = 0.1f;

                Cpt1 += deltaTime * 4;
                if (Cpt1 > SplineLength)
                    Cpt1 = SplineLength;

                PositionTangent pTestCur;

                Spline.EvalPositionTangentParametrized(Cpt1, out pTestCur);

                // Horizontal travel is a straight lerp by the fraction of arc covered, while the
                // spline supplies the height; with an arc length of 1.2 the flight takes 0.3 s.
                TheBase.position = Vector3.Lerp(ThrowingStart, ThrowingEnd, Cpt1 / SplineLength);
                transform.localPosition = pTestCur.Position;

                if (Cpt1 >= SplineLength)
                {
                    if (Spline != null)
                    {

                        GameObject.Destroy(Spline.gameObject);
                        Spline = null;
                    }

                    // The receiver is read from the grid at landing, not from the index given to
                    // Throwing.
                    int index = GridScript.CurrentGrid[ThrowingX, ThrowingZ].Occupied;

                    GameController.PlayExtra3D(transform.position, GameController.GCO.FootStepHeavy);

                    // A unit on the cell receives the stack: the flying object is destroyed, the
                    // item is added to its character, and its 3D character is told about it.
                    if (index >= 0)
                    {
                        // Character

                        GameObject.Destroy(TheBase.gameObject);
                        MessageScript.MessageReceiveItem(index, ThrowingID, ThrowingNb);
                        GameScript.EquipeGameCharacter(GameScript.BoardUnit[index].GameCharacterInstanceIndex, ThrowingID, ThrowingNb);

                        // ON utilise l'attribut du character 3d normal ou fly. 
                        CharacterGameScript chScript = GameScript.BoardUnit[index].GameChara3D.GetComponent<CharacterGameScript>();
                        chScript.SetItemReceived(ThrowingID);


                    }
                    else
                    {
                        // Need to drop on the ground
                        GameScript.AddItemToBattle(ThrowingID, ThrowingNb, ThrowingX, ThrowingZ, ThrowingOrientation, TheBase.gameObject);

                    }


                }

                break;
            case State.Arriving:
                Vector3 posNew = transform.localPosition;
                // Gravity acts as vertical speed, reduced by 10 per second squared; below rest
                // height the item snaps to it and switches to OnTheGround with a smoke puff.
                posNew.y += Gravity * deltaTime;
                Gravity -= 10 * deltaTime;

                bool hitIt = false;
                if (posNew.y < BaseOffset.y)
                {
                    posNew = BaseOffset;
                    hitIt = true;
                }

                transform.localPosition = posNew;


                if (hitIt)
                {
                    Etat = State.OnTheGround;
                    
                    GameController.GetSmallSmokeFromPool(TheBase.position);
                }
                break;

            case State.ArrivingFromGround:
                Vector3 posCurG = GridScript.CurrentGrid[xc, zc].Center;

                Cpt1 += deltaTime;
                if (Cpt1 >= 0.2f)
                {
                    Cpt1 -= 0.2f;
                    GameController.GetSmallSmokeFromPool(posCurG);
                }

                Vector3 posNewG = transform.localPosition;
                posNewG.y += deltaTime;

                bool hitItG = false;
                // On reaching rest height the item gets upward speed 2 and goes to Arriving: a hop
                // of 0.2 units lasting 0.4 s.
                if (posNewG.y >= BaseOffset.y)
                {
                    posNewG = BaseOffset;
                    hitItG = true;
                    Gravity = 2;
                }

                transform.localPosition = posNewG;


                if (hitItG)
                {
                    Etat = State.Arriving;
                }
                break;

            case State.OnTheGround:
                Cpt1 += deltaTime;
                // Cpt1 loops over 3 seconds; the last 0.1 s of each loop sets the flash.
                if ((Cpt1 >= 2.9f)) flash = true;

                if (Cpt1 >= 3)
                {
                    Cpt1 -= 3;
                }


               // Spins while the cursor is on this cell during the player unit turn; otherwise the
               // rest rotation is restored each frame.
               if(GridScript.CursorX==xc && GridScript.CursorZ==zc && GridScript.CursorEnabled && GameScript.GamePhase == GameScript.GamePhaseMode.PHASE_player_unit_turn)
                {
                    showArrow = false;
                    transform.RotateAround(Vector3.up, deltaTime);
                }
                else
                    transform.localRotation = BaseRot;

                if (GameScript.GamePhase == GameScript.GamePhaseMode.PHASE_command_move)
                {
                    if (GridScript.CurrentGrid[xc, zc].LineIntensity == 255 || GridScript.IsIntoWayPoint(xc,zc))
                    {
                        showArrow = false;
                    }
                }

                if (GameScript.GamePhase == GameScript.GamePhaseMode.PHASE_player_direction)
                {
                    int index8 = GameScript.CurrentBoardUnitSelected;
                    if ((GameScript.BoardUnit[index8].XCase + 1 == xc && GameScript.BoardUnit[index8].ZCase == zc) ||
                        (GameScript.BoardUnit[index8].XCase - 1 == xc && GameScript.BoardUnit[index8].ZCase == zc) ||
                        (GameScript.BoardUnit[index8].XCase == xc && GameScript.BoardUnit[index8].ZCase + 1 == zc) ||
                        (GameScript.BoardUnit[index8].XCase == xc && GameScript.BoardUnit[index8].ZCase - 1 == zc)
                        )

                    {
                        showArrow = false;

                    }
                }


                break;

            case State.PickedUp:
                GameScript.GameBusyCpt = 0.1f;

                showShadow = false;
                Vector3 posNewP = transform.localPosition;
                posNewP.y += Gravity * deltaTime;
                Gravity -= 12 * deltaTime;

                transform.localPosition = posNewP;

                // Shrinks toward zero by a fraction deltaTime of the remaining scale each frame,
                // and spins by accumulating into BaseRot.
                transform.localScale = Vector3.Lerp(transform.localScale, Vector3.zero, deltaTime);


                BaseRot = BaseRot * Quaternion.Euler(new Vector3(100, 200, 300) * deltaTime);
                transform.localRotation = BaseRot;


                // Ends only on the way down below 0.5, detaching and destroying the base.
                if (posNewP.y < 0.5f && Gravity < 0)
                {
                    Etat = State.Nothing;
                    TheBase.transform.parent = null;
                    GameObject.Destroy(TheBase.gameObject);

                    return;
                }
                break;

            case State.OpeningChest:
                Cpt1 += deltaTime;

                GameObject cover = GameController.GetChild(gameObject, "Cover");

                // Needs a child named Cover, looked up every frame; the lid reaches 50 degrees
                // after 1/3 s.
                cover.transform.localRotation = Quaternion.Euler(50.0f * Mathf.Clamp01(Cpt1 * 3), 0, 0);

                if (Cpt2 > 0)
                {
                    Cpt2 -= deltaTime;
                    if (Cpt2 <= 0)
                    {
                        GameController.PlayExtra3D(transform.position, GameController.GCO.Sound_Open, 1.0f, Random.Range(0.9f, 1.0f));

                    }

                }


                // After one second the contents are handed out and the chest is removed.
                if (Cpt1 > 1.0f)
                {
                    // onglet containment
                    int itemindex = GridScript.CurrentGrid[xc, zc].OccupiedItem;
                    int char_index = GameScript.BoardUnit[WhoIsOpeningChest_index].GameCharacterInstanceIndex;
                    // Only a friendly character gets the chest window, reset here and filled
                    // below.
                    if (GameScript.GameCharacters[char_index].SIDE == CharacterDataScript.Side.Friend)
                    {
                        PHASE_player_move.ChestWindow.Reset(char_index);
                    }
                    bool reallyopened = false;
                    for (int i = 0; i < ContainerNB.Length; i++)
                    {
                        // Each slot with a positive count that the character can carry is
                        // equipped; slots it cannot carry are skipped.
                        if (ContainerNB[i] > 0 && GameScript.CanGameCharacterCarry(char_index, ContainerID[i], ContainerNB[i]))
                        {
                            reallyopened = true;
                            GameScript.EquipeGameCharacter(char_index, ContainerID[i], ContainerNB[i]);


                            if (GameScript.GameCharacters[char_index].SIDE == CharacterDataScript.Side.Friend)
                            {
                                PHASE_player_move.ChestWindow.AddItems(ContainerID[i], ContainerNB[i]);
                            }

                        }

                    }
                    GameController.PlayExtra3D(transform.position, GameController.GCO.FootStepHeavy, 1.0f, UnityEngine.Random.Range(0.9f, 1.0f));

                    for (int i = 0; i < 5; i++)
                        GameController.GetSmallSmokeFromPool(transform.position + new Vector3(UnityEngine.Random.Range(-0.5f, 0.5f), 0.5f, UnityEngine.Random.Range(-0.5f, 0.5f)));

                    // Removed with true, then Update returns so the shadow and flash code does not
                    // run this frame.
                    GameScript.RemoveItemBattle(itemindex, true);
                    return;
                }
                break;
            case State.Hold:
                flash = false;
                showShadow = false;
                break;

        }

        // Every state that reaches here, except PickedUp and Hold, draws a shadow under the base.
        if(showShadow)
        {
            GameController.SpriteEffect.SetRenderingParametersIndex(0);
            Vector3 pshadow = TheBase.transform.position;

            GameController.SpriteEffect.Insert3DSpriteShadow(pshadow, RayonShadow, 0,0.4f,0.05f);
        }

        // Materials are reassigned only when the flash changes: alpha 0 while flashing, the
        // original colour afterwards.
        if (flash != IsFlash)
        {
            // Flash concerne juste le coffre, pas les cases au sol
            IsFlash = flash;
            if (IsFlash)
            {
                Color flashColor = BaseColor;
                flashColor.a = 0;
                BaseMaterial.color = flashColor;

                for (int i = 0; i < AllRenders.Length; i++)
                    AllRenders[i].material = BaseMaterial;

            }
            else
            {
                BaseMaterial.color = BaseColor;

                for (int i = 0; i < AllRenders.Length; i++)
                    AllRenders[i].material = BaseMaterial;
            }



        }
    }
}
