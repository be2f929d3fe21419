/*
 * Holds the shared state of one item action and shows its ring and arrow markers: source unit,
 * target cell, unit on that cell, carried-item slot, count, action, range and AP cost. SetTarget
 * should run before SetItemsIndicators, because the arrow depends on the target unit it finds.
 * CalculMaximumRangeAndApNeeded reads the item from the selected unit's carried slot.
 */
using UnityEngine;

public static class ItemBuilderScript
{
    /// <summary>
    /// -1 when no living unit stands on the target cell.
    /// </summary>
    public static int indexBoardUnit_to;
    public static int IndexBoardUnit_from = 0;
    public static int XCase_to;
    public static int ZCase_to;

    public static int Current_IndexItemCarry;
    public static int Current_ItemCarryNb;
    public enum Action
    {
        NONE = 0,
        USE,
        GIVE,
        GIVEx5,
        GIVEx10,
        EQUIP,
    }
    public static Action Current_ItemAction;

    public static int MaximumRange;
    public static int ApNeeded;

    public static ItemDataScript.ItemID TheID;

    /// <summary>
    /// Current_IndexItemCarry must already name a slot of the selected unit's character; range and
    /// AP come from that item's data.
    /// </summary>
    public static void CalculMaximumRangeAndApNeeded()
    {
        TheID = GameScript.GameCharacters[GameScript.BoardUnit[GameScript.CurrentBoardUnitSelected].GameCharacterInstanceIndex].CarryItemsID[Current_IndexItemCarry];
        MaximumRange = ItemDataScript.GetRange(TheID);
        ApNeeded= ItemDataScript.GetApNeeded(TheID);
    }

    private static GameObject TheRing;
    private static ArrowIndicatorScript ArrowScript;

    public static void ResetItemsIndicators()
    {
        if (TheRing != null) TheRing.SetActive(false);
        TheRing = null;

        if(ArrowScript!=null)
        {
            ArrowScript.Reset();
            ArrowScript.gameObject.SetActive(false);
            ArrowScript = null;
        }
    }
    public static void SetItemsIndicators(int i_from, int x,int z)
    {
        // Clears the previous ring and arrow so only one pair is shown.
        ResetItemsIndicators();

        Vector3 posCur = GridScript.CurrentGrid[GameScript.BoardUnit[i_from].XCase, GameScript.BoardUnit[i_from].ZCase].Center;

        Vector3 posNew = GridScript.CurrentGrid[x, z].Center;


        if(TheRing==null)
        {
            TheRing = GameController.GetRingFromPool(posNew, new Color(1.0f, 0.8f, 0));

        }
        else
            TheRing.transform.position = posNew;

        // No arrow when the target unit is the source itself; the arrow ends 1.0 above the cell if
        // a unit is there, otherwise 0.1 above it.
        if(i_from!=indexBoardUnit_to)
        {
            if (ArrowScript!=null)
            {
                ArrowScript.Reset();
                ArrowScript.gameObject.SetActive(false);
                ArrowScript = null;
            }
            Vector3 toOffset = new Vector3(0,0.1f,0);
            if(indexBoardUnit_to>=0)
            {
                toOffset.y = 1.0f;
            }


            GameObject arrow = GameController.GetArrowIndicatorFromPool(posCur + new Vector3(0.0f, 1.0f, 0.0f),
              posNew + toOffset,
              0.5f,new Color(1.0f, 0.8f, 0));

            ArrowScript = arrow.GetComponent<ArrowIndicatorScript>();
        }
     

    }

    public static void SetTarget(int index_from,int xcase, int zcase)
    {
        IndexBoardUnit_from = index_from;

        XCase_to = xcase;
        ZCase_to = zcase;
        indexBoardUnit_to = -1;
        // Checks every unit and skips dead ones; if two living units share the cell, the last one
        // found wins.
        for (int i = 0; i < GameScript.TotalBoardUnit; i++)
        {
            int char_index = GameScript.BoardUnit[i].GameCharacterInstanceIndex;

            if (GameScript.BoardUnit[i].XCase == xcase && GameScript.BoardUnit[i].ZCase == zcase && GameScript.GameCharacters[char_index].IsDead == false)
            {
                indexBoardUnit_to = i;
            }
        }
    }

}
