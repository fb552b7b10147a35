/*
 * Facebook helpers that check a permissions reply for one granted permission and build a user's
 * picture URL from an id.
 */
using Boomlagoon.JSON;

namespace Branono.Utils
{
	public static class FacebookUtils
	{
		public static bool CheckForGrantedPermission(FBResult result, string permission)
		{
			JSONObject json = result.Error == null && result.Text != null ? JSONObject.Parse(result.Text) : null;
			JSONArray permissions = json == null ? null : json.GetArray("data");
			if (permissions == null)
			{
				return false;
			}
			foreach (JSONValue granted in permissions)
			{
				// Both fields must match in the same entry, so a permission listed as declined
				// gives false. An error, missing text or a missing data array also gives false.
				if (granted.Obj.GetString("permission") == permission && granted.Obj.GetString("status") == "granted")
				{
					return true;
				}
			}
			return false;
		}
	}

	public static class FacebookUserUtils
	{
		public static string GetPictureUrl(string id)
		{
			return "https://graph.facebook.com/" + id + "/picture";
		}
	}
}
