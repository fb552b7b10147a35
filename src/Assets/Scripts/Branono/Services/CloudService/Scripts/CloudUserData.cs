/*
 * Stores the cloud sync metadata (version, unique id, timestamp) in its own storage named
 * "CloudUserData", separate from the UserData payload storage that is loaded and saved alongside
 * it.
 */
using Boomlagoon.JSON;

namespace Branono.Services
{
	public class CloudUserData : ICloudUserData
	{
		private readonly IStorage meta = StorageFactory.createPersistentData("CloudUserData");

		public CloudUserData()
		{
			Load();
		}

		public int Version { get; set; }
		public int UniqueID { get; set; }
		public long TimeStamp { get; private set; }
		public IStorage UserData { get; set; }

		public bool Load()
		{
			if (meta.Load())
			{
				Version = (int)meta.JsonData.GetNumber("version");
				UniqueID = (int)meta.JsonData.GetNumber("uniqueId");
				TimeStamp = (long)meta.JsonData.GetNumber("timestamp");
			}
			// Returns true only when a UserData storage is set and loads; the metadata fields are
			// filled even when this returns false.
			return UserData != null && UserData.Load();
		}

		public bool Save()
		{
			// Save stamps the current time before writing, so TimeStamp reflects the latest save.
			TimeStamp = DateUtils.TimeStamp();
			JSONObject json = new JSONObject();
			json["version"] = Version;
			json["uniqueId"] = UniqueID;
			json["timestamp"] = TimeStamp;
			return meta.Save(json) && UserData != null && UserData.Save();
		}
	}
}
