/*
 * Groups string constants: a protocol prefix, a host, a storage file name, three request type
 * labels, a cloud path segment, and three environment subdomain labels.
 */
namespace Branono.Services
{
	public static class CloudConsts
	{
		public const string RequestProtocol = "https://";
		public const string RequestHost = "service.example";
		public const string RequestStorageFileName = "cloudcalls";
		public const string RequestTypeAuth = "auth";
		public const string RequestTypePush = "push";
		public const string RequestTypePull = "pull";
		public const string RequestCloudPath = "cloud";
		public const string ArchDevSubdomain = "dev";
		public const string ArchPreprodSubdomain = "game-pp";
		public const string ArchProdSubdomain = "game";
	}
}
