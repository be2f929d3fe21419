using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The battle grid: its cells, the cursor, the lit cells, the path being built, and the taps
/// that pick a cell through the game camera.
/// </summary>
public static class GridScript
{
	public struct Cell
	{
		public Vector3 Center;
		public int Occupied;
		public int OccupiedItem;
		public int LineIntensity;
		public bool UseAlternateSelectColor;
	}

	public static Cell[,] CurrentGrid;
	public static int SizeX, SizeZ;
	public static int CursorX, CursorZ;
	public static bool CursorEnabled;
	public static int WayPointLeftAP;

	static Color32 ColorNormal, ColorCursor, ColorAlternate;
	static bool Blink;
	static float BlinkCpt;

	static List<int> WayX = new List<int>();
	static List<int> WayZ = new List<int>();

	// The largest distance on screen, in pixels, between a tap and a cell centre that picks it.
	const float TapRadius = 90;

	// Cell steps for the facings 0 +z, 1 +x, 2 -z, 3 -x.
	public static readonly int[] DirX = { 0, 1, 0, -1 };
	public static readonly int[] DirZ = { 1, 0, -1, 0 };

	public static void Init(int sx, int sz)
	{
		SizeX = sx;
		SizeZ = sz;
		CurrentGrid = new Cell[sx, sz];
		for (int x = 0; x < sx; x++)
		{
			for (int z = 0; z < sz; z++)
			{
				CurrentGrid[x, z].Center = new Vector3(x, 0, z);
				CurrentGrid[x, z].Occupied = -1;
				CurrentGrid[x, z].OccupiedItem = -1;
			}
		}
		CursorX = CursorZ = 0;
		CursorEnabled = false;
		WayPointLeftAP = 0;
		ClearWayPoint();
	}

	public static bool Inside(int x, int z)
	{
		return x >= 0 && z >= 0 && x < SizeX && z < SizeZ;
	}

	public static void ResetGrid(int intensity)
	{
		for (int x = 0; x < SizeX; x++)
		{
			for (int z = 0; z < SizeZ; z++)
			{
				CurrentGrid[x, z].LineIntensity = intensity;
				CurrentGrid[x, z].UseAlternateSelectColor = false;
			}
		}
	}

	public static void SetGridSelectColor(Color32 normal, Color32 cursor, Color32 alternate, bool blink)
	{
		ColorNormal = normal;
		ColorCursor = cursor;
		ColorAlternate = alternate;
		Blink = blink;
	}

	public static void GetOccupiedGrid(int intensity)
	{
		for (int x = 0; x < SizeX; x++)
			for (int z = 0; z < SizeZ; z++)
				if (CurrentGrid[x, z].Occupied >= 0) CurrentGrid[x, z].LineIntensity = intensity;
	}

	public static void ShowCursor(bool on)
	{
		CursorEnabled = on;
	}

	public static void SetCursor(int x, int z)
	{
		CursorX = Mathf.Clamp(x, 0, SizeX - 1);
		CursorZ = Mathf.Clamp(z, 0, SizeZ - 1);
	}

	public static void DrawGrid(float dt)
	{
		SpriteRenderer s = GameController.SpriteEffect;
		s.SetRenderingParametersIndex(0);
		BlinkCpt += dt;
		for (int x = 0; x < SizeX; x++)
		{
			for (int z = 0; z < SizeZ; z++)
			{
				int l = CurrentGrid[x, z].LineIntensity;
				if (l <= 0) continue;
				Color32 c = CurrentGrid[x, z].UseAlternateSelectColor ? ColorAlternate : ColorNormal;
				c.a = (byte)(c.a * l / 255);
				if (Blink && (int)(BlinkCpt * 4) % 2 == 1) c.a /= 2;
				s.Insert3DSprite32(CurrentGrid[x, z].Center + new Vector3(0, 0.02f, 0), new Vector3(1, 1, 1), c, 0);
			}
		}
		for (int i = 1; i < WayX.Count; i++)
			s.Insert3DSprite32(CurrentGrid[WayX[i], WayZ[i]].Center + new Vector3(0, 0.03f, 0), new Vector3(0.5f, 0.5f, 1), ColorCursor, 1);
		if (CursorEnabled)
			s.Insert3DSprite32(CurrentGrid[CursorX, CursorZ].Center + new Vector3(0, 0.04f, 0), new Vector3(1, 1, 1), ColorCursor, 2);
	}

	/// <summary>
	/// The four green arrows around the selected unit, one per facing.
	/// </summary>
	public static void DrawSelectDirection(float dt)
	{
		int b = GameScript.CurrentBoardUnitSelected;
		for (int d = 0; d < 4; d++)
		{
			int x = GameScript.BoardUnit[b].XCase + DirX[d];
			int z = GameScript.BoardUnit[b].ZCase + DirZ[d];
			if (!Inside(x, z)) continue;
			GameController.SpriteEffect.Insert3DSprite32(CurrentGrid[x, z].Center + new Vector3(0, 0.05f, 0), new Vector3(1, 1, 1), new Color32(0, 255, 0, 255), 3 + d);
		}
	}

	/// <summary>
	/// The facing (0 +z, 1 +x, 2 -z, 3 -x) that looks from the first cell toward the second;
	/// the larger offset wins, z on a tie.
	/// </summary>
	public static int GetOrientation(int x1, int z1, int x2, int z2)
	{
		int dx = x2 - x1;
		int dz = z2 - z1;
		if (Mathf.Abs(dx) > Mathf.Abs(dz)) return dx > 0 ? 1 : 3;
		return dz >= 0 ? 0 : 2;
	}

	/// <summary>
	/// Lights the front and both side lines of the unit with its longest attack.
	/// </summary>
	public static void GetAttackGrid(int x, int z, int b)
	{
		AttackBuilderScript.CalculMaximumRange(b);
		int o = GameScript.BoardUnit[b].Orientation;
		CharacterDataScript.Side side = GameScript.GameCharacters[GameScript.BoardUnit[b].GameCharacterInstanceIndex].SIDE;
		GetTargetAttackGrid(x, z, (o - 1) & 3, AttackBuilderScript.MaximumRange, side);
		GetTargetAttackGrid(x, z, o, AttackBuilderScript.MaximumRange, side);
		GetTargetAttackGrid(x, z, (o + 1) & 3, AttackBuilderScript.MaximumRange, side);
	}

	/// <summary>
	/// Lights the straight line of range cells in that direction; a cell holding a living unit
	/// of another side keeps the normal colour, the others take the alternate one. True when such
	/// a unit was found.
	/// </summary>
	public static bool GetTargetAttackGrid(int x, int z, int orientation, int range, CharacterDataScript.Side side)
	{
		bool found = false;
		for (int i = 1; i <= range; i++)
		{
			int cx = x + DirX[orientation] * i;
			int cz = z + DirZ[orientation] * i;
			if (!Inside(cx, cz)) break;
			CurrentGrid[cx, cz].LineIntensity = 255;
			int occ = CurrentGrid[cx, cz].Occupied;
			bool target = false;
			if (occ >= 0)
			{
				GameScript.GameCharacter c = GameScript.GameCharacters[GameScript.BoardUnit[occ].GameCharacterInstanceIndex];
				target = c.SIDE != side && c.HP > 0;
			}
			CurrentGrid[cx, cz].UseAlternateSelectColor = !target;
			found |= target;
		}
		return found;
	}

	/// <summary>
	/// True when the cell lies on the unit's front or side lines within range.
	/// </summary>
	public static bool IsInAttackLines(int b, int x, int z, int range)
	{
		int o = GameScript.BoardUnit[b].Orientation;
		int dx = x - GameScript.BoardUnit[b].XCase;
		int dz = z - GameScript.BoardUnit[b].ZCase;
		if (dx != 0 && dz != 0) return false;
		int dist = Mathf.Abs(dx) + Mathf.Abs(dz);
		if (dist == 0 || dist > range) return false;
		int d = GetOrientation(0, 0, dx, dz);
		return d != ((o + 2) & 3);
	}

	/// <summary>
	/// Lights at 255 every cell within range steps of (x, z) (Manhattan distance), itself included.
	/// </summary>
	public static void GetRangeGrid(int x, int z, int range)
	{
		for (int cx = 0; cx < SizeX; cx++)
			for (int cz = 0; cz < SizeZ; cz++)
				if (Mathf.Abs(cx - x) + Mathf.Abs(cz - z) <= range) CurrentGrid[cx, cz].LineIntensity = 255;
	}

	/// <summary>
	/// Steps needed from (x, z) to every cell, walking only through cells without a unit; -1
	/// where it cannot be reached.
	/// </summary>
	public static int[,] Distances(int x, int z)
	{
		int[,] d = new int[SizeX, SizeZ];
		for (int cx = 0; cx < SizeX; cx++)
			for (int cz = 0; cz < SizeZ; cz++)
				d[cx, cz] = -1;
		Queue<int> q = new Queue<int>();
		d[x, z] = 0;
		q.Enqueue(x * SizeZ + z);
		while (q.Count > 0)
		{
			int c = q.Dequeue();
			int px = c / SizeZ, pz = c % SizeZ;
			for (int k = 0; k < 4; k++)
			{
				int nx = px + DirX[k], nz = pz + DirZ[k];
				if (!Inside(nx, nz) || d[nx, nz] >= 0 || CurrentGrid[nx, nz].Occupied >= 0) continue;
				d[nx, nz] = d[px, pz] + 1;
				q.Enqueue(nx * SizeZ + nz);
			}
		}
		return d;
	}

	/// <summary>
	/// Lights at 255 the cells that can be walked to in at most steps.
	/// </summary>
	public static void GetReachGrid(int x, int z, int steps)
	{
		int[,] d = Distances(x, z);
		for (int cx = 0; cx < SizeX; cx++)
			for (int cz = 0; cz < SizeZ; cz++)
				if (d[cx, cz] > 0 && d[cx, cz] <= steps) CurrentGrid[cx, cz].LineIntensity = 255;
	}

	public static void ClearWayPoint()
	{
		WayX.Clear();
		WayZ.Clear();
	}

	public static void AddWayPoint(int x, int z)
	{
		WayX.Add(x);
		WayZ.Add(z);
	}

	public static void RemoveLastWayPoint()
	{
		WayX.RemoveAt(WayX.Count - 1);
		WayZ.RemoveAt(WayZ.Count - 1);
	}

	/// <summary>
	/// Keeps only the first count points of the path.
	/// </summary>
	public static void CutWayPoint(int count)
	{
		while (WayX.Count > count) RemoveLastWayPoint();
	}

	public static int TotalWayPoint
	{
		get { return WayX.Count; }
	}

	public static int WayPointX(int i) { return WayX[i]; }
	public static int WayPointZ(int i) { return WayZ[i]; }

	public static bool IsIntoWayPoint(int x, int z)
	{
		for (int i = 0; i < WayX.Count; i++)
			if (WayX[i] == x && WayZ[i] == z) return true;
		return false;
	}

	/// <summary>
	/// The cell whose centre shows nearest the tap, within TapRadius, else false.
	/// </summary>
	static bool TappedCell(out int tx, out int tz)
	{
		tx = tz = -1;
		float best = TapRadius;
		for (int x = 0; x < SizeX; x++)
		{
			for (int z = 0; z < SizeZ; z++)
			{
				Vector3 p = GameScript.ScreenPos(CurrentGrid[x, z].Center);
				if (p.z <= 0) continue;
				float d = Mathf.Sqrt((p.x - TheJoyScript.MousePosition.x) * (p.x - TheJoyScript.MousePosition.x) + (p.y - TheJoyScript.MousePosition.y) * (p.y - TheJoyScript.MousePosition.y));
				if (d < best)
				{
					best = d;
					tx = x;
					tz = z;
				}
			}
		}
		return tx >= 0;
	}

	public static bool RayCastGridSelection()
	{
		int x, z;
		if (!TappedCell(out x, out z)) return false;
		if (x != CursorX || z != CursorZ)
			GameController.PlayExtra2D(GameController.GCO.Sound_Cursor, 0.5f);
		SetCursor(x, z);
		return true;
	}

	public static bool RayCastGridCursor()
	{
		int x, z;
		return TappedCell(out x, out z) && x == CursorX && z == CursorZ;
	}

	public static int RayCastGridSelectDirection()
	{
		int x, z;
		if (!TappedCell(out x, out z)) return -1;
		int b = GameScript.CurrentBoardUnitSelected;
		for (int d = 0; d < 4; d++)
		{
			if (GameScript.BoardUnit[b].XCase + DirX[d] == x && GameScript.BoardUnit[b].ZCase + DirZ[d] == z) return d;
		}
		return -1;
	}
}
