// Stand-in for the Facebook SDK (sign-in service, plain stand-in): a host-set local user and an in-memory Graph API.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Facebook.Unity
{
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isUnityShown);
	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public enum HttpMethod { GET, POST, DELETE }

	public interface IResult
	{
		string Error { get; }
		bool Cancelled { get; }
		IDictionary<string, object> ResultDictionary { get; }
		string RawResult { get; }
	}

	public interface IGraphResult : IResult
	{
		Texture2D Texture { get; }
	}

	public interface ILoginResult : IResult
	{
	}

	public interface IShareResult : IResult
	{
	}

	internal class Result : IGraphResult, ILoginResult, IShareResult
	{
		public string Error { get; set; }
		public bool Cancelled { get { return ResultDictionary != null && ResultDictionary.ContainsKey("cancelled"); } }
		public IDictionary<string, object> ResultDictionary { get; set; }
		public string RawResult { get; set; }
		public Texture2D Texture { get; set; }

		public static Result Of(object body)
		{
			string raw = Facebook.MiniJSON.Json.Serialize(body);
			return new Result { RawResult = raw, ResultDictionary = Facebook.MiniJSON.Json.Deserialize(raw) as Dictionary<string, object> };
		}

		public static Result Failed(string error)
		{
			Result r = Of(new Dictionary<string, object> { { "error", error } });
			r.Error = error;
			return r;
		}
	}

	public class AccessToken
	{
		public static AccessToken CurrentAccessToken { get; internal set; }
		public string UserId { get; internal set; }
		public IEnumerable<string> Permissions { get; internal set; }
	}

	// The SDK's own callback object: runs the answers queued since the last frame.
	internal class SdkCallbacks : MonoBehaviour
	{
		internal static readonly List<Action> pending = new List<Action>();
		private static SdkCallbacks runner;

		internal static void Later(Action callback)
		{
			if (runner == null)
			{
				GameObject go = new GameObject("UnityFacebookSDKPlugin");
				DontDestroyOnLoad(go);
				runner = go.AddComponent<SdkCallbacks>();
			}
			pending.Add(callback);
		}

		void Update()
		{
			Action[] due = pending.ToArray();
			pending.Clear();
			Array.ForEach(due, a => a());
		}
	}

	public static class FB
	{
		// Host-facing: who logs in, and how a login ends (LoginError set: fails with it; LoginCancelled: cancelled).
		public static string LocalUserId = "10000001";
		public static string LocalUserName = "Local Player";
		public static string LoginError;
		public static bool LoginCancelled;

		private static readonly Dictionary<string, string> users = new Dictionary<string, string>();
		private static readonly Dictionary<string, int> scores = new Dictionary<string, int>();

		public static bool IsInitialized { get; private set; }

		// Host-facing: a fresh process: not initialised, logged out, no users or scores, no login failure set.
		public static void Reset()
		{
			IsInitialized = false;
			AccessToken.CurrentAccessToken = null;
			LoginError = null;
			LoginCancelled = false;
			users.Clear();
			scores.Clear();
			SdkCallbacks.pending.Clear();
		}

		public static bool IsLoggedIn
		{
			get { return AccessToken.CurrentAccessToken != null; }
		}

		// Host-facing: another user the Graph knows, with a score on the leaderboard when given.
		public static void AddUser(string id, string name, int? score = null)
		{
			users[id] = name;
			if (score.HasValue)
			{
				scores[id] = score.Value;
			}
		}

		// Like the real SDK, the init completes on a later frame, never inside the call.
		public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null)
		{
			// onHideUnity is never called in this stub, unlike the Facebook SDK, which calls it
			// when its own dialogs hide or show the game.
			SdkCallbacks.Later(() =>
			{
				IsInitialized = true;
				if (onInitComplete != null)
				{
					onInitComplete();
				}
			});
		}

		/// <summary>
		/// Does nothing in this stub; the Facebook SDK logs an app activation event.
		/// </summary>
		public static void ActivateApp()
		{
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
		{
			LogIn(permissions, callback);
		}

		public static void LogInWithPublishPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
		{
			LogIn(permissions, callback);
		}

		// A login grants the asked permissions on top of those already granted.
		private static void LogIn(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			// No login dialog is shown in this stub: LoginError and LoginCancelled set the
			// outcome, while in the Facebook SDK the user answers a dialog.
			Result result;
			if (LoginError != null)
			{
				result = Result.Failed(LoginError);
			}
			else if (LoginCancelled)
			{
				result = Result.Of(new Dictionary<string, object> { { "cancelled", true } });
			}
			else
			{
				AccessToken old = AccessToken.CurrentAccessToken;
				IEnumerable<string> granted = (old != null ? old.Permissions : new string[0]).Union(permissions ?? new string[0]).ToList();
				AccessToken.CurrentAccessToken = new AccessToken { UserId = LocalUserId, Permissions = granted };
				users[LocalUserId] = LocalUserName;
				result = Result.Of(new Dictionary<string, object> { { "user_id", LocalUserId }, { "granted_permissions", granted } });
			}
			Answer(callback, (ILoginResult)result);
		}

		// Like the real SDK, answers arrive on a later frame, never inside the call.
		private static void Answer<T>(FacebookDelegate<T> callback, T result) where T : IResult
		{
			if (callback != null)
			{
				SdkCallbacks.Later(() => callback(result));
			}
		}

		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
		{
			Answer(callback, (IGraphResult)Graph(query, method, formData));
		}

		// Answers the Graph paths the game uses from memory.
		private static Result Graph(string query, HttpMethod method, IDictionary<string, string> formData)
		{
			// Only the paths handled below are answered, from memory; the Facebook SDK sends any
			// query to the Graph API over the network.
			if (!IsLoggedIn)
			{
				return Result.Failed("An active access token must be used to query information.");
			}
			string me = AccessToken.CurrentAccessToken.UserId;
			string path = query.Split('?')[0].Trim('/');
			string[] parts = path.Split('/');
			string id = parts[0] == "me" ? me : parts[0];
			if (path == "app/scores" && method == HttpMethod.GET)
			{
				return Result.Of(new Dictionary<string, object> { { "data", scores.OrderByDescending(s => s.Value).Select(s => new Dictionary<string, object>
				{
					{ "score", s.Value },
					{ "user", new Dictionary<string, object> { { "id", s.Key }, { "name", users[s.Key] } } }
				}).ToList() } });
			}
			if (path == "app/scores" && method == HttpMethod.DELETE)
			{
				scores.Remove(me);
				return Result.Of(new Dictionary<string, object> { { "success", true } });
			}
			if (path == "me/scores" && method == HttpMethod.POST)
			{
				string score;
				int value;
				if (formData == null || !formData.TryGetValue("score", out score) || !int.TryParse(score, out value))
				{
					return Result.Failed("(#100) Param score must be an integer");
				}
				scores[me] = value;
				return Result.Of(new Dictionary<string, object> { { "success", true } });
			}
			if (!users.ContainsKey(id) || method != HttpMethod.GET || parts.Length > 2 || (parts.Length == 2 && parts[1] != "picture"))
			{
				return Result.Failed("Unsupported request: " + method + " " + query);
			}
			if (parts.Length == 2)
			{
				// Any picture is a new 50 by 50 texture here, not the user's photo.
				Result picture = Result.Of(new Dictionary<string, object>());
				picture.Texture = new Texture2D(50, 50);
				return picture;
			}
			return Result.Of(new Dictionary<string, object> { { "id", id }, { "name", users[id] } });
		}

		public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
		{
			// Only logs and answers in this stub; the Facebook SDK shows a share dialog.
			Debug.Log("Facebook share: " + contentTitle + " | " + contentDescription + " | " + contentURL);
			Answer(callback, (IShareResult)Result.Of(new Dictionary<string, object> { { "postId", LocalUserId + "_1" } }));
		}
	}
}

namespace Facebook.MiniJSON
{
	public static class Json
	{
		// Objects become Dictionary<string, object>, arrays List<object>, numbers long or double; bad JSON gives null.
		public static object Deserialize(string json)
		{
			if (json == null)
			{
				return null;
			}
			try
			{
				return Plain(JsonConvert.DeserializeObject<JToken>(json, new JsonSerializerSettings { DateParseHandling = DateParseHandling.None }));
			}
			catch (JsonException)
			{
				return null;
			}
		}

		private static object Plain(JToken token)
		{
			switch (token == null ? JTokenType.Null : token.Type)
			{
				case JTokenType.Object:
					return ((JObject)token).Properties().ToDictionary(p => p.Name, p => Plain(p.Value));
				case JTokenType.Array:
					return token.Select(Plain).ToList();
				case JTokenType.Integer:
					return token.Value<long>();
				case JTokenType.Float:
					return token.Value<double>();
				case JTokenType.Null:
					return null;
				default:
					return ((JValue)token).Value;
			}
		}

		public static string Serialize(object obj)
		{
			return JsonConvert.SerializeObject(obj);
		}
	}
}
