/*
 * Read-only in-app pack description built once from a JSON object, with a map from product keys to
 * integer amounts.
 */
using System.Collections.Generic;
using Boomlagoon.JSON;

namespace Branono
{
	public class InAppPack
	{
		public InAppPack(JSONObject json)
		{
			ProductId = json.GetString("productId");
			Index = (int)json.GetNumber("index");
			Consumable = json["consumable"].Boolean;
			InsightsId = (int)json.GetNumber("insightsId");
			Products = new Dictionary<string, int>();
			// Each member of the products object becomes one entry, with its number truncated to
			// int (for example, 2.9 gives 2).
			foreach (KeyValuePair<string, JSONValue> kvp in json.GetObject("products"))
			{
				Products[kvp.Key] = (int)kvp.Value.Number;
			}
		}

		public string ProductId { get; private set; }
		public int Index { get; private set; }
		public bool Consumable { get; private set; }
		public int InsightsId { get; private set; }
		public Dictionary<string, int> Products { get; private set; }
	}
}
