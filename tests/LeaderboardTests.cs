/*
 * Checks the leaderboard and Facebook login screens by driving a host and setting the FB class's
 * users, scores, login errors and cancels. Most tests open the leaderboard from area select, click
 * login, then read the ProfileDataDisplay rows for names, scores, medals, rank and panel sprite.
 * High scores are written straight to prefs beforehand, and the host's log shows what was sent to
 * Facebook and what came back.
 */
using System.Linq;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
	public class LeaderboardTests : HostTest
	{
		/// <summary>
		/// Every row in the scene; the assertions take them in the order the engine returns them.
		/// </summary>
		ProfileDataDisplay[] Rows()
		{
			return Object.FindObjectsOfType<ProfileDataDisplay>();
		}

		/// <summary>
		/// Sprite names of the enabled ranking sprites only, so a row without a medal gives an
		/// empty array.
		/// </summary>
		static string[] Medals(ProfileDataDisplay row)
		{
			return row.ranking.Where(m => m.enabled).Select(m => m.spriteName).ToArray();
		}

		/// <summary>
		/// Reads the saved prefs first so only that area's high score changes, then saves.
		/// </summary>
		void SaveHighScore(string area, int score)
		{
			var data = new PlayerData();
			data.ReadFromPrefs();
			data.SetHighScore(area, score);
			data.Save();
		}

		// From area select's bar, as a player opens it: the back button needs the menu shell that lives there.
		string OpenLeaderboard()
		{
			// Loads area select only when another scene is active.
			if (SceneManager.GetActiveScene().name != "AreaSelect")
			{
				host.Run("load Loader(AreaSelect)");
				host.Run("wait 0.5");
			}
			host.Run("click leaderboards");
			host.Run("wait 0.5");
			return host.Run("show");
		}

		[Fact]
		public void LoginPostsTheHighScoreAndShowsTheTopThreeAndTheOwnRank()
		{
			StartHost();
			// Five friends' scores; with the player's 3000 the board runs 9000, 7000, 5000, 4000,
			// 3000, so the player is fifth.
			foreach (var (id, name, score) in new[] { ("2", "Bea", 9000), ("3", "Cal", 7000), ("4", "Dee", 5000), ("5", "Eli", 4000), ("6", "Fay", 100) })
			{
				FB.AddUser(id, name, score);
			}
			SaveHighScore("Safari", 3000);
			host.Run("wait 3");
			host.Run("click tap-to-play");
			host.Run("wait 1");
			host.Run("click leaderboards");
			host.Run("wait 1");
			string screen = host.Run("show");
			Assert.Contains("button login", screen);
			// Before login there is a login button and no rows.
			Assert.DoesNotContain("row-name", screen);

			host.Run("click login");
			host.Run("wait 0.5");
			screen = host.Run("show");
			// The logged-in user's name is kept as USERNAME.
			Assert.Equal("Player", PlayerPrefs.GetString("USERNAME"));
			Assert.DoesNotContain("button login", screen);
			Assert.DoesNotContain("loading-text", screen);
			Assert.DoesNotContain("button share", screen);

			// The top three with their medals, then the player's own row with its place.
			ProfileDataDisplay[] rows = Rows();
			// Only the top three and the player's own row show; Eli and Fay get none.
			Assert.Equal(new[] { "Bea", "Cal", "Dee", "Player" }, rows.Select(r => r.userName.text));
			Assert.Equal(new[] { "9000", "7000", "5000", "3000" }, rows.Select(r => r.userScore.text));
			Assert.Equal(new[] { "medal_gold" }, Medals(rows[0]));
			Assert.Equal(new[] { "medal_silver" }, Medals(rows[1]));
			Assert.Equal(new[] { "medal_bronze" }, Medals(rows[2]));
			Assert.Empty(Medals(rows[3]));
			Assert.Equal("5", rows[3].userRank.text);
			Assert.Equal("container_you", rows[3].panel.spriteName);
			Assert.All(rows, r => Assert.NotNull(r.userImage.mainTexture));

			host.Run("click back");
			host.Run("wait 1");
			Assert.Equal("AreaSelect", SceneManager.GetActiveScene().name);

			// Logged in, a later visit posts and shows the board straight away.
			SaveHighScore("Default", 8000);
			screen = OpenLeaderboard();
			Assert.DoesNotContain("button login", screen);
			Assert.Equal(new[] { "Bea", "Player", "Cal" }, Rows().Select(r => r.userName.text));
			Assert.Equal("container_you", Rows()[1].panel.spriteName);
		}

		[Fact]
		public void AlonePlayerIsOfferedTheShareWhichReachesFacebook()
		{
			StartHost();
			OpenLeaderboard();
			host.Run("click login");
			host.Run("wait 0.5");
			string screen = host.Run("show");
			Assert.Contains("button share", screen);
			// Alone on the board: one gold row in the player's own panel, and a share button.
			Assert.Single(Rows());
			Assert.Equal(new[] { "medal_gold" }, Medals(Rows()[0]));
			Assert.Equal("container_you", Rows()[0].panel.spriteName);

			host.Run("click share");
			Assert.Contains(host.Log, line => line.StartsWith("Facebook share:"));
		}

		[Fact]
		public void ScoresWithoutThePlayerAddOnlyTheRowsShown()
		{
			StartHost();
			OpenLeaderboard();
			// The scores answer lists a friend only: the player has no row of their own.
			FBHolder.Instance.ParseFriendsList("{\"data\":[{\"score\":9000,\"user\":{\"id\":\"2\",\"name\":\"Bea\"}}]}");
			ProfileDataGroupDisplay group = Object.FindObjectOfType<ProfileDataGroupDisplay>();
			// Only Bea's row is built, and the group holds just the rows on screen.
			Assert.Equal(Rows(), group.displays);
			Assert.Equal("Bea", group.displays[0].userName.text);
		}

		[Fact]
		public void FailedOrCancelledLoginBringsTheLoginPanelBackAndARetryWorks()
		{
			StartHost();
			// A login error brings back the login panel with a cancel button and no loading text.
			FB.LoginError = "Login failed";
			OpenLeaderboard();
			host.Run("click login");
			host.Run("wait 0.2");
			string screen = host.Run("show");
			Assert.Contains("button login", screen);
			Assert.Contains("button cancel", screen);
			Assert.DoesNotContain("loading-text", screen);

			FB.LoginError = null;
			// A cancelled login keeps the panel and leaves the player logged out.
			FB.LoginCancelled = true;
			host.Run("click login");
			host.Run("wait 0.2");
			Assert.Contains("button cancel", host.Run("show"));
			Assert.False(FB.IsLoggedIn);

			FB.LoginCancelled = false;
			host.Run("click login");
			host.Run("wait 0.5");
			// The retry logs in: one row, the player's, and no cancel button.
			Assert.Single(Rows());
			Assert.DoesNotContain("button cancel", host.Run("show"));
		}

		[Fact]
		public void OfflineShowsOnlyTheMessageAndTriesNothing()
		{
			StartHost();
			OpenLeaderboard();
			host.Run("click login");
			host.Run("wait 0.5");
			// Logged in first, then offline; lines marks the log so only the later visit is
			// checked.
			Engine.InternetReachability = NetworkReachability.NotReachable;
			host.Run("click back");
			host.Run("wait 1");
			int lines = host.Log.Count;

			string screen = OpenLeaderboard();
			Assert.Contains("label internet-text: No internet connection.", screen);
			Assert.DoesNotContain("button login", screen);
			Assert.DoesNotContain("loading-text", screen);
			Assert.Empty(Rows());
			// No user request goes out while offline.
			Assert.DoesNotContain(host.Log.Skip(lines), line => line.Contains("APIUser"));
		}

		[Fact]
		public void FbLoginLogsInOnLoadAsksTheProfileAndThenThePublishPermissions()
		{
			StartHost();
			host.Run("load FbLogin");
			host.Run("wait 0.5");
			// Loading the scene logs in and logs the profile answer with the player's name.
			Assert.Contains(host.Log, line => line.Contains("\"name\":\"Player\""));
			host.Run("call FbLogin.LoginWithPublishPermission");
			host.Run("wait 0.1");
			Assert.Contains(host.Log, line => line.StartsWith(" Publish Permission : ") && line.Contains("publish_actions"));

			// A first launch: the SDK still initialises when the scene starts, and logs in once it is ready.
			FB.Reset();
			int lines = host.Log.Count;
			host.Run("load FbLogin");
			host.Run("wait 0.5");
			// Exactly one log in after the reset.
			Assert.Single(host.Log.Skip(lines), line => line == "log in");
			Assert.Contains(host.Log.Skip(lines), line => line.Contains("\"name\":\"Player\""));
		}

		[Fact]
		public void ProfileLoadersFillTheNameAndPicture()
		{
			StartHost();
			FB.AddUser("7", "Gus");
			OpenLeaderboard();
			host.Run("click login");
			host.Run("wait 0.5");
			// Both loaders get Gus's id; the name label and picture fill and the loading marker
			// goes.
			host.Run("call FacebookNameLoader.Load 7");
			host.Run("call FacebookPictureLoader.Load 7");
			string screen = host.Run("show");
			Assert.Contains("label profile-name: Gus", screen);
			Assert.DoesNotContain("profile-loading", screen);
			Assert.NotNull(GameObject.Find("profile-picture").GetComponent<UITexture>().mainTexture);
		}
	}
}
