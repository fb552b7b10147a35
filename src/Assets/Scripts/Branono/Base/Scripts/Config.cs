/*
 * Reads the app-center and cloud base URLs once, from the GAME_APPCENTER_URL and GAME_CLOUD_URL
 * environment variables. Each falls back to a localhost default when its variable is unset.
 */
using System;

namespace Branono
{
	public class Config
	{
		public static readonly Config Instance = new Config();

		public readonly string AppCenterUrl = Setting("GAME_APPCENTER_URL", "https://localhost/appcenter");
		public readonly string CloudUrl = Setting("GAME_CLOUD_URL", "https://localhost");

		private static string Setting(string name, string fallback)
		{
			return Environment.GetEnvironmentVariable(name) ?? fallback;
		}
	}
}
