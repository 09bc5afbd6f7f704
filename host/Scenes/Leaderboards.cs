using Facebook.Unity;
using PathologicalGames;
using Subscription.Tools;
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		static partial void RegisterLeaderboards(HostOptions options)
		{
			Screen("Leaderboards", Leaderboards);
		}

		/// <summary>The Facebook holder lives through every scene: the leaderboard and the run's game over post through it.</summary>
		static partial void PersistentLeaderboards(HostOptions options)
		{
			// A fresh process: the SDK not yet initialised, nobody logged in; the host's user is the one who logs in.
			FB.Reset();
			FB.LocalUserName = options.FacebookUser;
			FB.LoginError = options.FacebookLogin == "fail" ? "Login failed" : null;
			FB.LoginCancelled = options.FacebookLogin == "cancel";
			for (int i = 0; i < options.FacebookFriends.Count; i++)
			{
				string[] friend = options.FacebookFriends[i].Split('=');
				FB.AddUser("friend-" + i, friend[0], int.Parse(friend[1]));
			}
			Build.Add<FBHolder>("FBHolder").gameObject.AddComponent<DontDestroy>();
		}

		/// <summary>The leaderboard: offline message, login panel, loading, share, the rows' grid and pool, the player's profile.</summary>
		public static void Leaderboards()
		{
			GameObject root = Build.Obj("Leaderboards");
			root.AddComponent<AudioAdapter>();
			Leaderboard board = root.AddComponent<Leaderboard>();
			LeaderboardListener listener = root.AddComponent<LeaderboardListener>();
			board.anne = Build.Obj("anne", root.transform, false);
			board.internet = Build.Obj("internet", root.transform, false);
			Build.Label("internet-text", board.internet.transform, "No internet connection.");
			board.loginPanel = Build.Obj("login-panel", root.transform, false);
			Build.Label("login-text", board.loginPanel.transform, "Log in to Facebook to see your friends' scores.");
			Build.Button("login", board.loginPanel.transform, "LOG IN", board, "Login");
			board.cancel = Build.Button("cancel", board.loginPanel.transform, "CANCEL", listener, "ReturnToAreaSelect").gameObject;
			board.loading = Build.Obj("loading", root.transform, false);
			Build.Label("loading-text", board.loading.transform, "LOADING...");
			board.share = Build.Obj("share-panel", root.transform, false);
			Build.Label("share-text", board.share.transform, "Invite your friends to play!");
			Build.Button("share", board.share.transform, "SHARE", board, "ShareApp");
			Build.Button("back", root.transform, "BACK", listener, "ReturnToAreaSelect");

			GameObject rows = Build.Obj("rows", root.transform);
			ProfileDataGroupDisplay group = rows.AddComponent<ProfileDataGroupDisplay>();
			group.displays = new System.Collections.Generic.List<ProfileDataDisplay>();
			group.grid = rows.AddComponent<UIGrid>();
			group.grid.arrangement = UIGrid.Arrangement.Vertical;
			Build.Add<SpawnPool>("FacebookUser", root.transform).AddPrefab(FacebookUserRow().transform);

			// The player's profile: nothing in the game's code calls its loaders' Load(userId); the host's `call` does.
			GameObject profile = Build.Obj("profile", root.transform);
			FacebookPictureLoader picture = profile.AddComponent<FacebookPictureLoader>();
			Build.Set(picture, "texture", Build.Add<UITexture>("profile-picture", profile.transform));
			GameObject spinner = Build.Obj("profile-loading", profile.transform, false);
			Build.Label("profile-loading-text", spinner.transform, "LOADING...");
			Build.Set(picture, "loadingIndicator", spinner.transform);
			Build.Set(profile.AddComponent<FacebookNameLoader>(), "name", Build.Label("profile-name", profile.transform));
		}

		/// <summary>The "facebookUser" row prefab: name, score, picture, three medals (hidden), rank and its panel.</summary>
		static GameObject FacebookUserRow()
		{
			GameObject go = Build.Obj("facebookUser");
			ProfileDataDisplay row = go.AddComponent<ProfileDataDisplay>();
			row.panel = go.AddComponent<UISprite>();
			row.panel.spriteName = "container";
			row.userName = Build.Label("row-name", go.transform);
			row.userScore = Build.Label("row-score", go.transform);
			row.userImage = Build.Add<UITexture>("row-picture", go.transform);
			row.ranking = new UISprite[3];
			string[] medals = { "medal_gold", "medal_silver", "medal_bronze" };
			for (int i = 0; i < 3; i++)
			{
				row.ranking[i] = Build.Add<UISprite>("row-" + medals[i], go.transform);
				row.ranking[i].spriteName = medals[i];
				row.ranking[i].enabled = false;
			}
			row.userRank = Build.Label("row-rank", go.transform);
			return Engine.AsPrefab(go);
		}
	}
}
