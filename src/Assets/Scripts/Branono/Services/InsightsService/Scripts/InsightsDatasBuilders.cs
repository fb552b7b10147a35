/*
 * Static builders that each put their string arguments into a new JSONObject under fixed
 * snake_case keys. Every Build call returns a fresh object, so a caller can change its copy
 * without touching any other result.
 */
using Boomlagoon.JSON;

namespace Branono
{
	public static class InsightsSocialConnectionDatasBuilder
	{
		public static JSONObject Build(string deviceId)
		{
			JSONObject json = new JSONObject();
			json["device_id"] = deviceId;
			return json;
		}
	}

	public static class InsightsPaymentDatasBuilder
	{
		public static JSONObject Build(string transactionId, string price, string currency)
		{
			JSONObject json = new JSONObject();
			json["transaction_id"] = transactionId;
			json["price"] = price;
			json["currency"] = currency;
			return json;
		}
	}

	public static class InsightsTextDatasBuilder
	{
		public static JSONObject Build(string text)
		{
			JSONObject json = new JSONObject();
			json["text"] = text;
			return json;
		}
	}
}
