using UnityEngine;

/// <summary>
/// The panel that opens a battle with its title and its victory and defeat conditions.
/// </summary>
public static class ShowConditionsScript
{
	static string Title, Victory, Defeat;
	static float Cpt;

	public static void Init(string title, string victory, string defeat)
	{
		Title = title;
		Victory = victory;
		Defeat = defeat;
		Cpt = 0;
		HelpBarScript.Reset();
	}

	/// <summary>
	/// Draws the panel; true on the first tap once it has been shown for a second.
	/// </summary>
	public static bool Update(float dt)
	{
		Cpt += dt;
		SpriteRenderer s = GameController.SpriteOverlay;
		s.SetRenderingParametersIndex(3);
		s.Insert2DBox(new Vector3(190, 200, 1), 900, 260, new Color(0, 0, 0, 0.6f));
		s.SetRenderingParametersIndex(0);
		s.Insert2DFont32(0, new Vector3(640, 250, 1), new Vector3(1.2f, 1.2f, 1), new Color32(255, 220, 120, 255), Title, FontStyle.Bold, true);
		s.Insert2DFont32(0, new Vector3(640, 330, 1), new Vector3(0.9f, 0.9f, 1), new Color32(128, 255, 128, 255), Victory, FontStyle.Normal, true);
		s.Insert2DFont32(0, new Vector3(640, 390, 1), new Vector3(0.9f, 0.9f, 1), new Color32(255, 128, 128, 255), Defeat, FontStyle.Normal, true);

		if (Cpt > 1 && (TheJoyScript.JoyButton & TheJoyScript.JOY_A) != 0)
		{
			TheJoyScript.JoyRebond |= TheJoyScript.JOY_A;
			return true;
		}
		return false;
	}
}
