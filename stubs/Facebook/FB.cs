// Stand-in for the Facebook Unity SDK's FB, FBResult, FBSettings and OGActionType: a local player and friends from facebook.json, the session kept under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Facebook;

public sealed class FB
{
	public static string PlayerId;
	public static bool CancelLogin;
	public static readonly List<string> Posted = new List<string>();

	static JsonObject data;
	static readonly List<string> granted = new List<string>();

	public static bool IsInitialized { get; private set; }
	public static bool IsLoggedIn { get { return UserId != null; } }
	public static string UserId { get; private set; }
	public static string AccessToken { get; private set; }

	internal static JsonObject Data
	{
		get
		{
			if (data == null)
			{
				data = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Facebook", "facebook.json"))).AsObject();
			}
			return data;
		}
	}

	static IEnumerable<JsonNode> Users { get { return Data["users"].AsArray(); } }

	static string SessionFile { get { return Path.Combine(UnityEngine.Application.persistentDataPath, "facebook_session.json"); } }

	public static void Init(InitDelegate onInitComplete)
	{
		UserId = AccessToken = null;
		granted.Clear();
		if (File.Exists(SessionFile))
		{
			JsonNode session = JsonNode.Parse(File.ReadAllText(SessionFile));
			UserId = (string)session["user_id"];
			AccessToken = (string)session["access_token"];
			granted.AddRange(((string)session["scope"]).Split(','));
		}
		IsInitialized = true;
		if (onInitComplete != null)
		{
			onInitComplete();
		}
	}

	/// <summary>
	/// Logs in at once as PlayerId or the first user in facebook.json and calls back synchronously,
	/// whereas the SDK shows the Facebook login dialog and answers later.
	/// </summary>
	public static void Login(string scope, FacebookDelegate callback)
	{
		if (!CancelLogin)
		{
			string id = PlayerId ?? (string)Users.First()["id"];
			if (id != UserId)
			{
				granted.Clear();
				UserId = id;
				AccessToken = Guid.NewGuid().ToString("N");
			}
			foreach (string permission in scope.Split(','))
			{
				if (permission.Length > 0 && !granted.Contains(permission))
				{
					granted.Add(permission);
				}
			}
			Directory.CreateDirectory(Path.GetDirectoryName(SessionFile));
			File.WriteAllText(SessionFile, new JsonObject { ["user_id"] = UserId, ["access_token"] = AccessToken, ["scope"] = string.Join(",", granted) }.ToJsonString());
		}
		JsonObject text = new JsonObject { ["is_logged_in"] = !CancelLogin, ["user_id"] = CancelLogin ? "" : UserId, ["access_token"] = CancelLogin ? "" : AccessToken };
		if (callback != null)
		{
			callback(new FBResult(text.ToJsonString(), null));
		}
	}

	public static void Logout()
	{
		UserId = AccessToken = null;
		granted.Clear();
		File.Delete(SessionFile);
	}

	/// <summary>
	/// Answers locally and at once for a handful of me paths and POSTs under me/, whereas the SDK
	/// sends every query to the Graph API and calls back when the reply arrives.
	/// </summary>
	public static void API(string query, HttpMethod method, FacebookDelegate callback, Dictionary<string, string> formData)
	{
		string path = query.Trim('/').Split('?')[0];
		JsonNode me = Users.FirstOrDefault(u => (string)u["id"] == UserId);
		JsonObject answer = null;
		if (me == null)
		{
			Answer(callback, null, query);
			return;
		}
		if (path == "me")
		{
			answer = new JsonObject { ["id"] = UserId, ["name"] = (string)me["name"], ["currency"] = new JsonObject { ["user_currency"] = (string)me["currency"] } };
		}
		else if (path == "me/permissions")
		{
			answer = List(granted.Select(p => new JsonObject { ["permission"] = p, ["status"] = "granted" }));
		}
		else if (path == "me/friends" || path == "me/invitable_friends")
		{
			bool installed = path == "me/friends";
			answer = List(Users.Where(u => (string)u["id"] != UserId && (bool)u["installed"] == installed).Select(u => new JsonObject
			{
				["id"] = (string)u["id"],
				["name"] = (string)u["name"],
				["picture"] = new JsonObject { ["data"] = new JsonObject { ["url"] = "https://graph.facebook.com/" + (string)u["id"] + "/picture" } }
			}));
		}
		else if (method == HttpMethod.POST && path.StartsWith("me/"))
		{
			string form = formData == null ? "" : string.Join("&", formData.Select(kv => kv.Key + "=" + kv.Value));
			answer = new JsonObject { ["id"] = Post(path + " " + form) };
		}
		Answer(callback, answer, query);
	}

	/// <summary>
	/// Only records the request in Posted and shows no dialog, whereas the SDK opens the request
	/// dialog for the user to pick recipients.
	/// </summary>
	public static void AppRequest(string message, string[] to, List<object> filters, string[] excludeIds, int? maxRecipients, string data, string title, FacebookDelegate callback)
	{
		to = to ?? new string[0];
		JsonObject answer = null;
		if (IsLoggedIn)
		{
			answer = new JsonObject { ["request"] = Post("apprequest " + string.Join(",", to) + " " + message), ["to"] = new JsonArray(to.Select(id => (JsonNode)id).ToArray()) };
		}
		Answer(callback, answer, "apprequest");
	}

	/// <summary>
	/// Records the post in Posted without any dialog, whereas the SDK shows the feed dialog to the
	/// user.
	/// </summary>
	public static void Feed(string toId, string link, string linkName, string linkCaption, string linkDescription, string picture, string mediaSource, string actionName, string actionLink, string reference, Dictionary<string, string[]> properties, FacebookDelegate callback)
	{
		Answer(callback, IsLoggedIn ? new JsonObject { ["id"] = Post("feed " + toId + " " + linkName + " " + link) } : null, "feed");
	}

	public static void GetDeepLink(FacebookDelegate callback)
	{
		callback(new FBResult("", null));
	}

	static JsonObject List(IEnumerable<JsonObject> items)
	{
		return new JsonObject { ["data"] = new JsonArray(items.ToArray()) };
	}

	static string Post(string what)
	{
		Posted.Add(what);
		return UserId + "_" + Posted.Count;
	}

	static void Answer(FacebookDelegate callback, JsonObject answer, string query)
	{
		if (callback != null)
		{
			callback(answer == null ? new FBResult(null, IsLoggedIn ? "Unsupported request: " + query : "Not logged in") : new FBResult(answer.ToJsonString(), null));
		}
	}

	public abstract class CompiledFacebookLoader : UnityEngine.MonoBehaviour
	{
		protected abstract IFacebook fb { get; }
	}
}

public class FBResult
{
	public FBResult(string text, string error)
	{
		Text = text;
		Error = error;
	}

	public string Text { get; private set; }
	public string Error { get; private set; }
}

public sealed class FBSettings
{
	public static string AppId { get { return (string)FB.Data["app_id"]; } }
}

public sealed class OGActionType
{
	public static readonly OGActionType Send = new OGActionType();
	public static readonly OGActionType AskFor = new OGActionType();
}
