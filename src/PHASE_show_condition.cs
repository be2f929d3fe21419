/*
 * Shows the battle's title, victory and defeat texts while the intro camera runs, then starts the
 * pre-turn phase. SetConditions stores the texts for the current language. Start initializes every
 * unit and item and hands the texts to ShowConditionsScript. Update keeps going until that script
 * reports it has finished.
 */
using UnityEngine;

public static class PHASE_show_condition
{
	static string VictoryCondition = "";
	static string DefeatCondition = "";
	static string TitleConditions = "";
	
	/// <summary>
	/// Calls for any other language are ignored, so texts can be passed once per language and only
	/// the matching set is kept. A later matching call overwrites an earlier one.
	/// </summary>
	public static void SetConditions(string title, string victory,string defeat, int lang)
	{
		if (lang != GameController.CurrentLanguage)
		{
			return;
		}
		TitleConditions = title;
		VictoryCondition = victory;
		DefeatCondition=defeat;
	}
	
	public static void Start()
	{
		for (int i = 0; i < GameScript.TotalBoardUnit; i++)
		{
			GameScript.StartInitCharacter(i);
		}
		for (int i = 0; i < GameScript.TotalBoardItem; i++)
		{
			GameScript.StartInitItem(i, new Vector3(0,1,0));
		}
		
		GameController.ColorFade = new Color(0.0f, 0.0f, 0.0f, 1.0f);
		GameController.SpeedFade = -2.0f;
		
		GameScript.GamePhase = GameScript.GamePhaseMode.PHASE_show_conditions;
		
		ShowConditionsScript.Init(TitleConditions, VictoryCondition, DefeatCondition);
		
		MusicManagerScript.ChangeMood(MusicManagerScript.Mood.TensionFast,true);
		
		// The clipping heights are set as global shader values before the battle view is shown.
		Shader.SetGlobalFloat("_MinimumY",GameScript.CameraShaderClipperMinimumY);
		Shader.SetGlobalFloat("_MinimumY2",GameScript.CameraShaderClipperMinimumY2);
		
		
		GameController.GetRatFromPool();
		GameController.GetRatFromPool();
		GameController.GetRatFromPool();
	}
	
	public static void Update(float dt)
	{
		GameScript.MoveCameraIntroMode(dt * 1.0f);
		
		if (ShowConditionsScript.Update(dt))
		{
			PHASE_pre_turn.Start();
		}
	}
}
