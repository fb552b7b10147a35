// Stand-in for the maker's cloud save server: one save per app and player (social id, else device) kept under Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using System.Text.Json.Nodes;
using UnityEngine;

public static class CloudServer
{
	public static string Request(string path, IDictionary<string, string> fields, out string error)
	{
		error = null;
		string[] parts = path.Trim('/').Split('/');
		string user = Field(fields, "social_id");
		if (user.Length == 0)
		{
			user = Field(fields, "device");
		}
		JsonObject answer = new JsonObject { ["id"] = Field(fields, "request_id"), ["status"] = 200 };
		if (parts.Length != 3 || parts[0] != "cloud" || user.Length == 0)
		{
			answer["status"] = 400;
			return answer.ToJsonString();
		}
		string dir = Path.Combine(Application.persistentDataPath, "servers", "cloud", parts[1]);
		string file = Path.Combine(dir, user + ".json");
		switch (parts[2])
		{
			case "auth":
				break;
			case "push":
				if (Field(fields, "data").Length == 0)
				{
					answer["status"] = 400;
					break;
				}
				Directory.CreateDirectory(dir);
				File.WriteAllText(file, new JsonObject
				{
					["version"] = int.Parse(Field(fields, "version")),
					["timestamp"] = long.Parse(Field(fields, "timestamp")),
					["data"] = JsonNode.Parse(Field(fields, "data"))
				}.ToJsonString());
				break;
			case "pull":
				if (File.Exists(file))
				{
					foreach (KeyValuePair<string, JsonNode> saved in JsonNode.Parse(File.ReadAllText(file)).AsObject())
					{
						answer[saved.Key] = saved.Value.DeepClone();
					}
				}
				break;
			default:
				answer["status"] = 405;
				break;
		}
		return answer.ToJsonString();
	}

	static string Field(IDictionary<string, string> fields, string name)
	{
		string value;
		return fields != null && fields.TryGetValue(name, out value) && value != null ? value : "";
	}
}
