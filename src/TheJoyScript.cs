/*
 * Turns per-frame input into bit flags. Run gathers active touches in a 1280 by 720 space and maps
 * them onto registered virtual buttons, or onto JOY_A for a plain tap; JoyButton receives the bits
 * JoyRebond does not mask. The TouchZone queries read the finger list the last Run filled. Init
 * must come first: it allocates ListTouchFinger and sets a default accelerometer calibration.
 * CalibrateStart and CalibrateRun then average 120 accelerometer samples into CalibrationMatrix.
 */
using UnityEngine;

public static class TheJoyScript
{
	public const bool UseUnity4 = true;
	
	public static Vector3 AnalogDir = new Vector3(0, 0, 0);
	/// <summary>
	/// Bits from the JOY_ constants: JoyButton holds those reported by the last Run, and JoyRebond
	/// those suppressed until released.
	/// </summary>
	public static uint JoyButton = 0;
	public static uint JoyRebond = 0;
	
	public static Vector3 LastDirAcc = new Vector3(0, 0, 0);
	public static Vector3 LastDirJoy = new Vector3(0, 0, 0);
	
	/// <summary>
	/// Bit masks used by JoyButton, JoyRebond and VButton.joy; a TOUCH_FINGER button makes a tap
	/// count as JOY_A.
	/// </summary>
	public const uint JOY_UP = 1 << 0;
	public const uint JOY_DOWN = 1 << 1;
	public const uint JOY_LEFT = 1 << 2;
	public const uint JOY_RIGHT = 1 << 3;
	public const uint JOY_A = 1 << 4;
	public const uint JOY_B = 1 << 5;
	public const uint JOY_X = 1 << 6;
	public const uint JOY_Y = 1 << 7;
	
	public const uint JOY_START = 1 << 8;
	public const uint JOY_SELECT = 1 << 9;
	public const uint JOY_L = 1 << 10;
	public const uint JOY_R = 1 << 11;
	
	public const uint TOUCH_FINGER = 1 << 12;
	public const uint ALL_DIR = 1 << 13;
	
	public static Quaternion CalibrationMatrix;
	
	public static float DebugUnity = 90;
	private static Quaternion InconsistentUnity;
	
	public static int TypeController = 0;
	public static float ControllerArrival;

	public static int ScreenX;
	public static int ScreenY;

	public struct TouchFinger
	{
		public int x, y;
	};

	public static int TotalTouchFinger = 0;

	public static TouchFinger[] ListTouchFinger;
	public static TouchFinger MousePosition;
	public static TouchFinger MousePositionLocal;

	public static Vector3 CalibrationVector = new Vector3(0, 0, 0);
	public static ushort CalibrationFrameCpt = 0;

	public static KeyCode buttonc = KeyCode.A;


	private static float maxup = -10.0f;
	private static float maxdown = 10.0f;

	/// <summary>
	/// Flags at bits 20 and 19; the zero-valued TYPE_BUTTON and NEGATIVE_ACTIVATED stand for the
	/// flag being clear.
	/// </summary>
	public const int TYPE_AXIS = (1 << 20);
	public const int TYPE_BUTTON = (0 << 20);
	public const int POSITIVE_ACTIVATED = (1 << 19);
	public const int NEGATIVE_ACTIVATED = (0 << 19);

	/// <summary>
	/// Circular virtual button in the 1280 by 720 space: centre x, y, radius r and the JOY_ bit it
	/// sets.
	/// </summary>
	public struct VButton
	{
		public int x, y, r;
		public uint joy;
	};

	/// <summary>
	/// Room for 16 buttons; TotalVButton counts the used entries.
	/// </summary>
	private static VButton[] ListVButton = new VButton[16];
	private static int TotalVButton = 0;

	public static void Init()
	{
		LastDirAcc = new Vector3(0, 0, 0);
		LastDirJoy = new Vector3(0, 0, 0);
		
		CalibrationVector = new Vector3(0, 0, 0);
		
		AnalogDir = new Vector3(0, 0, 0);
		JoyButton = 0;
		JoyRebond = 0;
		
		CalibrationFrameCpt = 0;
		
		Vector3 DefaultAcceleration = new Vector3(-0.7f, 0, -0.7f);
		// The default calibration rotates the tilt (-0.7, 0, -0.7) onto (-1, 0, 0).
		CalibrationMatrix = Quaternion.FromToRotation(DefaultAcceleration, new Vector3(-1, 0, 0));
		DebugUnity = 90;
		// Fixed 90 degree turn about Z, applied to accelerometer readings in CalibrateRun.
		InconsistentUnity = Quaternion.Euler(0, 0, DebugUnity);
		ListTouchFinger = new TouchFinger[16];
		TotalTouchFinger = 0;
		TypeController = 0;
		ControllerArrival = 1.0f;

		TouchRebond = false;

		// Screen size used to scale touches; ResetScreenSize overrides it.
		ScreenX = Screen.width;
		ScreenY = Screen.height;
		TotalVButton = 0;
	}

	public static void ResetScreenSize(int x, int y)
	{
		ScreenX = x;
		ScreenY = y;
	}

	public static void ResetVButton()
	{
		TotalVButton = 0;
		// Marks every bit as bounced, so buttons held while the layout changes stay unreported
		// until released.
		JoyRebond = 0xFFFFFFFF;
	}

	public static void AddVButton(int x, int y, int r, uint joy)
	{
		int i;
		// A joy value already registered is ignored, so the first registration's position and
		// radius win.
		for (i = 0; i < TotalVButton; i++)
		{
			if (ListVButton[i].joy == joy)
				return;
		}
		ListVButton[TotalVButton].x = x;
		ListVButton[TotalVButton].y = y;
		ListVButton[TotalVButton].r = r;
		ListVButton[TotalVButton].joy = joy;
		// Adding the bit to JoyRebond means a finger already on the new button must lift before it
		// reports.
		if (joy == TOUCH_FINGER)
			JoyRebond |= JOY_A;
		else
			JoyRebond |= joy;
		TotalVButton++;
	}

	public static void ChangeController(int type)
	{
		// ControllerArrival is reset only on an actual change of type: 0 for type 1, 1 for any
		// other.
		if (type != TypeController)
		{
			TypeController = type;
			if (TypeController == 1)
				ControllerArrival = 0.0f;
			else
				ControllerArrival = 1.0f;
		}
	}

	public static void ClearTouch()
	{
		TotalTouchFinger = 0;
	}


	/// <summary>
	/// Half-open rectangle: x &lt;= fx &lt; x + tx and y &lt;= fy &lt; y + ty, so x 100 and tx 50
	/// covers 100 to 149. Returns false while TouchRebond is set.
	/// </summary>
	public static bool TouchZone(int x, int y, int tx, int ty)
	{
		int i;
		
		if (TouchRebond)
			return false;
		for (i = 0; i < TotalTouchFinger; i++)
		{
			int fx = ListTouchFinger[i].x;
			int fy = ListTouchFinger[i].y;
			if (fx >= x && fx < x + tx && fy >= y && fy < y + ty)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Same test with the ranges given as [x, x2) and [y, y2).
	/// </summary>
	public static bool TouchZone2(int x, int x2,int y, int y2)
	{
		int i;
		
		if (TouchRebond)
			return false;
		for (i = 0; i < TotalTouchFinger; i++)
		{
			int fx = ListTouchFinger[i].x;
			int fy = ListTouchFinger[i].y;
			if (fx >= x && fx < x2 && fy >= y && fy < y2)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Index of the first finger inside, or -1 (also while TouchRebond is set).
	/// </summary>
	public static int TouchZoneIndex(int x, int y, int tx, int ty)
	{
		int i;

		if (TouchRebond)
			return -1;
		for (i = 0; i < TotalTouchFinger; i++)
		{
			int fx = ListTouchFinger[i].x;
			int fy = ListTouchFinger[i].y;
			if (fx >= x && fx < x + tx && fy >= y && fy < y + ty)
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Ignores TouchRebond. Returns the first inside finger's vertical distance from the zone's
	/// middle, using integer ty / 2: y 100, ty 50 and finger y 110 give |125 - 110| = 15. Returns
	/// -1 when no finger is inside.
	/// </summary>
	public static float TouchZoneY(int x, int y, int tx, int ty)
	{
		int i;
		for (i = 0; i < TotalTouchFinger; i++)
		{
			int fx = ListTouchFinger[i].x;
			int fy = ListTouchFinger[i].y;
			if (fx >= x && fx < x + tx && fy >= y && fy < y + ty)
			{
				return Mathf.Abs(y + ty / 2 - fy);
			}
		}
		return -1;
	}

	/// <summary>
	/// Returns the squared distance, not an index, of the first finger within radius size: offset
	/// (6, 8) with size 10 gives 100. A finger on the centre gives 0 and no finger gives -1;
	/// TouchRebond is ignored.
	/// </summary>
	public static int TouchZonePOINT(int x, int y, int size)
	{
		int i;
		for (i = 0; i < TotalTouchFinger; i++)
		{
			int fx = ListTouchFinger[i].x;
			int fy = ListTouchFinger[i].y;
			int dx = fx - x;
			int dy = fy - y;
			dx = dx * dx + dy * dy;
			if (dx <= size * size)
			{
				return dx;
			}
		}
		return -1;
	}

	/// <summary>
	/// Same circle test, but returns the finger's index; Run uses it for virtual buttons.
	/// </summary>
	public static int TouchZonePOINT2(int x, int y, int size)
	{
		int i;
		for (i = 0; i < TotalTouchFinger; i++)
		{
			int fx = ListTouchFinger[i].x;
			int fy = ListTouchFinger[i].y;
			int dx = fx - x;
			int dy = fy - y;
			dx = dx * dx + dy * dy;
			if (dx <= size * size)
			{
				return i;
			}
		}
		return -1;
	}
	
	public static void CalibrateStart()
	{
		// Starts a 120-sample calibration from an identity rotation.
		CalibrationFrameCpt = 120;
		CalibrationVector = new Vector3(0, 0, 0);
		CalibrationMatrix = Quaternion.identity;
	}
	
	/// <summary>
	/// Each call adds one reading, with y negated and turned by InconsistentUnity, to
	/// CalibrationVector. It then rotates the running average direction onto (-1, 0, 0), returning
	/// true while samples remain.
	/// </summary>
	private static bool CalibrateRun()
	{
		if (CalibrationFrameCpt > 0)
		{
			Vector3 dir = InconsistentUnity * new Vector3(Input.acceleration.x, -Input.acceleration.y, Input.acceleration.z);
			// Normalize in order to only keep affine translation in the quaternion
			dir.Normalize();
			CalibrationVector += dir;
			dir = CalibrationVector;
			dir.Normalize();
			CalibrationMatrix = Quaternion.FromToRotation(dir, new Vector3(-1, 0, 0));
			
			CalibrationFrameCpt--;
		}
		return(CalibrationFrameCpt > 0);
	}
	
	/// <summary>
	/// True if k is held, otherwise pressed is passed through, so calls can be chained to OR
	/// several keys.
	/// </summary>
	private static bool test(KeyCode k, bool pressed)
	{
		if (Input.GetKey(k))
		{
			if (!testrebond)
			{
				testrebond = true;
			}
			pressed = true;
		}
		return pressed;
	}

	private static void testaxis(string name)
	{
		float value;
		value = Input.GetAxis(name);
	}

	private static Vector3 ShakeLowPass = new Vector3(0, 0, 0);
	public static bool TouchRebond = false;

	public static float ShakeTime = 0;
	public static float ShakeTimeCpt = 0;

	private static bool testrebond = false;

	public static void Run()
	{
		// JoyButton and the finger list are rebuilt from scratch on every call.
		JoyButton = 0;
		uint OtherDirection = 0;
		bool Touching = false;
		TotalTouchFinger = 0;

		int i;

		for (i = 0; i < Input.touchCount; i++)
		{
			Touch touch = Input.GetTouch(i);
			
			// Ended and cancelled touches are dropped, and fingers past the sixteenth are skipped.
			if (touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled)
			{
				if (TotalTouchFinger >= 16)
					continue;
				float rx = touch.position.x;
				float ry = touch.position.y;
				// video screen position (1280 like toute puissance)
				rx *= 1280;
				ry *= 720;
				// On a 1920 by 1080 screen, a touch at (960, 270) becomes (640, 180), then y 540
				// after the flip below.
				rx /= ScreenX;
				ry /= ScreenY;
				// on renverse y car le touch screen zero correspond au haut de l'ecran et non au bas...
				ry = 720 - ry;
				
				// The overscan offset is removed and the rest divided by the scale, so offset 0
				// and scale 1 leave the value unchanged.
				rx -= GameController.AndroidTVOverscanOffsetPixelX;
				ry -= GameController.AndroidTVOverscanOffsetPixelY;
				
				rx /= GameController.AndroidTVOverscan;
				ry /= GameController.AndroidTVOverscan;
				// While TouchRebond is set, fingers are not stored, yet Touching still becomes
				// true, so TouchRebond clears only on a frame with no active touch.
				if (!TouchRebond)
				{
					ListTouchFinger[TotalTouchFinger].x = (int)rx;
					ListTouchFinger[TotalTouchFinger].y = (int)ry;
					TotalTouchFinger++;
				}
				
				Touching = true;
			}
		}
		// if there is no defined V button , then touching = A
		if (TotalVButton == 0)
		{
			if (TotalTouchFinger > 0)
			{
				MousePosition.x = ListTouchFinger[0].x;
				MousePosition.y = ListTouchFinger[0].y;
				OtherDirection |= JOY_A;
			}
		}

		// check if we are touching near the virtual pad

		bool HasPadJoy = false;
		bool NotPad = false;

		// The box's maximum starts at (1290, 730), past the 1280 by 720 space, so it always runs
		// from the smallest direction-button edge to at least there; buttons spanning x 60 to 220
		// give 60 to 1290.
		int MinPadX = 2048;
		int MinPadY = 2048;
		int MaxPadX = 1290;
		int MaxPadY = 730;
		for (i = 0; i < TotalVButton; i++)
		{
			if (ListVButton[i].joy == TOUCH_FINGER)
			{
				// The first finger counts as A only when its y is below 684.
				if (TotalTouchFinger > 0 && ListTouchFinger[0].y < 684)
				{
					MousePosition.x = ListTouchFinger[0].x;
					MousePosition.y = ListTouchFinger[0].y;
					OtherDirection |= JOY_A;
				}
			}
			else
			{
				int fx = TouchZonePOINT2(ListVButton[i].x, ListVButton[i].y, ListVButton[i].r);
				
				if (fx >= 0)
				{
					OtherDirection |= ListVButton[i].joy;
					// A hit on any button other than A sets NotPad, which later clears A.
					if (ListVButton[i].joy != JOY_A)
						NotPad = true;
				}
				if (ListVButton[i].joy == JOY_UP || ListVButton[i].joy == JOY_DOWN || ListVButton[i].joy == JOY_LEFT || ListVButton[i].joy == JOY_RIGHT)
				{
					int minx2 = ListVButton[i].x - ListVButton[i].r;
					int maxx2 = ListVButton[i].x + ListVButton[i].r;
					if (minx2 < MinPadX)
						MinPadX = minx2;
					if (maxx2 > MaxPadX)
						MaxPadX = maxx2;
					minx2 = ListVButton[i].y - ListVButton[i].r;
					maxx2 = ListVButton[i].y + ListVButton[i].r;
					if (minx2 < MinPadY)
						MinPadY = minx2;
					if (maxx2 > MaxPadY)
						MaxPadY = maxx2;
					HasPadJoy = true;
				}
			}
		}
		if (HasPadJoy)
		{
			// A finger inside the direction-pad box clears the A that a tap set.
			if (TouchZone2(MinPadX, MaxPadX, MinPadY, MaxPadY))
				OtherDirection &= ~JOY_A;
		}
		if (NotPad)
			OtherDirection &= ~JOY_A;

		// restart virtual pad if no touch
		if (!Touching)
			TouchRebond = false;

		// control rebond
		uint Direction = OtherDirection;

		// A bit is reported unless JoyRebond masks it, and JoyRebond keeps only the bits still held
		// now. A press that the code marks in JoyRebond reports once; an unmarked held one, every
		// frame.
		OtherDirection &= ~JoyRebond;
		JoyButton |= OtherDirection;
		// With JoyRebond = JOY_A | JOY_B and only A held, nothing is reported and JoyRebond
		// becomes JOY_A, so the next B press reports at once.
		JoyRebond &= Direction;
	}
}
