using UnityEngine;

/// <summary>
/// Plays one looped track per mood on the controller's music source.
/// </summary>
public static class MusicManagerScript
{
	public enum Mood
	{
		None = 0,
		Title,
		PlayerTurn,
		TensionFast,
	}

	public static Mood CurrentMood = Mood.None;

	public static void ChangeMood(Mood m, bool force = false)
	{
		if (m == CurrentMood && !force) return;
		CurrentMood = m;

		AudioSource music = GameController.GCO.Music;
		music.Stop();
		if (m == Mood.None) return;

		music.clip = Resources.Load("Music/" + m) as AudioClip;
		music.loop = true;
		music.Play();
	}
}
