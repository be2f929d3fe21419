/*
 * Keeps a list of short two-colour texts, each tied to a unit's 3D object, added through the
 * Message* calls. Every Update ages each text, drops those past LifeTime or whose object is gone,
 * and draws the rest rising above their unit. Reset empties the list.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Short texts that rise over a unit for a moment: warnings, items received, damage and heal
/// figures.
/// </summary>
public static class MessageScript
{
	class Message
	{
		public GameObject Unit;
		public string Text;
		public Color32 Color1, Color2;
		public float Time;
	}

	static List<Message> Messages = new List<Message>();

	const float LifeTime = 1.5f;

	public static void MessageString(int boardIndex, string text, Color32 c1, Color32 c2)
	{
		// The unit's GameChara3D is read at call time, so the text follows that object even if the
		// board slot changes later.
		Messages.Add(new Message { Unit = GameScript.BoardUnit[boardIndex].GameChara3D, Text = text, Color1 = c1, Color2 = c2 });
	}

	public static void MessageText(int boardIndex, AllTextScript.TXT t, Color32 c1, Color32 c2)
	{
		MessageString(boardIndex, AllTextScript.Get(t), c1, c2);
	}

	public static void MessageReceiveItem(int boardIndex, ItemDataScript.ItemID id, int nb)
	{
		// The text is the item's name in the current language plus the count, for example "Potion
		// x2".
		MessageString(boardIndex, ItemDataScript.GetName(id) + " x" + nb, new Color32(255, 255, 0, 255), new Color32(255, 160, 0, 255));
	}

	public static void Update(float dt, SpriteRenderer s)
	{
		s.SetRenderingParametersIndex(0);
		for (int i = 0; i < Messages.Count; i++)
		{
			Message m = Messages[i];
			m.Time += dt;
			// Unity's == also returns true for a destroyed GameObject, so texts of removed units
			// are dropped here.
			if (m.Time > LifeTime || m.Unit == null)
			{
				// i-- keeps the loop on the element that shifted into the freed slot.
				Messages.RemoveAt(i--);
				continue;
			}
			// The text rises 0.5 units per second from 2 above the unit. At Time 1.0 it is at 2.5,
			// and it reaches 2.75 at LifeTime.
			Vector3 p = GameScript.ScreenPos(m.Unit.transform.position + new Vector3(0, 2 + m.Time * 0.5f, 0));
			s.Insert2DFont32(0, p, new Vector3(1, 1, 1), m.Color1, m.Color2, m.Text, FontStyle.Bold, true);
		}
	}

	public static void Reset()
	{
		Messages.Clear();
	}
}
