// Stand-in for the Facebook SDK for Unity (Facebook.Unity): one local stand-in user signs in, and the
// Graph calls the game makes answer from in-memory state. Nothing leaves the process.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace Facebook.Unity
{
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isUnityShown);
	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public enum HttpMethod { GET, POST }

	public interface IResult
	{
		string Error { get; }
		IDictionary<string, object> ResultDictionary { get; }
		string RawResult { get; }
	}

	public interface IGraphResult : IResult
	{
		Texture2D Texture { get; }
	}

	public interface ILoginResult : IResult { }

	public interface IShareResult : IResult { }

	public class AccessToken
	{
		public static AccessToken CurrentAccessToken { get; internal set; }
		public string UserId { get; internal set; }
		public IEnumerable<string> Permissions => permissions;
		internal readonly List<string> permissions = new List<string>();
	}

	// A post made through FB.API("me/photos") or FB.FeedShare.
	public class FBPost
	{
		public string Id;
		public string UserId;
		public string Kind;                                  // "photo" or "feed"
		public Dictionary<string, string> Fields = new Dictionary<string, string>();
		public byte[] Image;
	}

	class Result : IGraphResult, ILoginResult, IShareResult
	{
		public string Error { get; }
		public IDictionary<string, object> ResultDictionary { get; }
		public string RawResult { get; }
		public Texture2D Texture { get; }

		public Result(Dictionary<string, object> dict, Texture2D texture = null)
		{
			ResultDictionary = dict;
			RawResult = JsonSerializer.Serialize(dict);
			Texture = texture;
		}

		public Result(string error)
		{
			Error = error;
			RawResult = string.Empty;
		}

		public override string ToString() => Error != null ? "Error: " + Error : RawResult;
	}

	public static class FB
	{
		// Settings the host sets: the one local user a login signs in.
		public static string LocalUserId = "1000";
		public static string LocalUserName = "Local Player";

		// What the stand-in has stored: each user's posted score, and every post in order.
		public static readonly Dictionary<string, (string name, long score)> Scores = new Dictionary<string, (string name, long score)>();
		public static readonly List<FBPost> Posts = new List<FBPost>();

		// Set by a test's own call: the user cancels each login dialog.
		public static bool CancelLogin;

		public static bool IsLoggedIn => AccessToken.CurrentAccessToken != null;

		public static void Reset()
		{
			AccessToken.CurrentAccessToken = null;
			CancelLogin = false;
			Scores.Clear();
			Posts.Clear();
		}

		public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null)
		{
			// Here the callback runs at once, inside Init, and onHideUnity is never used; the SDK
			// calls back only after its initialization finishes.
			onInitComplete?.Invoke();
		}

		public static void LogOut()
		{
			AccessToken.CurrentAccessToken = null;
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback = null)
		{
			LogIn(permissions, callback);
		}

		public static void LogInWithPublishPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback = null)
		{
			LogIn(permissions, callback);
		}

		/// <summary>
		/// No login dialog appears here: unless CancelLogin is set, every asked permission is
		/// granted at once.
		/// </summary>
		static void LogIn(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			if (CancelLogin)
			{
				callback?.Invoke(new Result(new Dictionary<string, object> { ["cancelled"] = true }));
				return;
			}
			var token = AccessToken.CurrentAccessToken ?? new AccessToken { UserId = LocalUserId };
			token.permissions.AddRange(permissions.Except(token.permissions));
			AccessToken.CurrentAccessToken = token;
			callback?.Invoke(new Result(new Dictionary<string, object> { ["user_id"] = token.UserId, ["granted_permissions"] = token.permissions.ToList() }));
		}

		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
		{
			// The answer comes from memory and the callback runs before API returns, where the SDK
			// sends a Graph request and calls back later.
			var result = Graph(query, method, formData, null);
			callback?.Invoke(result);
		}

		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, WWWForm formData)
		{
			var result = Graph(query, method, formData.fields.ToDictionary(f => f.Key, f => f.Value), formData.files.FirstOrDefault().data);
			callback?.Invoke(result);
		}

		public static void FeedShare(string toId = "", Uri link = null, string linkName = "", string linkCaption = "", string linkDescription = "", Uri picture = null, string mediaSource = "", FacebookDelegate<IShareResult> callback = null)
		{
			if (!IsLoggedIn)
			{
				callback?.Invoke(new Result("not logged in"));
				return;
			}
			var fields = new Dictionary<string, string>
			{
				["to"] = toId, ["link"] = link?.ToString(), ["name"] = linkName, ["caption"] = linkCaption,
				["description"] = linkDescription, ["picture"] = picture?.ToString(), ["source"] = mediaSource
			};
			// No share dialog appears here: the post is stored at once and the callback gets its
			// id.
			callback?.Invoke(Post("feed", fields, null));
		}

		static Result Post(string kind, Dictionary<string, string> fields, byte[] image)
		{
			var post = new FBPost { Id = (Posts.Count + 1).ToString(), UserId = AccessToken.CurrentAccessToken.UserId, Kind = kind, Fields = fields, Image = image };
			Posts.Add(post);
			return new Result(new Dictionary<string, object> { ["id"] = post.Id });
		}

		static Result Graph(string query, HttpMethod method, IDictionary<string, string> formData, byte[] image)
		{
			if (!IsLoggedIn)
				return new Result("not logged in");
			string me = AccessToken.CurrentAccessToken.UserId;
			string path = query.Split('?')[0].Trim('/');
			// Any picture query gets a new blank 128 by 128 texture whatever size it asks for,
			// where the Graph API returns the user's image.
			if (path.EndsWith("/picture"))
				return new Result(new Dictionary<string, object>(), new Texture2D(128, 128));
			if (path == "me" && method == HttpMethod.GET)
				return new Result(new Dictionary<string, object> { ["id"] = me, ["name"] = LocalUserName });
			if (path == "me/scores" && method == HttpMethod.POST)
			{
				Scores[me] = (LocalUserName, long.Parse(formData["score"]));
				return new Result(new Dictionary<string, object> { ["success"] = true });
			}
			if (path == "me/score" && method == HttpMethod.GET)
				return ScoreList(Scores.Where(s => s.Key == me).Select(s => (s.Key, s.Value.name, s.Value.score)));
			if (path == "app/scores" && method == HttpMethod.GET)
				return ScoreList(Scores.OrderByDescending(s => s.Value.score).Select(s => (s.Key, s.Value.name, s.Value.score)));
			if (path == "me/photos" && method == HttpMethod.POST)
				return Post("photo", new Dictionary<string, string>(formData), image);
			// Any other path or method gets an error result here.
			return new Result("unsupported query: " + query);
		}

		// The shape of the Graph API's score lists: {"data":[{"score":n,"user":{"id","name"}}, ...]}.
		static Result ScoreList(IEnumerable<(string id, string name, long score)> scores)
		{
			var data = scores.Select(s => (object)new Dictionary<string, object>
			{
				["score"] = s.score,
				["user"] = new Dictionary<string, object> { ["id"] = s.id, ["name"] = s.name }
			}).ToList();
			return new Result(new Dictionary<string, object> { ["data"] = data });
		}
	}
}
