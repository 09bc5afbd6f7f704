/*
 * Covers the title screen: the delay before tap-to-play appears, the Escape quit popup and how it
 * blocks taps, quitting, and skipping the tutorial; each test starts its own host.
 */
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
	public class TitleTests : HostTest
	{
		[Fact]
		public void TapToPlayShowsAfterTheDelayAndLoadsTheNextScene()
		{
			StartHost();
			Assert.DoesNotContain("TAP TO PLAY", host.Run("show"));
			// Three seconds pass before the tap-to-play prompt is shown.
			host.Run("wait 3");
			Assert.Contains("label tap-to-play-label: TAP TO PLAY", host.Run("show"));

			host.Run("click tap-to-play");
			host.Run("wait 0.1");
			Assert.Equal("AreaSelect", SceneManager.GetActiveScene().name);
		}

		[Fact]
		public void EscapeAsksToQuitIgnoringTapsAndNoClosesItTapsReturningAfterADelay()
		{
			StartHost();
			// A returning player: only the title answers Escape here (the menu shell comes with area select).
			PlayerPrefs.SetInt(PrefsKeyNames.GAME_SCREEN_FIRST_RUN, 1);
			host.Run("wait 3");
			host.Run("key Escape");
			string screen = host.Run("show");
			Assert.Contains("popup: Generic-2Button", screen);
			Assert.Contains("label body: Quit game?", screen);

			// A tap while the popup shows is ignored.
			host.Run("click tap-to-play");
			Assert.Equal("Title", SceneManager.GetActiveScene().name);

			// button-1 is No and closes the quit popup.
			host.Run("click button-1");
			// The tap that closed the popup does not start the game: taps return after 0.3 s.
			host.Run("click tap-to-play");
			Assert.Equal("Title", SceneManager.GetActiveScene().name);
			// Waits past the 0.3 s after which taps work again.
			host.Run("wait 0.5");
			Assert.DoesNotContain("popup:", host.Run("show"));
			host.Run("click tap-to-play");
			host.Run("wait 0.1");
			Assert.Equal("AreaSelect", SceneManager.GetActiveScene().name);
		}

		[Fact]
		public void YesQuitsTheGame()
		{
			StartHost();
			host.Run("wait 3");
			host.Run("key Escape");
			// button-0 is Yes; the host reports that the game quit.
			Assert.Contains("the game quit", host.Run("click button-0"));
			Assert.True(host.Quit);
		}

		[Fact]
		public void SkipTutorialMarksTheFirstRunDone()
		{
			StartHost();
			// Re-registers the Title scene so skipTutorial is set on its controller as soon as the
			// scene is built, before the scene runs.
			Engine.RegisterScene("Title", () =>
			{
				Scenes.Title();
				Object.FindObjectOfType<TitleSceneController>().skipTutorial = true;
			});
			SceneManager.LoadScene("Title");
			host.Run("wait 0.1");
			// Skipping stores the first-run flag and marks the tutorial done in the player data.
			Assert.Equal(1, PlayerPrefs.GetInt(PrefsKeyNames.GAME_SCREEN_FIRST_RUN));
			var data = new PlayerData();
			data.ReadFromPrefs();
			Assert.True(data.tutorialDone);
		}
	}
}
