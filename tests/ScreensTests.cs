/*
 * Checks the screens outside battle: the logo movie and fade into the title, the language flags,
 * the tutorial lessons and the ending links. ToMode jumps straight to a mode and language,
 * skipping the title.
 */
using UnityEngine;
using Xunit;

public class ScreensTests
{
	static void ToMode(GameController.Mode m, int lang)
	{
		Play.NewGame();
		// One frame lets the controller start before its mode and language are overwritten.
		Play.Frames(1);
		GameController.CurrentLanguage = lang;
		GameController.CurrentMode = m;
		// Clearing InitPhaseGameDone makes the new mode run its set-up again; In and ToTitle also
		// wait on this flag.
		GameController.InitPhaseGameDone = false;
		Play.Frames(40);
	}

	[Fact]
	public void StartPlaysTheLogoMovieThenFadesIntoTheTitle()
	{
		Play.NewGame();
		Play.Frames(1);
		// The logo movie must start on the very first frame.
		Assert.Equal(GameController.LogoMovieFile, Host.LastMovie);
		Assert.True(Play.Until(() => GameController.CurrentMode == GameController.Mode.TITLE));
		Play.Frames(2);
		float a = GameController.ColorFade.a;
		Play.Frames(10);
		// The fade's alpha must fall as the title appears.
		Assert.True(GameController.ColorFade.a < a);
	}

	[Theory]
	[InlineData(278, 0)]
	[InlineData(636, 2)]
	[InlineData(1016, 1)]
	public void AFlagPicksTheLanguageAndOpensTheBattle(int x, int lang)
	{
		Play.NewGame();
		Play.ToTitle();
		Play.Tap(x, 524);
		Assert.Equal(lang, GameController.CurrentLanguage);
		Assert.True(Play.Until(() => Play.In(GameScript.GamePhaseMode.PHASE_show_conditions)));
	}

	[Fact]
	public void ATapOffTheFlagsDoesNothingAndEscapeQuits()
	{
		Play.NewGame();
		Play.ToTitle();
		// y 200 is well above the flags at y 524.
		Play.Tap(640, 200);
		Play.Frames(60);
		Assert.Equal(GameController.Mode.TITLE, GameController.CurrentMode);
		Assert.False(GameController.WantExit);
		// Escape on the title asks the host to quit.
		Play.Key(KeyCode.Escape);
		Assert.True(Host.QuitCalled);
	}

	[Fact]
	public void TutorialMenuOpensALessonAndCaptionsAdvanceBackToTheMenu()
	{
		ToMode(GameController.Mode.TUTORIAL, 2);
		Assert.True(Play.Shows("Comment se deplacer"));
		Assert.True(Play.Shows("Retour sur la page titre"));

		// A first tap highlights "How to use items", a tap on it opens its three captions.
		Play.Tap(640, 392);
		Play.Frames(5);
		Play.Tap(640, 392);
		Play.Frames(3);
		Assert.True(Play.Shows("Depuis le menu OBJETS, choisissez votre objet"));
		// A tap anywhere in the lesson advances to the next caption.
		Play.Tap(640, 300);
		Play.Frames(2);
		Assert.True(Play.Shows("Cliquez sur le bouton UTILISER pour valider votre choix"));
		// Escape inside a lesson goes back to the tutorial menu, without quitting.
		Play.Key(KeyCode.Escape);
		Play.Frames(2);
		Assert.True(Play.Shows("Comment se deplacer"));
		Assert.False(Host.QuitCalled);

		// The entry is still highlighted, so one tap opens it; after its three captions the menu
		// returns.
		Play.Tap(640, 392);
		for (int i = 0; i < 3; i++)
		{
			Play.Frames(3);
			Play.Tap(640, 300);
		}
		Play.Frames(3);
		Assert.True(Play.Shows("Comment se deplacer"));
	}

	[Fact]
	public void TutorialBackToTitleFadesToTheTitle()
	{
		ToMode(GameController.Mode.TUTORIAL, 0);
		// Two taps: one highlights "back to title", the next confirms it, after which Escape quits
		// again.
		Play.Tap(640, 520);
		Play.Frames(5);
		Play.Tap(640, 520);
		Assert.True(Play.Until(() => GameController.CurrentMode == GameController.Mode.TITLE));
		Assert.True(GameController.EscapeIsQuit);
	}

	[Fact]
	public void EndingLinkOpensTheLanguagesPortfolioAndExitLeadsToTheTutorial()
	{
		ToMode(GameController.Mode.ENDING, 1);
		// The link tap must open the portfolio page for the current language, 1.
		Play.Tap(600, 620);
		Assert.Equal("http://studio.example/?portfolio=thermidor1789&lang=ja", Host.LastURL);
		// Exit leads to the tutorial, still shown in Japanese.
		Play.Tap(100, 620);
		Assert.True(Play.Until(() => GameController.CurrentMode == GameController.Mode.TUTORIAL && GameController.InitPhaseGameDone));
		Assert.True(Play.Shows("タイトルに戻る"));
	}
}
