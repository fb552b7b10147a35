// Stand-in for the maker's AppCenter server: data answered from the shipped Resources files, inbox messages kept under Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using System.Text.Json.Nodes;
using UnityEngine;

public static class AppCenterServer
{
	static readonly Dictionary<string, string> files = new Dictionary<string, string>
	{
		{ "pack", "AppCenterLocalData/packs.json" },
		{ "media", "AppCenterLocalData/media.json" },
		{ "balancing", "AppCenterLocalData/balancing.json" },
		{ "nightmare", "AppCenterLocalData/nightmare.json" },
		{ "levels", "GameDatas/levels" },
		{ "items", "GameDatas/items" }
	};

	public static string Request(string method, string path, IDictionary<string, string> variables, out string error)
	{
		error = null;
		string[] parts = path.Trim('/').Split('/');
		if (parts.Length == 3 && parts[0] == "inbox")
		{
			string dir = Path.Combine(Application.persistentDataPath, "servers", "appcenter", "inbox");
			string file = Path.Combine(dir, parts[2] + ".json");
			JsonArray inbox = File.Exists(file) ? JsonNode.Parse(File.ReadAllText(file)).AsArray() : new JsonArray();
			if (parts[1] == "post" && method == "POST" && variables != null && variables.ContainsKey("message"))
			{
				inbox.Add(JsonNode.Parse(variables["message"]));
				Directory.CreateDirectory(dir);
				File.WriteAllText(file, inbox.ToJsonString());
				return "{}";
			}
			if (parts[1] == "get")
			{
				if (File.Exists(file)) File.Delete(file);
				return inbox.ToJsonString();
			}
		}
		string asset;
		TextAsset text = method == "GET" && files.TryGetValue(path, out asset) ? Resources.Load<TextAsset>(asset) : null;
		if (text == null)
		{
			error = "404 Not Found: " + method + " " + path;
			return null;
		}
		return text.text;
	}
}
